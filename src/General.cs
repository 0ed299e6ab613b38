/*
 * Persists across scene loads, switches between the game's scenes and picks an opposing team
 * before a match. Scores reach the server in three steps. GetPartidaTransaction opens a match and
 * stores its id. SavePuntuacion fetches a token for that id, then SavePuntuacionFinal signs the
 * score with a SHA-1 hash and submits it. The steps share values through Global, so
 * GuardaResultado needs a stored match id and saves only while Global.internet is 1.
 */
using UnityEngine;
using System.Collections;
using System;

using MiniJSON;
using Console = Brivitra.Console;

public class General : MonoBehaviour
{
	
    /// <summary>
    /// Indexed by team value; slot 0 is empty, so only 1 to 4 map to names, in the same order
    /// GetEquipoUsuario hashes them.
    /// </summary>
    public static string[] equipos_nombre = { "", "leche" , "cacao" , "avellanas" , "azucar" };
	
	private Sonidos sonidos;
	
    // Use this for initialization
    void Start()
    {
		// Kept alive so coroutines started just before a scene load, such as
		// GetPartidaTransaction, keep running.
		DontDestroyOnLoad(gameObject);
		
		Application.LoadLevel(Escenas.ENTRADA);
		
		sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
		
		Global.sonido_activado = true;
		
		if(Application.isWebPlayer)
		{
			Application.ExternalCall("queryUserId");
		}
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Pantalla(string cual)
    {
        if (cual == "Enfrentamiento")
        {
			// Starting equal to the user's team forces at least one draw; the loop redraws from 1
			// to 4 until the teams differ, and a user team of -1 always ends after one draw.
			Global.computer_equipo = Global.user_equipo;
			
			while(Global.computer_equipo == Global.user_equipo)
			{
				Global.computer_equipo = (int)Mathf.Floor(UnityEngine.Random.value * 4) + 1;
			}
			
            Application.LoadLevel(Escenas.ENFRENTAMIENTO);
			
			// Started after LoadLevel; the match id it stores is what the score save needs later.
			StartCoroutine("GetPartidaTransaction");
        }

        if (cual == "Juego")
        {
			sonidos.PonPartido(true);
            Application.LoadLevel(Escenas.JUEGO);
        }

        if (cual == "Resultado")
        {
			sonidos.PonPartido(false);
            Application.LoadLevel(Escenas.RESULTADO);
        }
		
		if (cual == "Entrada")
        {
			Application.LoadLevel(Escenas.ENTRADA);
        }
		
		if (cual == "MenuDesdeJuego")
        {
			sonidos.PonPartido(false);
			Application.LoadLevel(Escenas.ENTRADA);
        }
		
		if (cual == "JuegoDesdeJuego")
        {
			// Replaying from inside a match resets both score slots before reloading.
			Global.puntuacion[0] = 0;
			Global.puntuacion[1] = 0;
			
			Application.LoadLevel(Escenas.JUEGO);
        }
    }
	
	public void GuardaResultado()
	{
		if(Global.internet == 1)
		{
			StartCoroutine("SavePuntuacion");		
		}
	}
	
	private IEnumerator GetPartidaTransaction()
    {
		string url_final = "";
		
		// With no team chosen, the literal -1 is sent in the team field.
		if(Global.user_equipo != -1) 
		{
			url_final = Uri.EscapeUriString(Global.ruta_server + "new/" + Global.user_id + "|" + Global.game_id + "|" + equipos_nombre[Global.user_equipo] + "|" + Global.dispositivo);
		}
		else
		{
			url_final = Uri.EscapeUriString(Global.ruta_server + "new/" + Global.user_id + "|" + Global.game_id + "|" + "-1" + "|" + Global.dispositivo);
		}
		
		Console.Log(": " + url_final);
		
		WWW peticion = new WWW(url_final);
		yield return peticion;
		
		if(peticion.error != null)
		{
			Console.Log("Error: " + peticion.error);
		}
		else
		{
			IDictionary resultado = (IDictionary)Json.Deserialize(peticion.text);
        	Global.partida_id = ((string)resultado["transaction"] );
        	Console.Log("id partida: " + Global.partida_id );
		}
    }
	
	private IEnumerator SavePuntuacion()
    {
		string url_final = Uri.EscapeUriString(Global.ruta_server + "get/" + Global.partida_id + "|" + Global.game_id);
		WWW peticion = new WWW(url_final);
		yield return peticion;
		
		if(peticion.error != null)
		{
			Console.Log("Error: " + peticion.error);
		}
		else
		{
			IDictionary resultado = (IDictionary)Json.Deserialize(peticion.text);
        	Global.puntuacion_token = ((string)resultado["token"] );
			
			StartCoroutine("SavePuntuacionFinal");
		}
    }
	
	private IEnumerator SavePuntuacionFinal()
    {
		string[] hash_array = {"HASH_SALT_0",
							   "HASH_SALT_1",
							   "HASH_SALT_2",
							   "HASH_SALT_3",
							   "HASH_SALT_4",
							   "HASH_SALT_5",
							   "HASH_SALT_6",
							   "HASH_SALT_7",
							   "HASH_SALT_8",
							   "HASH_SALT_9"};
		
		// partida_id must parse as an integer; its last digit picks the second salt, so id 1234
		// gives 1234 % 10 = 4 and hash_array[4].
		int id = int.Parse(Global.partida_id);
		int resto = id % 10;
		
		System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
		System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
		
		byte [] stream = null;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		string stream_lista = "";
		
		// The hash input joins salt 0, token, points, the chosen salt and the team name (or -1) in
		// that order; changing any part or the order changes the hash sent.
		stream_lista = hash_array[0] + Global.puntuacion_token.ToString() + Global.puntos.ToString() + hash_array[resto] + (Global.user_equipo != -1 ? equipos_nombre[Global.user_equipo] : "-1");
		stream = sha1.ComputeHash(encoding.GetBytes(stream_lista));
		
		for (int i = 0; i < stream.Length; i++)
		{
			sb.AppendFormat("{0:x2}", stream[i]);
		}
		
		string hash_puntuacion = sb.ToString();

		// The save request carries points, match id, hash, developer key, device and result text
		// separated by '|'.
		string url_final = Uri.EscapeUriString(Global.ruta_server + "save/" + Global.puntos.ToString() + "|" + Global.partida_id + "|" + hash_puntuacion
												+ "|" + Global.developer_key + "|" + Global.dispositivo+ "|" + Global.resultado_texto);
		WWW peticion = new WWW(url_final);
		yield return peticion;
		
		if(peticion.error != null)
		{
			Console.Log("Error: " + peticion.error);
		}
		else
		{
			IDictionary resultado = (IDictionary)Json.Deserialize(peticion.text);
		}
    }
	
	public void ReturnId(string hash_id)
	{
		// Sets Global.user_id from the given value and echoes it to the browser console through
		// JavaScript, which only has an effect in the web player.
		Global.user_id = hash_id;
		
		Application.ExternalEval("console.log(\"" + "Soy el " + Global.user_id + "\"" + ");");
	}
	
	
	public void FullScreenToogle()
    {
		Screen.fullScreen = !Screen.fullScreen;
    }
}
