/*
 * Drives the entry scene: it animates the menu in, opens and closes an instructions panel, and
 * when play is pressed it checks connectivity. From there it either logs the user in, fetches a
 * stored team, or lets the player pick a team, then hands off to the General object. Button
 * objects report through Evento, which dispatches on the origin and event strings; click_activo
 * gates all of it and is re-armed by ActivaClick after each transition. The pantalla field tracks
 * which screen is up and decides what OnGUI draws and what Escape does. Network steps are
 * coroutines started by name, so they can be stopped by the same name, and they share results
 * through Global.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using MiniJSON;
using Console = Brivitra.Console;

public class Entrada : MonoBehaviour
{
	/// <summary>
	/// Screen identifiers stored in pantalla; LOGIN_TEST marks the wait after credentials are
	/// submitted, so OnGUI stops drawing the input fields.
	/// </summary>
	public static class Pantalla
	{
		public static int MENU = 1;
		public static int INSTRUCCIONES = 2;
		public static int LOGIN = 3;
		public static int LOGIN_TEST = 31;
		public static int SELECCION = 4;
	}

	/// <summary>
	/// Menu image whose sprite is swapped to highlight the hovered menu button.
	/// </summary>
	private tk2dSprite botones;
	
	/// <summary>
	/// Gate for every branch of Evento: false during transitions and right after any Seleccion or
	/// Login event, set back to true by ActivaClick or Logea.
	/// </summary>
	private bool click_activo;
	
	private FondoMenu fondo_menu;
	
	private int pantalla;
	private Camera camara;
	
	private GameObject logo;
	private GameObject logo_zendaren;
	private GameObject menu;
	
	private BotonEntrada jugar_boton;
	private BotonEntrada instrucciones_boton;
	
	private GameObject instrucciones_pivote;
	private BotonEntrada instrucciones_volver_boton;
	
	private Cargando cargando;
	
	private Seleccion seleccion;
	
	private Fade fade;
	
	private Sonidos sonidos;
	
	private GameObject persos_derecha;
	private GameObject persos_izquierda;
	
	/// <summary>
	/// Raised by PruebaInternet once its request starts; Update adds frame time and, after 7
	/// seconds, abandons the request and continues offline.
	/// </summary>
	private bool internet_testing = false;
	private float internet_testing_time = 0;
	
	private GameObject login_screen;
	private GameObject login_botones;
	private string login_usuario = "";
	private string login_password = "";
	
	private float login_timeout = 0;
	/// <summary>
	/// CompruebaLogin acts on its reply only while this is true, and clears it when it does.
	/// </summary>
	private bool login_timeout_testing = false;
	
	private GameObject login_error;
	
	private GUIStyle estilo_input;
	
	private Preferencias preferencias;
	
	private GameObject boton_cerrar_sesion;
	
	/// <summary>
	/// TestLogea starts a credential check only while this is -1; Setup resets it to -1.
	/// </summary>
	private int login_testing = -1;
	
    void Start()
    {
		Console.Log("Setup");
		Setup();
    }

    void Update()
    {
		//Internet Timeout
		if(internet_testing)
		{
			// Allows up to 7 seconds for the connectivity request; at 60 frames per second that is
			// about 420 frames.
			if(internet_testing_time < 7)
			{
				internet_testing_time += Time.deltaTime;
			}
			else
			{
				internet_testing = false;
				internet_testing_time = 0;
				// Stopping by name works because PruebaInternet was started by name; the steps
				// below match the error branch of PruebaInternet.
				StopCoroutine("PruebaInternet");
				
				// Marks the game offline, so GuardaResultado in General later skips the score
				// save.
				Global.internet = 0;
				fondo_menu.Fade(false);
				cargando.Mostrar(false);
					
				StartCoroutine("MuestraSeleccion",true);
			}
		}
		
        // Escape closes the instructions panel; on the menu it only logs.
        if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(pantalla == Pantalla.INSTRUCCIONES)
			{
				Instrucciones(false);
			}

			if(pantalla == Pantalla.MENU)
			{
				Console.Log("App Terminate");
			}
		}
    }
	
	void OnGUI()
	{
		if(pantalla == Pantalla.LOGIN)
		{
			// Both fields are sized for a 640-pixel-tall layout, scaled by pixelHeight/640 and
			// centred horizontally: at 1263×640 the scale is 1 and the user field spans x 500 to
			// 763 and y 179 to 244.
			login_usuario = GUI.TextField(new Rect( ((camara.pixelWidth) - (263 * (camara.pixelHeight / 640))) / 2 , 179 * (camara.pixelHeight/640) , 263 * (camara.pixelHeight / 640), 65 * (camara.pixelHeight / 640) ), login_usuario, estilo_input);
			// Same size as the user field and 121 layout units lower; typed characters are masked
			// with '*'.
			login_password = GUI.PasswordField(new Rect(((camara.pixelWidth) - (263 * (camara.pixelHeight / 640))) / 2  , 300* (camara.pixelHeight/640) , 263* (camara.pixelHeight / 640), 65 * (camara.pixelHeight / 640) ), login_password, '*' , estilo_input);
		}
	}
	
	/// <summary>
	/// Entry point for the button objects, which pass their name as origen and Enter, Exit, Click
	/// or a named action as evento; nothing here runs while click_activo is false.
	/// </summary>
	public void Evento(string origen,string evento)
	{
		if(origen == "ZonaJugar" && click_activo)
		{
			if(evento == "Enter")
			{
				botones.spriteId = botones.GetSpriteIdByName("botones_jugar");
			}
			if(evento == "Exit")
			{
				botones.spriteId = botones.GetSpriteIdByName("botones_normal");
			}
			if(evento == "Click")
			{
				Siguiente(true);
			}
		}
		
		if(origen == "ZonaInstrucciones"  && click_activo)
		{
			if(evento == "Enter")
			{
				botones.spriteId = botones.GetSpriteIdByName("botones_instrucciones");
			}
			if(evento == "Exit")
			{
				botones.spriteId = botones.GetSpriteIdByName("botones_normal");
			}
			if(evento == "Click")
			{
				Instrucciones(true);
			}
		}
		
		if(origen == "InstruccionesCartela"  && click_activo)
		{
			if(evento == "Click")
			{
				Instrucciones(false);
			}
		}
		
		// Any Seleccion event locks clicks and goes straight to Juega; an evento not listed here
		// leaves Global.user_equipo as it was.
		if(origen == "Seleccion"  && click_activo)
		{
			click_activo = false;
			
			if(evento == "SeleccionCacao")
			{
				Global.user_equipo = Jugador.Equipo.CACAO;
			}
			if(evento == "SeleccionLeche")
			{
				Global.user_equipo = Jugador.Equipo.LECHE;
			}
			if(evento == "SeleccionAvellanas")
			{
				Global.user_equipo = Jugador.Equipo.AVELLANAS;
			}
			if(evento == "SeleccionAzucar")
			{
				Global.user_equipo = Jugador.Equipo.AZUCAR;
			}
			
			seleccion.Mostrar(false);
			
			Juega();
		}
		
		// Clicks are locked first. Each sub-event either re-arms them with ActivaClick or, for
		// BotonLogin, leaves that to whatever the login chain ends in.
		if(origen == "Login"  && click_activo)
		{
			click_activo = false;
			
			if(evento == "BotonLogin")
			{
				login_error.renderer.enabled = false;
				// The reply is handled along TestLogin, TestLogea and CompruebaLogin; switching
				// pantalla to LOGIN_TEST hides the text fields while that runs.
				StartCoroutine("TestLogin");
				pantalla = Pantalla.LOGIN_TEST;
			}
			
			if(evento == "BotonSinRegistrarse")
			{
				// Reverses Logea's moves to play without an account: the login panel goes back to
				// y 1000, the side buttons down, the logo up and the characters out.
				iTween.MoveTo(login_screen , iTween.Hash("y",1000, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
				iTween.MoveBy(login_botones , iTween.Hash("y",-400, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
				iTween.MoveBy(logo_zendaren , iTween.Hash("y",400, "time", 1,"EaseType" , iTween.EaseType.easeOutQuad));
				
				iTween.MoveBy(persos_derecha , iTween.Hash("time", 1, "x" , 1500 , "EaseType",iTween.EaseType.easeOutElastic));
				iTween.MoveBy(persos_izquierda , iTween.Hash("time", 1, "x" , -1500* 1 , "EaseType",iTween.EaseType.easeOutElastic));
				
				StartCoroutine("MuestraSeleccion" , true);
				StartCoroutine("ActivaClick" , 1f);
			}
			
			if(evento == "BotonRegistrarse")
			{
				// In the web player the top-level page is sent to the sign-up address; elsewhere
				// the address is opened with Application.OpenURL.
				if(Application.isWebPlayer)
				{
					Application.ExternalEval("window.parent.top.location='"+ Global.url_registro +"';");
				}
				else
				{
					Application.OpenURL(Global.url_registro);
				}
				
				StartCoroutine("ActivaClick" , 1f);
			}
			
			if(evento == "BotonCerrarSesion")
			{
				// -1 is the no-user value checked by Setup and PruebaInternet; writing it to
				// preferencias keeps the next launch from restoring the old account.
				Global.user_id = "-1";
				preferencias.Usuario = "-1";
			
			  	StartCoroutine("ActivaClick" , 1f);
				
				iTween.MoveBy(boton_cerrar_sesion , iTween.Hash("y",-200, "time", 0.7f));
			}
		}
	}
	
	void Setup()
	{
		// Objects are found by name; Sonidos is the only lookup checked for null, so a renamed or
		// missing object among the others stops Setup with a null reference.
		if(GameObject.Find("Sonidos") != null)
		{
			sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
		}
		
		click_activo = false;
		camara = (Camera)GameObject.Find("Camara").GetComponent("Camera");
		
		logo = GameObject.Find("Logo");
		logo_zendaren = GameObject.Find("LogoZendaren");
		menu = GameObject.Find("Menu");
		
		cargando = (Cargando)GameObject.Find("Cargando").GetComponent("Cargando");
		seleccion = (Seleccion)GameObject.Find("Seleccion").GetComponent("Seleccion");
		
		jugar_boton = (BotonEntrada)GameObject.Find("ZonaJugar").GetComponent("BotonEntrada");
		instrucciones_boton = (BotonEntrada)GameObject.Find("ZonaInstrucciones").GetComponent("BotonEntrada");
		instrucciones_volver_boton = (BotonEntrada)GameObject.Find("InstruccionesCartela").GetComponent("BotonEntrada");
		jugar_boton.activo = true;
		instrucciones_boton.activo = true;
		
		instrucciones_pivote = GameObject.Find("InstruccionesPivote");
		fondo_menu = (FondoMenu)GameObject.Find ("FondoMenu").GetComponent("FondoMenu");
		
		login_screen = GameObject.Find("Login");
		
		login_botones = GameObject.Find("LoginBotonesLaterales");
		
		login_error = GameObject.Find("MensajeError");
		login_error.renderer.enabled = false;
		
		persos_derecha = GameObject.Find("PersosDerecha");
		persos_izquierda = GameObject.Find("PersosIzquierda");
		
		// Each animated object is pushed off screen by a fixed offset and tweened back by the
		// opposite MoveBy after 0.5 s. Later exits and entries reuse the same relative offsets, so
		// they must stay paired to bring objects back to rest.
		logo.transform.localPosition += new Vector3(0,650,0);
		menu.transform.localPosition += new Vector3(0,-600,0);
		logo_zendaren.transform.localPosition += new Vector3(0,400,0);
		
		// The instructions panel starts rotated 90 degrees about z, out of view; Instrucciones
		// rotates it to 0 to show it and back to 90 to hide it.
		instrucciones_pivote.transform.RotateAroundLocal(new Vector3(0,0,1),90);
		
		login_screen.transform.localPosition += new Vector3(0,1000,0);
		login_botones.transform.localPosition += new Vector3(0,-400,0);
		
		persos_derecha.transform.localPosition += new Vector3(1500 ,0,0);
		persos_izquierda.transform.localPosition += new Vector3(-1500,0,0);
		
		iTween.MoveBy(logo , iTween.Hash("time",1, "y" , -650,"EaseType",iTween.EaseType.easeOutElastic, "delay" , 0.5f));
		iTween.MoveBy(menu , iTween.Hash("time",1, "y" , 600 ,"EaseType",iTween.EaseType.easeOutElastic, "delay" , 0.5f));
		iTween.MoveBy(logo_zendaren , iTween.Hash("time",1, "y" , -400,"EaseType",iTween.EaseType.easeOutElastic, "delay" , 0.5f));
		
		iTween.MoveBy(persos_derecha , iTween.Hash("time", 1, "x" , -1500,"EaseType",iTween.EaseType.easeOutElastic, "delay" , 0.5f));
		iTween.MoveBy(persos_izquierda , iTween.Hash("time", 1, "x" , 1500 ,"EaseType",iTween.EaseType.easeOutElastic, "delay" , 0.5f));
		
		botones = (tk2dSprite)(GameObject.Find("MenuImagen").GetComponent("tk2dSprite"));
		
		// Clicks open after one second, while the intro tweens (0.5 s delay, 1 s long) are still
		// finishing.
		StartCoroutine("ActivaClick" , 1f);
		
		pantalla = Pantalla.MENU;
		
		fade = (Fade)GameObject.Find ("Fade").GetComponent("Fade");
		fade.Fadea(false);
		
		login_testing = -1;
		
		login_timeout = 0;
		login_timeout_testing = false;
		
		estilo_input = new GUIStyle();
		estilo_input.alignment = TextAnchor.MiddleCenter;
		estilo_input.fontSize = 18;
		
		boton_cerrar_sesion = GameObject.Find("BotonCerrarSesion");
		// The log-out button starts 200 units down and is raised only when a stored user exists.
		boton_cerrar_sesion.transform.position += new Vector3(0,-200,0);
		
		preferencias = (Preferencias)GameObject.Find ("Preferencias").GetComponent("Preferencias");
		
		// Outside the web player the user id comes from stored preferences; in the web player
		// General's Start calls the page's queryUserId instead.
		if(!Application.isWebPlayer)
		{
			Global.user_id = preferencias.Usuario;
			
			if(Global.user_id != "-1")
			{
				iTween.MoveBy(boton_cerrar_sesion , iTween.Hash("y",200, "time", 0.7f));
			}
		}
	}
	
	/// <summary>
	/// true opens the instructions panel and false closes it; either way clicks lock for one second
	/// and the active flags switch between the menu buttons and the panel's back button.
	/// </summary>
	private void Instrucciones(bool sentido)
	{
		if(sonidos != null)
		{
			sonidos.Instrucciones();
		}
		
		if(sentido)
		{
			click_activo = false;
			
			fondo_menu.Fade(true);
			
			jugar_boton.activo = false;
			instrucciones_boton.activo = false;
			instrucciones_volver_boton.activo = true;
		
			// Clears the hover highlight left by the instructions button.
			botones.spriteId = botones.GetSpriteIdByName("botones_normal");
			
			iTween.RotateTo(instrucciones_pivote , iTween.Hash("z",0.0f, "time" , 1 , "EaseType" , iTween.EaseType.easeOutBounce));
			
			pantalla = Pantalla.INSTRUCCIONES;
			
			StartCoroutine("ActivaClick" , 1f);
		}
		else
		{
			click_activo = false;
			
			fondo_menu.Fade(false);
			
			jugar_boton.activo = true;
			instrucciones_boton.activo = true;
			instrucciones_volver_boton.activo = false;
			
			iTween.RotateTo(instrucciones_pivote , iTween.Hash("z",90.0f, "time" , 1 , "EaseType" , iTween.EaseType.easeOutBounce));
			
			pantalla = Pantalla.MENU;
			
			StartCoroutine("ActivaClick" , 1f);
		}
	}
	
	/// <summary>
	/// Only the forward case from the menu acts: it sends the menu off screen, shows the loading
	/// indicator and starts the connectivity check.
	/// </summary>
	private void Siguiente(bool sentido)
	{
		if(sentido)
		{
			if(pantalla == Pantalla.MENU)
			{
				fondo_menu.Fade(true);
				
				jugar_boton.activo = false;
				instrucciones_boton.activo = false;
				instrucciones_volver_boton.activo = false;
				
				iTween.MoveBy(logo , iTween.Hash("time",1, "y" , 650,"EaseType",iTween.EaseType.easeOutQuad));
				iTween.MoveBy(menu , iTween.Hash("time",1, "y" , -600,"EaseType",iTween.EaseType.easeOutQuad));
				iTween.MoveBy(logo_zendaren , iTween.Hash("time",1, "y" , 400,"EaseType",iTween.EaseType.easeOutQuad));
				
				iTween.MoveBy(persos_derecha , iTween.Hash("time", 1, "x" , 1500 , "EaseType",iTween.EaseType.easeOutElastic));
				iTween.MoveBy(persos_izquierda , iTween.Hash("time", 1, "x" , -1500* 1 , "EaseType",iTween.EaseType.easeOutElastic));
				
				iTween.MoveBy(boton_cerrar_sesion , iTween.Hash("y",-200, "time", 1));
				
				cargando.Mostrar(true);
				
				StartCoroutine("PruebaInternet");
			}
		}
		else
		{
			
		}
	}

	
	/*
	
	   ___ ___  ___  _   _ ___ _  _ ___ ___    
	  / __/ _ \| _ \| | | | __| \| | __/ __| 
	 | (_| (_) |   /| |_| | _|| .` | _|\__ \ 
	  \___\___/|_|_\ \___/|___|_|\_|___|___/ 
	                                         
	*/
	
	
	private IEnumerator ActivaClick(float tiempo_espera)
    {
		// Re-enables Evento after the given delay so the transition that started it can finish
		// first.
		yield return new WaitForSeconds(tiempo_espera);
		
		click_activo = true;
    }
	
	
	
	private IEnumerator PruebaInternet()
    {
		// This one-second pause lets the exit animation play; the 7-second timeout in Update
		// counts only from after it.
		yield return new WaitForSeconds(1);
		
		internet_testing = true;
		internet_testing_time = 0;
		
		// Any reply without an error counts as online; its content is not read.
		WWW peticion = new WWW(Uri.EscapeUriString(Global.ruta_test));
		
		yield return peticion;
		
		// Global.internet caches the outcome: -1 means untested and this branch stores 0 or 1,
		// while later runs branch on the stored value although the request is still sent.
		if(Global.internet == -1)
		{
			if(peticion.error != null )
			{
				Global.internet = 0;
				internet_testing = false;
				internet_testing_time = 0;
				
				fondo_menu.Fade(false);
				cargando.Mostrar(false);
					
				StartCoroutine("MuestraSeleccion",true);
			}
			else
			{
				internet_testing = false;
				internet_testing_time = 0;
				
				Global.internet = 1;
				
				// A known user goes on to fetch their team; an anonymous player goes to the login
				// screen, except in the web player, where they go straight to team selection.
				if(Global.user_id != "-1")
				{
					StartCoroutine("GetEquipoUsuario");
				}
				else
				{
					if(Application.isWebPlayer)
					{
						fondo_menu.Fade(false);
						cargando.Mostrar(false);
							
						StartCoroutine("MuestraSeleccion",true);
					}
					else
					{
						Console.Log("Hay internet y eres menos uno, vamos a ver quien eres...");
						
						StartCoroutine("Logea");
					}
				}
			}
		}
		else if (Global.internet == 1)
		{
			// Already known to be online: same routing as above, except that an anonymous player
			// goes to login even in the web player.
			internet_testing = false;
			
			if(Global.user_id != "-1")
			{
				StartCoroutine("GetEquipoUsuario");
			}
			else
			{
				StartCoroutine("Logea");
			}
		}
		else
		{
			// Known to be offline (0): no login or team lookup, straight to team selection.
			internet_testing = false;
			
			fondo_menu.Fade(false);
			cargando.Mostrar(false);
			
			StartCoroutine("MuestraSeleccion",true);
		}
    }
	
	private IEnumerator GetEquipoUsuario()
    {
		// Asks the server for the user's team, turns the reply into Global.user_equipo, then plays
		// at once if a team is found or shows selection otherwise.
		WWW peticion = new WWW(Uri.EscapeUriString(Global.ruta_server + "team/" + Global.user_id));
		yield return peticion;
		
		if(peticion.error != null )
		{
			Global.user_equipo = -1;
		}
		else
		{
			IDictionary resultado = (IDictionary)Json.Deserialize(peticion.text);

			if(resultado["response"] == null)
			{
				Global.user_equipo = -1;
			}
			else
			{
				// The reply is a hash, not a team name. Each candidate is the lowercase hex SHA-1
				// of hash_array[0] + user id + team name, in the order leche, cacao, avellanas,
				// azucar, as in General.equipos_nombre. A match sets the team; with none it stays
				// -1.
				Global.user_equipo = -1;
				
				System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
				System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
				
				byte [] stream = null;
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				string stream_lista = "";
				
				string[] hashes_equipos = new string[5];
				
				hashes_equipos[0] = "";				
				
				stream_lista = Global.hash_array[0] + Global.user_id + "leche";
				stream = sha1.ComputeHash(encoding.GetBytes(stream_lista));
				
				for (int i = 0; i < stream.Length; i++)
				{
					// {0:x2} writes each of the 20 digest bytes as two lowercase hex digits,
					// giving a 40-character string.
					sb.AppendFormat("{0:x2}", stream[i]);
				}
				
				hashes_equipos[1] = sb.ToString();
				// A fresh builder for each team keeps the previous hash from being prepended to
				// the next one.
				sb = new System.Text.StringBuilder();
				
				//------------------------------
				
				stream_lista = Global.hash_array[0] + Global.user_id + "cacao";
				stream = sha1.ComputeHash(encoding.GetBytes(stream_lista));
				
				for (int i = 0; i < stream.Length; i++)
				{
					sb.AppendFormat("{0:x2}", stream[i]);
				}
				
				hashes_equipos[2] = sb.ToString();
				sb = new System.Text.StringBuilder();
				
				//------------------------------
				
				stream_lista = Global.hash_array[0] + Global.user_id + "avellanas";
				stream = sha1.ComputeHash(encoding.GetBytes(stream_lista));
				
				for (int i = 0; i < stream.Length; i++)
				{
					sb.AppendFormat("{0:x2}", stream[i]);
				}
				
				hashes_equipos[3] = sb.ToString();
				sb = new System.Text.StringBuilder();
				
				//------------------------------
				
				stream_lista = Global.hash_array[0] + Global.user_id + "azucar";
				stream = sha1.ComputeHash(encoding.GetBytes(stream_lista));
				
				for (int i = 0; i < stream.Length; i++)
				{
					sb.AppendFormat("{0:x2}", stream[i]);
				}
				
				hashes_equipos[4] = sb.ToString();
				sb = new System.Text.StringBuilder();
				
				//-------------------
				
				if(resultado["response"].ToString() == hashes_equipos[1])
				{
					Global.user_equipo = Jugador.Equipo.LECHE;
				}
				
				if(resultado["response"].ToString() == hashes_equipos[2])
				{
					Global.user_equipo = Jugador.Equipo.CACAO;
				}
				
				if(resultado["response"].ToString() == hashes_equipos[3])
				{
					Global.user_equipo = Jugador.Equipo.AVELLANAS;
				}
				
				if(resultado["response"].ToString() == hashes_equipos[4])
				{
					Global.user_equipo = Jugador.Equipo.AZUCAR;
				}
			}
		}
		
		// A failed request, a null response or an unmatched hash all leave -1 here and lead to
		// team selection.
		if(Global.user_equipo != -1)
		{
			Juega();
		}
		else
		{	
			StartCoroutine("MuestraSeleccion",true);
		}
	}
	
	private IEnumerator MuestraSeleccion(bool muestra)
    {
		// Acts only when muestra is true: it hides loading and the fade, waits half a second,
		// shows the selection panel and re-arms clicks one second later.
		if(muestra)
		{
			pantalla = Pantalla.SELECCION;
			
			cargando.Mostrar(false);
			fondo_menu.Fade(false);
			
			yield return new WaitForSeconds(0.5f);
			
			seleccion.Mostrar(true);
			
			StartCoroutine("ActivaClick" , 1f);
		}
    }
	
	
	
	
	
	
	
	
	
	
	
	
	
	/*
	
	
	 _    ___  ___   ___ ___  _  _ 
	| |  / _ \/ __| |_ _| _ \| \| |
	| |_| (_) \__ \  | ||  _/| .` |
	|____\___/|___/ |___|_|  |_|\_|
	                                
	*/
	
	private IEnumerator Logea()
    {
	
			// The half-second pause lets the loading indicator and fade clear before the login
			// panel, logo and characters slide back in.
			cargando.Mostrar(false);
			fondo_menu.Fade(false);
			
			yield return new WaitForSeconds(0.5f);
			
			Debug.Log("LOGIN!");
			
			pantalla = Pantalla.LOGIN;
			
			iTween.MoveTo(login_screen , iTween.Hash("y",0, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
			iTween.MoveBy(login_botones , iTween.Hash("y",400, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
			iTween.MoveBy(logo_zendaren , iTween.Hash("time",1, "y" , -400,"EaseType",iTween.EaseType.easeOutQuad));
			
			iTween.MoveBy(persos_derecha , iTween.Hash("time", 1, "x" , -1500 , "EaseType",iTween.EaseType.easeOutElastic));
			iTween.MoveBy(persos_izquierda , iTween.Hash("time", 1, "x" , 1500* 1 , "EaseType",iTween.EaseType.easeOutElastic));
			
			
			// Clicks are enabled at once rather than through ActivaClick, so a retry after a
			// failed login is accepted while the panel is still moving.
			click_activo = true;
    }
	
	private IEnumerator TestLogin()
	{	
		
		// Slides the login screen away and shows loading, then waits one second for the animation
		// before the credential check.
		iTween.MoveTo(login_screen , iTween.Hash("y",1000, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
		iTween.MoveBy(login_botones , iTween.Hash("y",-400, "time", 1,"EaseType" , iTween.EaseType.easeOutElastic));
		iTween.MoveBy(logo_zendaren , iTween.Hash("time",1, "y" , 400,"EaseType",iTween.EaseType.easeOutQuad));
		
		iTween.MoveBy(persos_derecha , iTween.Hash("time", 1, "x" , 1500 , "EaseType",iTween.EaseType.easeOutElastic));
		iTween.MoveBy(persos_izquierda , iTween.Hash("time", 1, "x" , -1500* 1 , "EaseType",iTween.EaseType.easeOutElastic));
		
		cargando.Mostrar(true);
		fondo_menu.Fade(true);
		
		yield return new WaitForSeconds(1);
		
		Console.Log("Llamar a testLogea");
		TestLogea();
	}
	
	private void TestLogea()
	{
		Console.Log("Testing login...");
		
		if(login_testing == -1)
		{		
			login_timeout = 0;
			login_timeout_testing = true;
			
			StartCoroutine("CompruebaLogin");
		}
	}
	
	private IEnumerator CompruebaLogin()
    {
		// User and password are escaped separately and joined with '|', so a '|' typed in either
		// field is encoded and cannot split the pair.
		WWW peticion = new WWW(Global.ruta_auth + Uri.EscapeDataString(login_usuario) + "|" + Uri.EscapeDataString(login_password));
		
		yield return peticion;
		
		if(login_timeout_testing)
		{
			login_timeout_testing = false;
			login_timeout = 0;
			
			if(peticion.error !=null)
			{
				fondo_menu.Fade(false);
				cargando.Mostrar(false);
				
				StartCoroutine("MuestraSeleccion",true);
			}
			else
			{
				IDictionary resultado = (IDictionary)Json.Deserialize(peticion.text);
				
				string response = resultado["response"].ToString();
				
				// The server's "-1" means wrong user or password; any other reply is read below as
				// a list of ids.
				if(response == "-1" )
				{
					
					//error de usuario/clave
					
					Console.Log(":ooooooo -1");
					
					// Only the password is cleared and the error shown; Logea then brings the form
					// back with the user name kept.
					login_password = "";
					
					login_error.renderer.enabled = true;
					
					StartCoroutine("Logea");
					
				}
				else
				{
					//Login correcto
					
					Console.Log(":iiiiiii -x");
					
					int dia = System.DateTime.Now.Day;
					
					// The id is picked by day of month modulo 7, so the list needs at least 7
					// entries; on day 15 the index is 15 % 7 = 1.
					int resto = dia % 7;
					
					List<object> results = (List<object>)resultado["response"];
					
					string user_id_bueno = results[resto].ToString();
					
					Global.user_id = user_id_bueno;
					// Stored in preferences so Setup restores this user on the next launch outside
					// the web player.
					preferencias.Usuario = user_id_bueno;
					
					StartCoroutine("GetEquipoUsuario");
				}
			}
		}
    }
	
	/*
	
	   ___ _   _ ___  _      _ ___ ___   
	  / __| | | | __|| |    | |_ _|   \  
	 | (__| |_| | _| | |__  | || || |) | 
	  \___|\___/|___||____||___|___/___/ 
	                                     
	*/
	
	private void Juega()
	{
		// By now Global.user_equipo holds a team; Juega fades out and, one second later in
		// EmpiezaPartida, asks General to switch to the match.
		Console.Log(">> A JUGAR <<");
		Console.Log(" - Soy el equipo "+Global.user_equipo);
		Console.Log(" - Soy el usuario "+Global.user_id);
		Console.Log(" - Internet "+Global.internet);
		
		fade.Fadea(true);
		
		StartCoroutine("EmpiezaPartida");
	}
	
	/*
	
	   _____ __  __ ___ ___ _____   _   
	  / __\ \/ / |_ _|_ _|_   _| /_\  
	 | (__ >  <   | | | |  | |  / _ \ 
	  \___/_/\_\ |___|___| |_| /_/ \_\
	                                  
	*/
	
	private IEnumerator EmpiezaPartida()
	{
		yield return new WaitForSeconds(1);
		
		// General is kept across scene loads; if it is absent nothing happens and the scene stays
		// faded.
		if(GameObject.Find("General") != null)
		{
			General general = (General)GameObject.Find("General").GetComponent("General");
			general.Pantalla("Enfrentamiento");
		}
	}
}
