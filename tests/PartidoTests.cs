/*
 * Drives a match through the same commands as the whole game. Partido starts at General with fixed
 * teams, sends the message that opens Juego and hands back its Juego component; EnJuego then waits
 * for play to begin. The tests move players and the ball and press keys and buttons. They then
 * read scores, sprites, printed sounds and the current level.
 */
using UnityEngine;
using Xunit;
using static Prueba;

// Los trabajos del partido (nivel 3), entrando desde General como el juego entero
public class PartidoTests
{
	public static Juego Partido()
	{
		Empieza(Escenas.GENERAL);
		Global.user_equipo = 1;
		Global.computer_equipo = 2;
		Haz("espera 0.1", "mensaje General Pantalla Juego", "espera 0.1");
		return De<Juego>("Juego");
	}

	public static void EnJuego(Juego juego)
	{
		// Waits at most 40 steps of 0.25 s, 10 s in all, for estado 1, and fails if play has not
		// started by then.
		for(int i = 0; i < 40 && juego.estado != 1; i++) Haz("espera 0.25");
		Assert.Equal(1, juego.estado);
	}

	[Fact]
	public void Partido_del_saque_al_resultado_con_los_controles_del_usuario()
	{
		Juego juego = Partido();
		// Right after the switch estado is 80, so EnJuego must run before the user's player can
		// act.
		Assert.Equal(80, juego.estado);
		Assert.Equal("avatar_cacao", Sprite("Avatar2"));
		Assert.True(juego.jugadores[0].controlado);
		Assert.Equal(Jugador.Equipo.CACAO, juego.jugadores[13].equipo);
		EnJuego(juego);
		juego.EliminaPosesion();
		juego.Posesion(0);
		float x = juego.jugadores[0].transform.position.x;
		// el joystick esta en el pixel (120, 120): 100 a la derecha
		Haz("pulsa 220 120 0.3");
		// Holding the joystick for 0.3 s must carry player 0 more than 150 units right, with the
		// ball 20 to 40 units ahead of him.
		Assert.True(juego.jugadores[0].transform.position.x > x + 150);
		Assert.InRange(Pos("Balon").x - juego.jugadores[0].transform.position.x, 20, 40);
		juego.jugadores[0].transform.position = new Vector3(1200, 0, 0);
		// From x 1200 a B press shoots: within 0.3 s the ball has more than 100 of added height,
		// and a second later it has scored.
		Haz("tecla B", "espera 0.3");
		Assert.True(De<Balon>("Balon").altura_anadida > 100);
		Haz("espera 1");
		Assert.Equal(1, juego.puntuacion[0]);
		Assert.Equal("gol", Sprite("Cartelas"));
		Assert.True(Dijo("sonido: Canasta suena"));
		Assert.Equal("1 - 0", Texto("Puntuacion"));
		// A half of 1 s ends the match; the loop waits up to 60 steps of 0.5 s for the level to
		// leave JUEGO.
		juego.duracion_parte = 1;
		for(int i = 0; i < 60 && Motor.nivel == Escenas.JUEGO; i++) Haz("espera 0.5");
		Assert.True(Dijo("Bocina suena"));
		Assert.Equal(Escenas.RESULTADO, Motor.nivel);
		Assert.Equal(1, Global.puntuacion[0]);
	}

	[Fact]
	public void Pausa_congela_y_su_menu_sigue_reinicia_y_sale()
	{
		Juego juego = Partido();
		MenuPausa menu = De<MenuPausa>("MenuPausa");
		EnJuego(juego);
		Haz("click BotonPausa", "espera 0.6");
		Assert.True(juego.en_pausa);
		// The menu slides to y 90 when open and back to 1200 when closed, and juego.tiempo does
		// not advance while paused.
		Assert.Equal(90f, Pos("MenuPausa").y, 1);
		float tiempo = juego.tiempo;
		Haz("espera 1");
		Assert.Equal(tiempo, juego.tiempo);
		Haz("click BotonSeguirJugando", "espera 0.6");
		Assert.False(juego.en_pausa);
		Assert.Equal(1200f, Pos("MenuPausa").y, 1);
		Haz("click BotonPausa", "click BotonInstrucciones", "espera 1.1");
		Assert.True(menu.en_instrucciones);
		// With the instructions open, the exit button is dimmed to 0.3 red.
		Assert.Equal(0.3f, De<tk2dSprite>("BotonSalir").color.r, 2);
		Haz("click InstruccionesCartela", "espera 1.1");
		Assert.False(menu.en_instrucciones);
		Haz("click BotonSonido", "click BotonFull");
		Assert.False(Global.sonido_activado);
		Assert.True(Screen.fullScreen);
		Global.puntuacion = new int[] { 3, 2 };
		// Restarting builds a new Juego and zeroes the scores set just before.
		Haz("click BotonReiniciar", "espera 0.1");
		Assert.NotSame(juego, De<Juego>("Juego"));
		Assert.Equal(new int[] { 0, 0 }, Global.puntuacion);
		Haz("click BotonPausa", "click BotonSalir", "espera 0.1");
		Assert.Equal(Escenas.ENTRADA, Motor.nivel);
	}
}
