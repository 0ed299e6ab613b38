using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Arranca el juego como el ejemplo, desde un nivel y con el estado de partida, y el servidor
// sustituto con los usuarios de la prueba
public static class Prueba
{
	static bool registrado;
	public const string Usuarios = "luis|clave1|cacao|301,302,303,304,305,306,307\nsara|clave2||401,402,403,404,405,406,407\n";

	public static void Empieza(int nivel)
	{
		PlayerPrefs.archivo = Path.GetTempFileName();
		Global.user_id = "-1";
		Global.user_equipo = -1;
		Global.computer_equipo = -1;
		Global.internet = -1;
		Global.puntuacion = new int[2];
		Global.puntos = 0;
		Global.partida_id = "";
		Global.sonido_activado = true;
		Screen.fullScreen = false;
		AudioListener.volume = 0.5f;
		UnityEngine.Random.InitState(3);
		if(!registrado) Niveles.Registra();
		registrado = true;
		Motor.registro.Clear();
		Motor.Inicia(nivel);
	}

	public static void Haz(params string[] ordenes)
	{
		foreach(string orden in ordenes) Ejemplo.Ejecuta(orden);
	}

	public static Servidor Servidor()
	{
		string archivo = Path.GetTempFileName();
		File.WriteAllText(archivo, Usuarios);
		Servidor servidor = new Servidor(8642, archivo);
		servidor.Inicia();
		return servidor;
	}

	public static T De<T>(string nombre) where T : Component { return GameObject.Find(nombre).GetComponent<T>(); }
	public static string Sprite(string nombre) { return De<tk2dSprite>(nombre).nombre; }
	public static string Texto(string nombre) { return De<tk2dTextMesh>(nombre).text; }
	public static Vector3 Pos(string nombre) { return GameObject.Find(nombre).transform.position; }
	public static bool Dijo(string texto) { return Motor.registro.Exists(l => l.Contains(texto)); }
}
