/*
 * Follows each job of the game from start to finish, starting at General with Empieza and acting
 * only through Haz commands: waits, clicks, hovers, typing, keys and messages. Tests that need
 * logins or saved games start the test server first and stop it in finally. Results are read from
 * Global, the current level, object sprites, texts and positions, and the console lines the game
 * prints.
 */
using System;
using UnityEngine;
using Xunit;
using static Prueba;

// Una prueba por trabajo de ../shared/JOBS.md, por el ejemplo como lo junta el programa
public class TrabajosTests
{
	[Fact]
	public void Inicio_guarda_General_pone_el_sonido_y_carga_el_menu()
	{
		Empieza(Escenas.GENERAL);
		Haz("espera 1.2");
		// After 1.2 s General has moved on to ENTRADA and the Sonidos object remains. The volume,
		// set to 0.5 by Empieza, is back at 1.
		Assert.Equal(Escenas.ENTRADA, Motor.nivel);
		Assert.NotNull(GameObject.Find("Sonidos"));
		Assert.True(Global.sonido_activado);
		Assert.True(De<AudioSource>("Theme").isPlaying && De<AudioSource>("SonidoJuego").isPlaying);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void Menu_cambia_la_imagen_y_abre_y_cierra_las_instrucciones()
	{
		Empieza(Escenas.GENERAL);
		// Hovering ZonaJugar swaps the menu image and prints the RollOver sound.
		Haz("espera 1.5", "entra ZonaJugar");
		Assert.Equal("botones_jugar", Sprite("MenuImagen"));
		Assert.True(Dijo("RollOver suena"));
		Haz("sale ZonaJugar", "entra ZonaInstrucciones", "click ZonaInstrucciones", "espera 0.6");
		Assert.Equal("botones_normal", Sprite("MenuImagen"));
		// Open instructions dim the menu background to 0.3 red; the pivot at z 0 means open and 90
		// means closed.
		Assert.Equal(0.3f, De<tk2dSprite>("FondoMenu").color.r, 2);
		// Un click antes de 1 s no cuenta
		Haz("click InstruccionesCartela", "espera 1");
		Assert.Equal(0f, GameObject.Find("InstruccionesPivote").transform.eulerAngles.z);
		Haz("click InstruccionesCartela", "espera 1.1");
		Assert.Equal(90f, GameObject.Find("InstruccionesPivote").transform.eulerAngles.z);
		Assert.Equal(1f, De<tk2dSprite>("FondoMenu").color.r);
		// The click reopens the instructions and Escape closes them, so the pivot ends at 90.
		Haz("click ZonaInstrucciones", "espera 1.1", "tecla Escape", "espera 1.1");
		Assert.Equal(90f, GameObject.Find("InstruccionesPivote").transform.eulerAngles.z);
	}

	[Fact]
	public void Botonera_apaga_y_enciende_el_sonido_y_la_pantalla_completa()
	{
		Empieza(Escenas.GENERAL);
		// Two quick clicks count once, so sound ends off. The button then shows the on sprite, the
		// action it offers, and the volume reaches 0 after 1.1 s.
		Haz("espera 1.5", "click SBotonSonido", "click SBotonSonido");
		Assert.False(Global.sonido_activado);
		Assert.Equal("boton_sonido_on", Sprite("SBotonSonido"));
		Haz("espera 1.1");
		Assert.Equal(0f, AudioListener.volume);
		Haz("click SBotonSonido", "espera 1.1");
		Assert.True(Global.sonido_activado);
		Assert.Equal("boton_sonido_off", Sprite("SBotonSonido"));
		Assert.Equal(1f, AudioListener.volume);
		Haz("click SBotonFull");
		Assert.True(Screen.fullScreen);
		Haz("click SBotonFull");
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void Jugar_sin_servidor_muestra_cargando_y_abre_las_barras()
	{
		Empieza(Escenas.GENERAL);
		// With no server the text reads CARGANDO while waiting; 3 s after the click internet is 0
		// and the team bars are open.
		Haz("espera 1.5", "click ZonaJugar", "espera 0.5");
		Assert.StartsWith("CARGANDO .", Texto("CargandoTexto"));
		Assert.Equal(0f, Pos("CargandoTexto").y);
		Haz("espera 2.5");
		Assert.Equal(0, Global.internet);
		Assert.Equal(1f, GameObject.Find("SeleccionAzucar").transform.localScale.x);
	}

	[Fact]
	public void Login_guarda_el_id_del_dia_y_pide_el_equipo()
	{
		Servidor servidor = Servidor();
		try
		{
			Empieza(Escenas.GENERAL);
			Haz("espera 1.5", "click ZonaJugar", "espera 4");
			Assert.Equal(0f, Pos("Login").y);
			Haz("click BotonRegistrarse", "espera 1.1");
			Assert.True(Dijo("abre: " + Global.url_registro));
			Haz("escribe 1 luis", "escribe 2 clave1", "click BotonLogin", "espera 3");
			// The expected id is one of luis's seven, picked by day of month modulo 7; on day 10
			// that is 301 + 3 = 304.
			string id = (301 + DateTime.Now.Day % 7).ToString();
			Assert.Equal(id, Global.user_id);
			Assert.Equal(id, PlayerPrefs.GetString("UserID", "-1"));
			// Team cacao in the user list is team number 2.
			Assert.Equal(2, Global.user_equipo);
			Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
			// Con la conexion ya probada el login sigue pasados 7 s, y la clave lleva un #
			Empieza(Escenas.GENERAL);
			// With internet already 1 there is no 7 s fallback: after 9 s the bars are still
			// closed, at scale 0.
			Global.internet = 1;
			Haz("espera 1.5", "click ZonaJugar", "espera 9");
			Assert.Equal(1, Global.internet);
			Assert.Equal(0f, GameObject.Find("SeleccionAzucar").transform.localScale.x);
			// A '#' in the password must still log eva in.
			Haz("escribe 1 eva", "escribe 2 clave#3", "click BotonLogin", "espera 3");
			Assert.Equal((501 + DateTime.Now.Day % 7).ToString(), Global.user_id);
		}
		finally { servidor.Para(); }
	}

	[Fact]
	public void Usuario_guardado_juega_con_su_equipo_o_elige_si_no_tiene()
	{
		Servidor servidor = Servidor();
		try
		{
			Empieza(Escenas.GENERAL);
			// A saved id of luis's, who has team cacao, skips the bars. One of sara's, with no
			// team, leaves user_equipo at -1 until a bar is clicked.
			PlayerPrefs.SetString("UserID", "304");
			Haz("espera 1.5", "click ZonaJugar", "espera 3.5");
			Assert.Equal(2, Global.user_equipo);
			Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
			Empieza(Escenas.GENERAL);
			PlayerPrefs.SetString("UserID", "404");
			Haz("espera 1.5", "click ZonaJugar", "espera 3.5");
			Assert.Equal(-1, Global.user_equipo);
			Haz("click SeleccionLeche", "espera 1.1");
			Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
		}
		finally { servidor.Para(); }
	}

	[Fact]
	public void Seleccion_cambia_la_barra_y_elige_el_equipo()
	{
		Empieza(Escenas.GENERAL);
		// Hovering swaps to the _over sprite, and leaving restores the plain one.
		Haz("espera 1.5", "click ZonaJugar", "espera 3", "entra SeleccionCacao");
		Assert.Equal("seleccion_cacao_over", Sprite("SeleccionCacao"));
		Haz("sale SeleccionCacao");
		Assert.Equal("seleccion_cacao", Sprite("SeleccionCacao"));
		// Clicking picks team 2 and closes the bars within 0.6 s; the level has changed by 1.1 s.
		Haz("click SeleccionCacao", "espera 0.6");
		Assert.Equal(2, Global.user_equipo);
		Assert.Equal(0f, GameObject.Find("SeleccionAzucar").transform.localScale.x);
		Haz("espera 0.5");
		Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
	}

	[Fact]
	public void Enfrentamiento_pide_la_partida_muestra_los_equipos_y_pasa_al_juego()
	{
		Servidor servidor = Servidor();
		try
		{
			Empieza(Escenas.GENERAL);
			Global.user_equipo = 1;
			Global.internet = 1;
			Haz("espera 1.2", "mensaje General Pantalla Enfrentamiento", "espera 2");
			// The computer gets a team other than the user's, and the server hands out game id
			// 1000.
			Assert.NotEqual(1, Global.computer_equipo);
			Assert.Equal("1000", Global.partida_id);
			Assert.Equal("milk_azul", Sprite("PersoDerecha"));
			Assert.Equal("vs_texto_leche", Sprite("TextoDerecha"));
			// Team numbers index these names, so team 1 shows as milk on the right in blue and the
			// computer's team on the left in red.
			Assert.Equal(new[] { "", "milk", "cacao", "avellana", "sugar" }[Global.computer_equipo] + "_rojo", Sprite("PersoIzquierda"));
			Haz("espera 1.4");
			Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
			// El fundido dura 0.5 s: aun no ha acabado
			Assert.InRange(De<tk2dSprite>("Fade").color.a, 0.5f, 0.9f);
			Haz("espera 0.3");
			Assert.Equal(Escenas.JUEGO, Motor.nivel);
			Haz("espera 1");
			// Once the match runs, the theme is silent and the game sound is at full volume.
			Assert.Equal(0f, De<AudioSource>("Theme").volume);
			Assert.Equal(1f, De<AudioSource>("SonidoJuego").volume);
		}
		finally { servidor.Para(); }
	}

	[Fact]
	public void Resultado_muestra_los_puntos_y_guarda_en_el_servidor()
	{
		Servidor servidor = Servidor();
		try
		{
			Empieza(Escenas.GENERAL);
			Global.user_equipo = 1;
			Global.internet = 1;
			Haz("espera 1.2", "mensaje General Pantalla Enfrentamiento", "espera 2");
			Global.puntuacion = new int[] { 2, 1 };
			Haz("mensaje General Pantalla Resultado", "espera 1");
			// A 2-1 result shows 60 points, and the server stores game id, points and score joined
			// by '|'.
			Assert.Equal("2-1", Texto("ResultadoTexto"));
			Assert.Equal("60 PUNTOS", Texto("PuntosTexto"));
			Assert.Equal("avatar_leche", Sprite("Avatar1"));
			Assert.Equal("TITANES\nDE LECHE", Texto("Avatar1Texto"));
			// With user id -1 the button asks to log in, and clicking it opens the registration
			// page.
			Assert.StartsWith("INICIA SESIÓN", Texto("CopyBoton"));
			Assert.Contains("1000|60|2-1", servidor.guardadas);
			Haz("click BotonResultado");
			Assert.True(Dijo("abre: " + Global.url_registro));
			Assert.NotEqual(0f, GameObject.Find("Copa").transform.eulerAngles.z);
			Haz("espera 1.1", "click BotonMenu", "espera 0.7");
			Assert.Equal(Escenas.ENTRADA, Motor.nivel);
			// Sin equipo tambien se guarda
			Empieza(Escenas.GENERAL);
			Global.internet = 1;
			Haz("espera 1.2", "mensaje General Pantalla Enfrentamiento", "espera 1", "mensaje General Pantalla Resultado", "espera 1");
			// The second game gets id 1001 and is stored with 0 points and 0-0.
			Assert.Contains("1001|0|0-0", servidor.guardadas);
		}
		finally { servidor.Para(); }
	}

	[Fact]
	public void La_pagina_da_el_id_del_usuario()
	{
		Empieza(Escenas.GENERAL);
		// A ReturnId message sets the user id, and the game prints it as a console.log line for
		// the page.
		Haz("espera 0.1", "mensaje General ReturnId 555");
		Assert.Equal("555", Global.user_id);
		Assert.True(Dijo("console.log(\"Soy el 555\");"));
	}
}
