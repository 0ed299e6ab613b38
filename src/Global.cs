/*
 * Static state shared between screens. The match reads the chosen teams and the sound setting from
 * here, and copies its final score into puntuacion before it loads the result screen. The server
 * routes are all built from one base address.
 */
using UnityEngine;

/// <summary>
/// Estado compartido entre las pantallas y direcciones del servidor.
/// </summary>
public static class Global
{
	// usuario
	public static string user_id = "-1";
	/// <summary>
	/// Juego.Setup gives this value as personaje to the first seven players it finds, and
	/// computer_equipo to the rest. It stays -1 until something sets it.
	/// </summary>
	public static int user_equipo = -1;
	public static int computer_equipo = -1;
	
	// -1 sin probar, 0 sin conexion, 1 con conexion
	public static int internet = -1;
	
	// partido
	public static int[] puntuacion = new int[2];
	public static int puntos = 0;
	public static string resultado_texto = "";
	
	public static bool sonido_activado = true;
	
	public static KeyCode tecla_a = KeyCode.A;
	public static KeyCode tecla_b = KeyCode.B;
	
	// servidor
	public static string partida_id = "";
	public static string puntuacion_token = "";
	public static string game_id = "GAME_ID";
	public static string developer_key = "DEVELOPER_KEY";
	public static string dispositivo = "pc";
	
	public static string[] hash_array = {"HASH_SALT_0",
										 "HASH_SALT_1",
										 "HASH_SALT_2",
										 "HASH_SALT_3",
										 "HASH_SALT_4",
										 "HASH_SALT_5",
										 "HASH_SALT_6",
										 "HASH_SALT_7",
										 "HASH_SALT_8",
										 "HASH_SALT_9"};
	
	// El servidor sustituto en esta maquina (stubs/servidor)
	public static string ruta_server = "http://localhost:8642/";
	/// <summary>
	/// These routes are built once, from ruta_server, when the class initializes. Changing
	/// ruta_server later does not change them.
	/// </summary>
	public static string ruta_auth = ruta_server + "auth/";
	public static string ruta_test = ruta_server + "test";
	public static string url_ranking = ruta_server + "ranking";
	public static string url_registro = ruta_server + "registro";
}
