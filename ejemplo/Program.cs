/*
 * Drives the game from standard input. Main either runs the tile-map demo or registers the levels,
 * starts the engine and hands each input line to Ejecuta. Ejecuta turns a command into a message
 * sent to a named object, a change to Input or GUI state, or a wait, and steps the engine
 * afterwards so the game reacts before the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// El ejemplo: hace el papel de Unity y nada mas. Construye el nivel 0, corre cuadros de 1/60 s y
/// lee ordenes de la entrada, una por linea (ver README). Con "mapa" muestra el mapa de baldosas.
/// </summary>
public static class Ejemplo
{
	public static void Main(string[] args)
	{
		// Invariant culture on all threads, so printed floats such as times and positions use a
		// dot on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if(args.Length > 0 && args[0] == "mapa")
		{
			Mapa.Ejecuta();
			return;
		}
		Inicia();
		string linea;
		while((linea = Console.ReadLine()) != null)
			Ejecuta(linea);
	}
	
	public static void Inicia()
	{
		Niveles.Registra();
		Motor.Inicia(Escenas.GENERAL);
	}
	
	public static void Ejecuta(string linea)
	{
		// The line is split on single spaces, so two spaces in a row give an empty token; that
		// token then fails to parse and the line is reported as badly written.
		string[] p = linea.Trim().Split(' ');
		if(p[0] == "") return;
		Motor.Imprime("> " + linea.Trim());
		try
		{
			switch(p[0])
			{
				case "espera": Motor.Espera(Numero(p[1])); break;
				case "entra": Mensaje(p[1], "OnMouseEnter", null); break;
				case "sale": Mensaje(p[1], "OnMouseExit", null); break;
				case "click": Mensaje(p[1], "OnMouseDown", null); break;
				// With only two tokens, string.Join gets a count of -1 and throws
				// ArgumentOutOfRangeException, an ArgumentException caught below; with exactly
				// three tokens the value is an empty string.
				case "mensaje": Mensaje(p[1], p[2], string.Join(" ", p, 3, p.Length - 3)); break;
				case "tecla":
					Input.teclas_bajadas.Add(Tecla(p[1]));
					Motor.Paso();
					break;
				case "mantiene":
					// The key counts as just pressed and as held for the whole wait, and it is
					// removed from teclas afterwards.
					KeyCode tecla = Tecla(p[1]);
					Input.teclas_bajadas.Add(tecla);
					Input.teclas.Add(tecla);
					Motor.Espera(Numero(p[2]));
					Input.teclas.Remove(tecla);
					break;
				case "pulsa":
					Input.mousePosition = new Vector3(Numero(p[1]), Numero(p[2]), 0);
					Input.boton_raton = true;
					Motor.Espera(Numero(p[3]));
					Input.boton_raton = false;
					break;
				case "escribe":
					GUI.escrito[int.Parse(p[1])] = string.Join(" ", p, 2, p.Length - 2);
					Motor.Paso();
					break;
				case "muestra": Muestra(); break;
				default: Motor.Imprime("orden desconocida: " + p[0]); break;
			}
		}
		catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Motor.Imprime("orden mal escrita: " + linea.Trim());
		}
	}
	
	static float Numero(string texto)
	{
		return float.Parse(texto, CultureInfo.InvariantCulture);
	}
	
	static KeyCode Tecla(string nombre)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), nombre);
	}
	
	static void Mensaje(string nombre, string metodo, object valor)
	{
		GameObject go = GameObject.Find(nombre);
		if(go == null)
		{
			Motor.Imprime("no hay " + nombre);
			return;
		}
		go.SendMessage(metodo, valor);
		// One engine step after the message lets the game react before the next command.
		Motor.Paso();
	}
	
	static void Muestra()
	{
		Motor.Imprime("nivel " + Motor.nivel + ", tiempo " + Time.time.ToString("0.00") + ", volumen " + AudioListener.volume.ToString("0.##") + ", pantalla completa " + Screen.fullScreen);
		foreach(System.Reflection.FieldInfo f in typeof(Global).GetFields())
		{
			object v = f.GetValue(null);
			// Array fields are printed comma-joined, so a score array {2, 1} shows as 2,1.
			if(v is Array) v = string.Join(",", ((Array)v).Cast<object>());
			Motor.Imprime("  Global." + f.Name + " = " + v);
		}
		foreach(UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			GameObject go = ((Transform)o).gameObject;
			string linea = "  " + go.name + " " + go.transform.position;
			Vector3 escala = go.transform.localScale;
			if(escala.x != 1 || escala.y != 1) linea += " escala " + escala;
			if(go.transform.eulerAngles.z != 0) linea += " giro " + go.transform.eulerAngles.z.ToString("0.#");
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			tk2dTextMesh texto = go.GetComponent<tk2dTextMesh>();
			AudioSource audio = go.GetComponent<AudioSource>();
			// tk2dAnimatedSprite is tested first because GetComponent<tk2dSprite> also returns it;
			// an animated sprite shows its clip rather than a frame name.
			if(sprite is tk2dAnimatedSprite) linea += " animacion " + ((tk2dAnimatedSprite)sprite).clip_actual;
			else if(sprite != null) linea += " sprite " + sprite.nombre + " color " + sprite.color + (go.renderer.enabled ? "" : " oculto");
			if(texto != null) linea += " texto \"" + texto.text.Replace("\n", "\\n") + "\"";
			if(audio != null) linea += (audio.isPlaying ? " suena" : " callado") + " volumen " + audio.volume.ToString("0.##");
			Motor.Imprime(linea);
		}
	}
}
