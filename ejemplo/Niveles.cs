/*
 * Builds every scene's objects in code. Registra ties each Escenas number to a builder through
 * Motor.RegistraNivel and registers one animation resource per team. The builders compose small
 * helpers: Nuevo creates and parents an object, and the others add a tk2dSprite, tk2dTextMesh or
 * Camera to it. Object names carry meaning, because Juego and Boton find objects with
 * GameObject.Find and Juego.Evento switches on the clicked object's name. Registra has to run
 * before Motor.Inicia, as Ejemplo.Inicia does.
 */
using UnityEngine;

/// <summary>
/// Lo que cada escena de Unity tendria: los objetos con sus nombres, componentes, padres y campos
/// publicos, creados en codigo bajo los numeros de Escenas. Ninguna logica del juego vive aqui.
/// </summary>
public static class Niveles
{
	public static void Registra()
	{
		Motor.RegistraNivel(Escenas.GENERAL, General);
		Motor.RegistraNivel(Escenas.ENTRADA, Entrada);
		Motor.RegistraNivel(Escenas.ENFRENTAMIENTO, Enfrentamiento);
		Motor.RegistraNivel(Escenas.JUEGO, Juego);
		Motor.RegistraNivel(Escenas.RESULTADO, Resultado);
		
		// Each team gets one animation object, registered under the same name as its game object,
		// e.g. "Leche Animation"; only Tirar is set to play once.
		foreach(string equipo in new string[] { "Leche", "Cacao", "Avellanas", "Azucar" })
		{
			tk2dSpriteAnimation animacion = new GameObject(equipo + " Animation").AddComponent<tk2dSpriteAnimation>();
			animacion.clips = new tk2dSpriteAnimationClip[] {
				new tk2dSpriteAnimationClip { name = "Esperando", frames = 4, fps = 8 },
				new tk2dSpriteAnimationClip { name = "Corriendo", frames = 8, fps = 12 },
				new tk2dSpriteAnimationClip { name = "Tirar", frames = 6, fps = 12, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } };
			Motor.RegistraRecurso(equipo + " Animation", animacion.gameObject);
		}
	}
	
	/// <summary>
	/// The parent is set before the position, so x, y and z are relative to the parent; without a
	/// parent they are world coordinates.
	/// </summary>
	static GameObject Nuevo(string nombre, GameObject padre = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(nombre);
		if(padre != null) go.transform.parent = padre.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	
	static tk2dSprite Sprite(string nombre, string sprite, GameObject padre = null, float x = 0, float y = 0)
	{
		tk2dSprite s = Nuevo(nombre, padre, x, y).AddComponent<tk2dSprite>();
		s.spriteId = s.GetSpriteIdByName(sprite);
		return s;
	}
	
	static tk2dTextMesh Texto(string nombre, string texto, GameObject padre = null)
	{
		tk2dTextMesh t = Nuevo(nombre, padre).AddComponent<tk2dTextMesh>();
		t.text = texto;
		return t;
	}
	
	/// <summary>
	/// Cameras are never parented, so z is a world depth: -10 for the scene cameras and -100 for
	/// the GUI camera in Juego.
	/// </summary>
	static Camera Camara(string nombre, float tamano, float z)
	{
		Camera c = Nuevo(nombre, null, 0, 0, z).AddComponent<Camera>();
		c.orthographicSize = tamano;
		return c;
	}
	
	static void Fade()
	{
		// Every scene except General ends with this object, and Juego.Setup finds it by the name
		// "Fade".
		Sprite("Fade", "fade").gameObject.AddComponent<Fade>();
	}
	
	static void General()
	{
		GameObject general = Nuevo("General");
		general.AddComponent<General>();
		GameObject sonidos = Nuevo("Sonidos", general);
		sonidos.AddComponent<Sonidos>();
		foreach(string nombre in new string[] { "Theme", "RollOver", "Instrucciones", "Versus", "SonidoJuego", "Bocina", "Canasta", "Botando", "AmbienteCanasta", "Inicial" })
		{
			AudioSource audio = Nuevo(nombre, sonidos).AddComponent<AudioSource>();
			// Only the theme, the in-game music and the ball bounce loop; Juego starts and stops
			// the bounce through Sonidos.SonidoBotando as possession changes.
			audio.loop = nombre == "Theme" || nombre == "SonidoJuego" || nombre == "Botando";
		}
	}
	
	static void Entrada()
	{
		Nuevo("Entrada").AddComponent<Entrada>();
		Camara("Camara", 320, -10);
		Nuevo("Preferencias").AddComponent<Preferencias>();
		Sprite("FondoMenu", "fondo_menu").gameObject.AddComponent<FondoMenu>();
		Sprite("Logo", "logo", null, 0, 200);
		Sprite("LogoZendaren", "logo_zendaren", null, 380, -280);
		GameObject menu = Nuevo("Menu", null, 0, -120);
		Sprite("MenuImagen", "botones_normal", menu);
		foreach(string zona in new string[] { "ZonaJugar", "ZonaInstrucciones" })
			Nuevo(zona, menu).AddComponent<BotonEntrada>();
		Sprite("PersosDerecha", "persos_derecha", null, 330, -60);
		Sprite("PersosIzquierda", "persos_izquierda", null, -330, -60);
		
		GameObject pivote = Nuevo("InstruccionesPivote");
		Sprite("InstruccionesCartela", "instrucciones", pivote).gameObject.AddComponent<BotonEntrada>();
		
		Nuevo("Cargando").AddComponent<Cargando>();
		Texto("CargandoTexto", "CARGANDO");
		
		GameObject seleccion = Nuevo("Seleccion");
		seleccion.AddComponent<Seleccion>();
		// This order sets the vertical layout: y = 150 - i * 100 puts Avellanas at 150, Leche at
		// 50, Cacao at -50 and Azucar at -150.
		string[] equipos = { "Avellanas", "Leche", "Cacao", "Azucar" };
		for(int i = 0; i < equipos.Length; i++)
		{
			string sprite = "seleccion_" + equipos[i].ToLower();
			BotonSeleccion boton = Sprite("Seleccion" + equipos[i], sprite, seleccion, 0, 150 - i * 100).gameObject.AddComponent<BotonSeleccion>();
			// Each button keeps its normal frame name and the same name with "_over", e.g.
			// seleccion_leche and seleccion_leche_over.
			boton.sprite_normal = sprite;
			boton.sprite_over = sprite + "_over";
		}
		
		Sprite("Login", "login");
		Sprite("MensajeError", "mensaje_error");
		GameObject laterales = Nuevo("LoginBotonesLaterales");
		foreach(string boton in new string[] { "BotonLogin", "BotonSinRegistrarse", "BotonRegistrarse" })
			Sprite(boton, boton.ToLower(), laterales).gameObject.AddComponent<BotonLogin>();
		Sprite("BotonCerrarSesion", "boton_cerrar_sesion", null, 380, -300).gameObject.AddComponent<BotonLogin>();
		
		GameObject botonera = Nuevo("BotoneraSuperior", null, 400, 290);
		botonera.AddComponent<BotoneraSuperior>();
		Sprite("SBotonSonido", "boton_sonido_off", botonera).gameObject.AddComponent<BotonBotoneraSuperior>();
		Sprite("SBotonFull", "boton_full", botonera, 60, 0).gameObject.AddComponent<BotonBotoneraSuperior>();
		Fade();
	}
	
	static void Enfrentamiento()
	{
		Nuevo("Enfrentamiento").AddComponent<Enfrentamiento>();
		Camara("Camara", 320, -10);
		Sprite("FondoAzul", "vs_barra_azul", null, 240, 0);
		Sprite("FondoRojo", "vs_barra_rojo", null, -240, 0);
		Sprite("VS", "vs");
		Sprite("PersoDerecha", "perso_azul", null, 240, 0);
		Sprite("PersoIzquierda", "perso_rojo", null, -240, 0);
		Sprite("TextoDerecha", "vs_texto", null, 240, -250);
		Sprite("TextoIzquierda", "vs_texto", null, -240, -250);
		Fade();
	}
	
	static void Juego()
	{
		Nuevo("Juego").AddComponent<Juego>();
		// Juego.Setup gives the first 7 Jugador objects it finds to LECHE and the rest to CACAO,
		// with positions i % 7 + 1, so 14 makes two full teams of 7.
		for(int i = 1; i <= 14; i++)
		{
			GameObject jugador = Nuevo("Jugador" + i);
			jugador.AddComponent<Jugador>();
			Nuevo("JugadorAnimacion", jugador).AddComponent<tk2dAnimatedSprite>();
			Sprite("JugadorSeleccionado", "seleccionado", jugador, 0, -40);
		}
		GameObject balon = Nuevo("Balon");
		balon.AddComponent<Balon>();
		Sprite("BalonSprite", "balon", balon, 0, 30);
		Nuevo("ControlesMoviles").AddComponent<ControlesMoviles>();
		// The object is named "Camara" because Juego.Setup finds its Camara component by that
		// name; an orthographic size of 640 shows twice the height of the GUI camera at 320.
		Camara("Camara", 640, -10).gameObject.AddComponent<Camara>().invertido = false;
		
		// La interfaz, ante su propia camara
		Camera gui = Camara("CamaraGUI", 320, -100);
		// A local z of 10 under a camera at -100 puts the controls at world z -90, and the
		// joystick head sits 1 nearer the camera than its base.
		GameObject joystick = Nuevo("Joystick", gui.gameObject, -360, -200, 10);
		Nuevo("JoystickCabeza", joystick, 0, 0, -1);
		Nuevo("BotonA", gui.gameObject, 300, -200, 10);
		Nuevo("BotonB", gui.gameObject, 410, -150, 10);
		foreach(string nombre in new string[] { "Joystick", "BotonA", "BotonB" })
		{
			// GameObject.Find by name works here because each of these three names is created only
			// once in this scene; the joystick gets a 300-wide box and each button a 100-wide one,
			// all on layer 10.
			GameObject control = GameObject.Find(nombre);
			control.layer = 10;
			control.AddComponent<BoxCollider>().size = nombre == "Joystick" ? new Vector3(300, 300, 1) : new Vector3(100, 100, 1);
		}
		
		GameObject marcador = Nuevo("Marcador", gui.gameObject);
		marcador.AddComponent<Marcador>();
		// With the GUI camera, PantallaPunto pins the scoreboard to the top-left; Opciones below
		// is pinned to the top-right, and its buttons sit at negative offsets from that corner.
		Brivitra.PantallaPunto punto = marcador.AddComponent<Brivitra.PantallaPunto>();
		punto.camara = gui;
		punto.posicion = Brivitra.PantallaPunto.Posicion.ArribaIzquierda;
		Texto("Puntuacion", "0 - 0", marcador);
		Texto("Tiempo", "00:00", marcador);
		Texto("Cuarto", "1T", marcador);
		Sprite("Avatar1", "avatar", marcador);
		Sprite("Avatar2", "avatar", marcador);
		
		GameObject opciones = Nuevo("Opciones", gui.gameObject);
		opciones.AddComponent<Opciones>();
		punto = opciones.AddComponent<Brivitra.PantallaPunto>();
		punto.camara = gui;
		punto.posicion = Brivitra.PantallaPunto.Posicion.ArribaDerecha;
		// Boton reports clicks by object name, and Juego.Evento compares those names with
		// "BotonPausa" and "BotonFull", so these names have to stay as they are.
		Sprite("BotonPausa", "boton_pausa", opciones, -60, -40).gameObject.AddComponent<Boton>();
		Sprite("BotonFull", "boton_full", opciones, -120, -40).gameObject.AddComponent<Boton>();
		
		tk2dSprite menu = Sprite("MenuPausa", "menu_pausa", gui.gameObject);
		menu.gameObject.AddComponent<MenuPausa>();
		// Juego.Setup also finds BotonSonido's sprite by name, and IconoSonido swaps its frame, so
		// the lower-case frame name given here is replaced.
		foreach(string boton in new string[] { "BotonInstrucciones", "BotonReiniciar", "BotonSalir", "BotonSeguirJugando", "BotonSonido" })
			Sprite(boton, boton.ToLower(), menu.gameObject).gameObject.AddComponent<BotonMenuPausa>();
		GameObject pivote = Nuevo("InstruccionesPivote", gui.gameObject);
		Sprite("InstruccionesCartela", "instrucciones", pivote).gameObject.AddComponent<MenuPausaInstrucciones>();
		
		Sprite("Cartelas", "cartela", gui.gameObject).gameObject.AddComponent<Cartelas>();
		Fade();
	}
	
	static void Resultado()
	{
		Nuevo("Resultado").AddComponent<Resultado>();
		Camara("Camara", 320, -10);
		Sprite("Avatar1", "avatar", null, -250, 0);
		Sprite("Avatar2", "avatar", null, 250, 0);
		foreach(string texto in new string[] { "Avatar1Texto", "Avatar2Texto", "PuntosTexto", "PuntosTextoEquipo", "CopyBoton", "ResultadoTexto" })
			Texto(texto, "");
		foreach(string boton in new string[] { "BotonMenu", "BotonRepetir", "BotonResultado" })
			Sprite(boton, boton.ToLower()).gameObject.AddComponent<BotonResultado>();
		Sprite("Copa", "copa", null, 0, 150).gameObject.AddComponent<Copa>();
		Fade();
	}
}
