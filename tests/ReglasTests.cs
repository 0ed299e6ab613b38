/*
 * Checks the rules the job tests rest on, where a fault could stay hidden. These cover distance
 * and normalizing math, field zones and timer text. They also cover point limits, login failures
 * and timeouts, the ball at walls and goals, B presses, message cards and the pause menu. Most
 * match tests start from Quieto, a started match set to estado 0 with every player stopped, and
 * then place objects by hand.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Prueba;

// Las reglas en que descansan los trabajos, donde un fallo se esconderia de sus pruebas
public class ReglasTests
{
	[Fact]
	public void Calcula_distancias_normaliza_y_lee_las_zonas_del_campo()
	{
		Empieza(Escenas.JUEGO);
		GameObject go = new GameObject("punto");
		go.transform.position = new Vector3(5, 5, 0);
		// From a point at (5, 5) to (2, 1) the offset is (3, 4) and the distance is 5.
		Vector2 v = Brivitra.Calcula.DistanciaV(go, new Vector2(2, 1));
		Assert.Equal(3f, v.x);
		Assert.Equal(4f, v.y);
		Assert.Equal(5f, Brivitra.Calcula.Distancia(go, new Vector2(2, 1)));
		// NormalizaV divides by the larger absolute component: (-4, 2) becomes (-1, 0.5) and (1,
		// -3) becomes (1/3, -1).
		Vector2 n = Brivitra.Calcula.NormalizaV(new Vector2(-4, 2));
		Assert.Equal(new Vector2(-1, 0.5f), n);
		n = Brivitra.Calcula.NormalizaV(new Vector2(1, -3));
		Assert.Equal(-1f, n.y);
		Assert.Equal(1 / 3f, n.x, 4);
		// Posicion reports a field zone as a color. These points pin red at x -2365, white at x
		// 2455, black at the centre, and green at x 2800 or at y -800.
		Assert.Equal(new Color(1, 0, 0, 1), Brivitra.Calcula.Posicion(new Vector2(-2365, 0)));
		Assert.Equal(new Color(1, 1, 1, 1), Brivitra.Calcula.Posicion(new Vector2(2365 + 90, 0)));
		Assert.Equal(new Color(0, 0, 0, 1), Brivitra.Calcula.Posicion(new Vector2(0, 0)));
		Assert.Equal(new Color(0, 1, 0, 1), Brivitra.Calcula.Posicion(new Vector2(2800, 0)));
		Assert.Equal(new Color(0, 1, 0, 1), Brivitra.Calcula.Posicion(new Vector2(0, -800)));
	}

	[Fact]
	public void Marcador_escribe_minutos_y_segundos()
	{
		Marcador marcador = new GameObject("m").AddComponent<Marcador>();
		// 125.7 s gives 2 min 5 s with the fraction dropped, and 59.99 stays 00:59. 6000 s shows
		// 100 minutes, so minutes are not limited to two digits.
		Assert.Equal("02:05", marcador.TiempoMMSS(125.7f));
		Assert.Equal("00:59", marcador.TiempoMMSS(59.99f));
		Assert.Equal("100:00", marcador.TiempoMMSS(6000));
	}

	[Fact]
	public void Resultado_guarda_los_puntos_entre_0_y_250_y_el_usuario_ve_el_ranking()
	{
		Empieza(Escenas.RESULTADO);
		Global.user_id = "301";
		Global.user_equipo = 2;
		Global.puntos = 240;
		Global.puntuacion = new int[] { 1, 0 };
		Haz("espera 0.1");
		// Starting from 240, the result screen holds the total at the 250 cap and shows it.
		Assert.Equal(250, Global.puntos);
		Assert.Equal("250 PUNTOS", Texto("PuntosTexto"));
		Assert.StartsWith("DESCUBRE", Texto("CopyBoton"));
		Haz("click BotonResultado", "click BotonResultado");
		// Two clicks open the ranking only once.
		Assert.Equal(1, Veces("abre: " + Global.url_ranking));
	}

	[Fact]
	public void Entrada_clave_mala_muestra_el_error_y_vuelve_a_pedirla()
	{
		Servidor servidor = Servidor();
		try
		{
			Empieza(Escenas.GENERAL);
			Haz("espera 1.5", "click ZonaJugar", "espera 3", "escribe 1 luis", "escribe 2 mala", "click BotonLogin", "espera 2.5");
			Assert.True(GameObject.Find("MensajeError").renderer.enabled);
			// The password field is private, so it is read by reflection; a failed login must
			// leave it empty.
			Assert.Equal("", typeof(Entrada).GetField("login_password", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(De<Entrada>("Entrada")));
			Haz("espera 2");
			Assert.Equal(0f, Pos("Login").y);
			Assert.Equal("-1", Global.user_id);
		}
		finally { servidor.Para(); }
	}

	[Fact]
	public void Entrada_login_sin_equipo_o_sin_servidor_deja_pulsar_las_barras()
	{
		// sara has no team in the user list, and the empty name is tried with the server stopped
		// before login. Both paths must still let the user pick Azucar, team 4.
		foreach(string usuario in new string[] { "sara", "" })
		{
			Servidor servidor = Servidor();
			Empieza(Escenas.GENERAL);
			Haz("espera 1.5", "click ZonaJugar", "espera 3", "escribe 1 " + usuario, "escribe 2 clave2");
			if(usuario == "") servidor.Para();
			Haz("click BotonLogin", "espera 4", "click SeleccionAzucar", "espera 1.1");
			servidor.Para();
			Assert.Equal(4, Global.user_equipo);
			Assert.Equal(Escenas.ENFRENTAMIENTO, Motor.nivel);
		}
	}

	[Fact]
	public void Entrada_sin_respuesta_en_7_segundos_juega_sin_conexion()
	{
		// This listener accepts on the game's port but never answers. At 7.5 s after the click the
		// game is still waiting, and within 2.5 s more it falls back to offline play with internet
		// 0.
		TcpListener mudo = new TcpListener(IPAddress.Loopback, 8642);
		mudo.Start();
		try
		{
			Empieza(Escenas.GENERAL);
			Haz("espera 1.5", "click ZonaJugar", "espera 7.5");
			Assert.Equal(-1, Global.internet);
			Haz("espera 2.5");
			Assert.Equal(0, Global.internet);
			Assert.Equal(1f, GameObject.Find("SeleccionAzucar").transform.localScale.x);
		}
		finally { mudo.Stop(); }
	}

	static Juego Quieto()
	{
		Juego juego = PartidoTests.Partido();
		// Estado 0 and stopped players keep the match still, so the test can place the ball and
		// players itself.
		juego.estado = 0;
		foreach(Jugador j in juego.jugadores) j.Detener();
		return juego;
	}

	[Fact]
	public void Balon_rebota_en_la_pared_y_solo_marca_suelto()
	{
		Juego juego = Quieto();
		Balon balon = De<Balon>("Balon");
		balon.transform.position = new Vector3(2600, 0, 0);
		// Pushed right from x 2600, within 0.2 s the ball has turned back and stays left of 2700.
		balon.Pasar(3000, 0);
		Haz("espera 0.2");
		Assert.True(balon.fuerza_x < 0);
		Assert.True(balon.transform.position.x < 2700);
		juego.estado = 1;
		juego.jugadores[1].transform.position = new Vector3(2340, 0, 0);
		// A player holding the ball at x 2340 does not score. Only the loose ball moving from
		// -2455 to -2365 gives team 1 a point and sets estado 12.
		juego.Posesion(1);
		Haz("espera 0.1");
		Assert.Equal(new int[] { 0, 0 }, juego.puntuacion);
		juego.EliminaPosesion();
		juego.jugadores[1].transform.position = new Vector3(0, 0, 0);
		balon.transform.position = new Vector3(-2365 - 90, 0, 0);
		Haz("espera 0.1");
		balon.transform.position = new Vector3(-2365, 0, 0);
		Haz("espera 0.1");
		Assert.Equal(new int[] { 0, 1 }, juego.puntuacion);
		Assert.Equal(12, juego.estado);
	}

	[Fact]
	public void Jugador_no_tira_lejos_y_sin_balon_B_cambia_al_mas_cercano()
	{
		Juego juego = Quieto();
		juego.estado = 1;
		juego.Posesion(0);
		// B pressed with the ball at the start position does not shoot from that far: possession
		// stays and no 'A puerta' line is printed.
		Haz("tecla B", "espera 0.2");
		Assert.True(juego.jugadores[0].posesion);
		Assert.False(Dijo("A puerta"));
		juego.EliminaPosesion();
		// Without the ball, B passes control to player 3, the one the ball was placed next to.
		De<Balon>("Balon").transform.position = juego.jugadores[3].transform.position + new Vector3(100, 0, 0);
		Haz("tecla B");
		Assert.False(juego.jugadores[0].controlado);
		Assert.True(juego.jugadores[3].controlado);
	}

	[Fact]
	public void Cartelas_deja_caer_una_cartela_mientras_se_ve_otra()
	{
		Quieto();
		Cartelas cartelas = De<Cartelas>("Cartelas");
		cartelas.MuestraCartela(Cartelas.Mensaje.GOL);
		// The second card is dropped while the first is showing; after 1.6 s the same card shows.
		cartelas.MuestraCartela(Cartelas.Mensaje.FIN_PARTIDO);
		Assert.Equal("gol", Sprite("Cartelas"));
		Haz("espera 1.6");
		cartelas.MuestraCartela(Cartelas.Mensaje.FIN_PARTIDO);
		Assert.Equal("final_del_partido", Sprite("Cartelas"));
	}

	[Fact]
	public void MenuPausa_no_atiende_botones_con_las_instrucciones_abiertas()
	{
		Juego juego = Quieto();
		// With the instructions open, the Salir and Pausa clicks are ignored: the level stays and
		// the game stays paused.
		Haz("click BotonPausa", "click BotonInstrucciones", "espera 0.5", "click BotonSalir", "click BotonPausa", "espera 0.2");
		Assert.Equal(Escenas.JUEGO, Motor.nivel);
		Assert.True(juego.en_pausa);
	}
}
