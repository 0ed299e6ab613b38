// Stand-in for the iTween tweening library (not the real one): Hash, MoveTo, MoveBy, RotateTo,
// ScaleTo and ValueTo with the eases the scripts name. Tweens run side by side; keys are matched
// without case; time defaults to 1 s; onupdate and oncomplete are messages to the object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeOutQuad, easeOutExpo, easeOutCirc, easeInCirc, easeOutBounce, easeOutElastic }

	internal static List<iTween> tweens = new List<iTween>();

	string tipo;
	GameObject objeto;
	Hashtable datos;
	float retraso, duracion, pasado, hecho;
	bool empezado;
	Vector3 desde, hasta;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) h[args[i].ToString().ToLower()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject objeto, Hashtable datos) { Nuevo("MoveTo", objeto, datos); }
	public static void MoveBy(GameObject objeto, Hashtable datos) { Nuevo("MoveBy", objeto, datos); }
	public static void RotateTo(GameObject objeto, Hashtable datos) { Nuevo("RotateTo", objeto, datos); }
	public static void ScaleTo(GameObject objeto, Hashtable datos) { Nuevo("ScaleTo", objeto, datos); }
	public static void ValueTo(GameObject objeto, Hashtable datos) { Nuevo("ValueTo", objeto, datos); }

	static void Nuevo(string tipo, GameObject objeto, Hashtable datos)
	{
		// An earlier tween of the same kind on the object keeps running; iTween's own conflict
		// check stops it.
		tweens.Add(new iTween { tipo = tipo, objeto = objeto, datos = datos, retraso = Numero(datos, "delay", 0), duracion = Numero(datos, "time", 1) });
	}

	static float Numero(Hashtable datos, string clave, float defecto) { return datos.ContainsKey(clave) ? Convert.ToSingle(datos[clave]) : defecto; }

	// El valor de partida se toma al empezar, pasado el retraso
	void Empieza()
	{
		Transform t = objeto.transform;
		desde = tipo == "MoveTo" ? t.position : tipo == "RotateTo" ? t.eulerAngles : tipo == "ScaleTo" ? t.localScale : new Vector3();
		if (tipo == "ValueTo") { desde.x = Numero(datos, "from", 0); hasta.x = Numero(datos, "to", 0); }
		else if (datos.ContainsKey("scale")) hasta = (Vector3)datos["scale"];
		else hasta = new Vector3(Numero(datos, "x", tipo == "MoveBy" ? 0 : desde.x), Numero(datos, "y", tipo == "MoveBy" ? 0 : desde.y), Numero(datos, "z", tipo == "MoveBy" ? 0 : desde.z));
		empezado = true;
	}

	internal static void Avanza()
	{
		foreach (iTween tw in tweens.ToArray())
		{
			if (tw.objeto.destruido) { tweens.Remove(tw); continue; }
			tw.pasado += Time.deltaTime;
			if (tw.pasado < tw.retraso) continue;
			if (!tw.empezado) tw.Empieza();
			float t = tw.duracion <= 0 ? 1 : Mathf.Clamp01((tw.pasado - tw.retraso) / tw.duracion);
			float e = t == 1 ? 1 : Suaviza(tw.datos.ContainsKey("easetype") ? (EaseType)tw.datos["easetype"] : EaseType.easeOutExpo, t);
			Transform tr = tw.objeto.transform;
			Vector3 valor = tw.desde + (tw.hasta - tw.desde) * e;
			switch (tw.tipo)
			{
				case "MoveTo": tr.position = valor; break;
				// MoveBy suma su parte de cada cuadro, asi dos movimientos se componen
				case "MoveBy": tr.position += tw.hasta * (e - tw.hecho); break;
				case "RotateTo": tr.eulerAngles = valor; break;
				case "ScaleTo": tr.localScale = valor; break;
				case "ValueTo": if (tw.datos.ContainsKey("onupdate")) tw.objeto.SendMessage((string)tw.datos["onupdate"], valor.x); break;
			}
			tw.hecho = e;
			if (t < 1) continue;
			tweens.Remove(tw);
			if (tw.datos.ContainsKey("oncomplete"))
				((GameObject)(tw.datos["oncompletetarget"] ?? tw.objeto)).SendMessage((string)tw.datos["oncomplete"]);
		}
	}

	static float Suaviza(EaseType tipo, float t)
	{
		switch (tipo)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
			case EaseType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
			case EaseType.easeOutElastic: return Mathf.Pow(2, -10 * t) * (float)Math.Sin((t - 0.075f) * (2 * Math.PI) / 0.3f) + 1;
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return 1 - Mathf.Pow(2, -10 * t);
		}
	}
}
