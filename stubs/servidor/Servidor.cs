// Stand-in for the game's HTTP server (not the real one): answers the calls the scripts make, on localhost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class Servidor
{
	class Usuario { public string nombre, clave, equipo; public string[] ids; }
	class Transaccion { public string equipo, token; }

	readonly int puerto;
	readonly List<Usuario> usuarios = new List<Usuario>();
	readonly Dictionary<int, Transaccion> transacciones = new Dictionary<int, Transaccion>();
	readonly object cerrojo = new object();
	int siguiente = 1000;
	HttpListener oyente;
	// puntuaciones guardadas: "<transaccion>|<puntos>|<resultado>"
	public List<string> guardadas = new List<string>();

	public Servidor(int puerto, string archivo_usuarios)
	{
		this.puerto = puerto;
		foreach (string linea in File.ReadAllLines(archivo_usuarios))
		{
			string[] p = linea.Trim().Split('|');
			if (p.Length < 4) continue;
			usuarios.Add(new Usuario { nombre = p[0], clave = p[1], equipo = p[2], ids = p[3].Split(',') });
		}
	}

	public void Inicia()
	{
		oyente = new HttpListener();
		oyente.Prefixes.Add("http://localhost:" + puerto + "/");
		oyente.Start();
		new Thread(Bucle) { IsBackground = true }.Start();
	}

	public void Para()
	{
		HttpListener o = oyente;
		oyente = null;
		if (o == null) return;
		try { o.Stop(); o.Close(); } catch (Exception) { }
	}

	void Bucle()
	{
		while (true)
		{
			HttpListener o = oyente;
			if (o == null || !o.IsListening) return;
			HttpListenerContext ctx;
			try { ctx = o.GetContext(); } catch (Exception) { return; }
			try { Atiende(ctx); } catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	void Atiende(HttpListenerContext ctx)
	{
		string ruta = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
		Console.WriteLine("peticion: " + ruta);
		string json = Responde(ruta);
		HttpListenerResponse r = ctx.Response;
		if (json == null)
		{
			Console.WriteLine("respuesta: 404");
			r.StatusCode = 404;
			r.Close();
			return;
		}
		Console.WriteLine("respuesta: " + json);
		byte[] datos = Encoding.UTF8.GetBytes(json);
		r.StatusCode = 200;
		r.ContentType = "application/json";
		r.ContentLength64 = datos.Length;
		r.OutputStream.Write(datos, 0, datos.Length);
		r.Close();
	}

	static string Js(string s) { return s == null ? "null" : JsonSerializer.Serialize(s); }

	static string Sha1(string s)
	{
		return Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes(s))).ToLowerInvariant();
	}

	// null = 404
	string Responde(string ruta)
	{
		string[] tramos = ruta.TrimStart('/').Split('/', 2);
		string orden = tramos[0];
		string[] a = tramos.Length > 1 ? tramos[1].Split('|') : new string[0];
		lock (cerrojo)
		{
			switch (orden)
			{
			case "test":
				return "{\"response\": \"ok\"}";
			case "auth":
			{
				Usuario u = a.Length >= 2 ? usuarios.Find(x => x.nombre == a[0] && x.clave == a[1]) : null;
				if (u == null) return "{\"response\": \"-1\"}";
				return "{\"response\": [" + string.Join(",", u.ids.Select(Js)) + "]}";
			}
			case "team":
			{
				string id = a.Length >= 1 ? a[0] : "";
				Usuario u = usuarios.Find(x => x.ids.Contains(id));
				string h = (u == null || u.equipo == "") ? null : Sha1("HASH_SALT_0" + id + u.equipo);
				return "{\"response\": " + Js(h) + "}";
			}
			case "new":
			{
				if (a.Length < 4) return null;
				int t = siguiente++;
				transacciones[t] = new Transaccion { equipo = a[2] };
				return "{\"transaction\": " + Js(t.ToString()) + "}";
			}
			case "get":
			{
				Transaccion tr = Busca(a.Length >= 1 ? a[0] : "");
				if (tr != null) tr.token = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
				return "{\"token\": " + Js(tr == null ? null : tr.token) + "}";
			}
			case "save":
			{
				if (a.Length < 6) return null;
				Transaccion tr = Busca(a[1]);
				bool bien = false;
				if (tr != null && tr.token != null)
				{
					int t = int.Parse(a[1]);
					string esperado = Sha1("HASH_SALT_0" + tr.token + a[0] + "HASH_SALT_" + (t % 10) + tr.equipo);
					bien = esperado == a[2].ToLowerInvariant();
				}
				if (!bien) return "{\"response\": \"-1\"}";
				lock (guardadas) guardadas.Add(a[1] + "|" + a[0] + "|" + a[5]);
				return "{\"response\": \"ok\"}";
			}
			}
		}
		return null;
	}

	Transaccion Busca(string texto)
	{
		int t;
		if (!int.TryParse(texto, out t)) return null;
		Transaccion tr;
		return transacciones.TryGetValue(t, out tr) ? tr : null;
	}

	static void Main(string[] args)
	{
		int puerto = args.Length > 0 ? int.Parse(args[0]) : 8642;
		Servidor s = new Servidor(puerto, Path.Combine(AppContext.BaseDirectory, "usuarios.txt"));
		s.Inicia();
		Console.WriteLine("servidor escuchando en http://localhost:" + puerto + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
