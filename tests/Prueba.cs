/*
 * Shared helpers for the tests. Empieza resets the static game state and starts the engine at a
 * level, and Haz feeds command strings to Ejemplo.Ejecuta. The lookup helpers read objects by name
 * and the console text captured since the last Empieza. That state and the console are global, so
 * tests must not run in parallel.
 */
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
	static StringWriter salida;
	/// <summary>
	/// One user per line, fields split by '|': name, password, team (empty for none) and a comma
	/// list of ids.
	/// </summary>
	public const string Usuarios = "luis|clave1|cacao|301,302,303,304,305,306,307\nsara|clave2||401,402,403,404,405,406,407\neva|clave#3|azucar|501,502,503,504,505,506,507\n";

	public static void Empieza(int nivel)
	{
		PlayerPrefs.SetString("UserID", "-1");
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
		// Levels are registered only once per process, guarded by registrado.
		if(!registrado) Niveles.Registra();
		registrado = true;
		salida = new StringWriter();
		Console.SetOut(salida);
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
	public static bool Dijo(string texto) { return salida.ToString().Contains(texto); }
	/// <summary>
	/// Counts whole lines equal to the text, so a line printed twice counts as 2.
	/// </summary>
	public static int Veces(string linea) { return Array.FindAll(salida.ToString().Split('\n'), l => l == linea).Length; }
}
