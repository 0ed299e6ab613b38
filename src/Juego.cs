using UnityEngine;
using System.Collections;

/// <summary>
/// Partido del nivel 3: reparte los jugadores, lleva el reloj, la posesion del balon, los goles y el
/// menu de pausa.
/// </summary>
public class Juego : MonoBehaviour 
{
	// objetos
	Balon balon;
	Camara camara;
	Marcador marcador;
	Cartelas cartelas;
	Fade fade;
	MenuPausa menu_pausa;
	Opciones opciones;
	Sonidos sonidos;
	General general;
	tk2dSprite boton_sonido;
	
	// estado del partido
	public bool en_pausa;
	// 0 parado, 1 en juego, 11 gol del equipo 1 (saca CACAO), 12 gol del equipo 2 (saca LECHE), 80 balon suelto
	public int estado;
	public int[] puntuacion = new int[2]; // 0 LECHE (usuario), 1 CACAO (computadora)
	
	// reloj, tiempo jugado de la parte
	public float duracion_parte = 120.0f;
	public float tiempo;
	public int cuarto;
	
	// jugadores, por id
	public Jugador[] jugadores = new Jugador[0];
	public int jugador_posesion = -1;
	public bool cambio_de_jugador;
	
	// por posicion (1 a 7), del lado de LECHE; el otro equipo las usa en espejo
	public float[] Avances = { 900.0f, 1100.0f, 1100.0f, 1300.0f, 1300.0f, 1400.0f, 0.0f };
	public Vector2[] Posiciones = {
		new Vector2(-250.0f, 0.0f),
		new Vector2(-600.0f, 350.0f),
		new Vector2(-600.0f, -350.0f),
		new Vector2(-1100.0f, 200.0f),
		new Vector2(-1100.0f, -200.0f),
		new Vector2(-1600.0f, 0.0f),
		new Vector2(-2100.0f, 0.0f) // el 7 se queda junto a su canasta
	};
	
	int equipo_posesion; // ultimo equipo que tuvo el balon
	bool botando;
	bool celebrando; // cartela de gol en pantalla
	
	// la camara invierte la vista, y los jugadores los controles
	public bool invertido
	{
		get
		{
			return camara.invertido;
		}
		set
		{
			camara.invertido = value;
		}
	}
	
	void Start() 
	{
		Setup();
		// el resto cuando los demas hayan hecho su Start
		StartCoroutine("Inicio");
	}
	
	void Update() 
	{
		// B puede volver a cambiar de jugador
		cambio_de_jugador = false;
		
		// el balon va con quien lo tiene, del lado al que mira
		jugador_posesion = JugadorPosesion();
		if(jugador_posesion != -1)
		{
			Transform portador = jugadores[jugador_posesion].transform;
			balon.transform.position = new Vector3(portador.position.x + (40.0f * portador.localScale.x), portador.position.y, portador.position.z - 1);
		}
		
		if(botando != (jugador_posesion != -1))
		{
			botando = !botando;
			if(sonidos != null) sonidos.SonidoBotando(botando);
		}
		
		if(en_pausa)
		{
			return;
		}
		
		// balon suelto: el mas cercano de cada equipo que puede tomarlo va a buscarlo
		if((estado == 80 || estado == 11 || estado == 12) && !celebrando)
		{
			if(estado != 12) BuscaBalon(Jugador.Equipo.CACAO);
			if(estado != 11) BuscaBalon(Jugador.Equipo.LECHE);
		}
		
		// reloj
		if(estado == 1)
		{
			tiempo += Time.deltaTime;
			if(tiempo >= duracion_parte)
			{
				tiempo = duracion_parte;
				FinParte();
			}
		}
	}
	
	void Setup()
	{
		balon = (Balon)GameObject.Find("Balon").GetComponent("Balon");
		camara = (Camara)GameObject.Find("Camara").GetComponent("Camara");
		marcador = (Marcador)GameObject.Find("Marcador").GetComponent("Marcador");
		cartelas = (Cartelas)GameObject.Find("Cartelas").GetComponent("Cartelas");
		fade = (Fade)GameObject.Find("Fade").GetComponent("Fade");
		menu_pausa = (MenuPausa)GameObject.Find("MenuPausa").GetComponent("MenuPausa");
		opciones = (Opciones)GameObject.Find("Opciones").GetComponent("Opciones");
		boton_sonido = (tk2dSprite)GameObject.Find("BotonSonido").GetComponent("tk2dSprite");
		if(GameObject.Find("Sonidos") != null) sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
		if(GameObject.Find("General") != null) general = (General)GameObject.Find("General").GetComponent("General");
		
		// los jugadores, 7 por equipo: primero los del usuario
		Object[] objetos = FindObjectsOfType(typeof(Jugador));
		jugadores = new Jugador[objetos.Length];
		for(int i = 0; i < objetos.Length; i++)
		{
			jugadores[i] = (Jugador)objetos[i];
			jugadores[i].id = i;
			jugadores[i].equipo = i < 7 ? Jugador.Equipo.LECHE : Jugador.Equipo.CACAO;
			jugadores[i].personaje = i < 7 ? Global.user_equipo : Global.computer_equipo;
			jugadores[i].posicion = (i % 7) + 1;
		}
		
		en_pausa = false;
		estado = 0;
		tiempo = 0;
		cuarto = 1;
		jugador_posesion = -1;
	}
	
	IEnumerator Inicio()
	{
		yield return null;
		
		marcador.Personajes(Global.user_equipo, Global.computer_equipo);
		fade.Fadea(false);
		if(sonidos != null) sonidos.Inicial();
		IconoSonido();
		
		ResetJugadores();
		estado = 80; // saque: balon suelto en el centro
	}
	
	void ResetJugadores()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			jugadores[i].Reset();
		}
		balon.Reset();
		jugador_posesion = -1;
	}
	
	void DetenerJugadores()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			jugadores[i].Detener();
		}
	}
	
	void BuscaBalon(int equipo)
	{
		int id = BuscaJugadorCercanoABalon(equipo, true);
		if(id != -1 && !jugadores[id].busca_balon)
		{
			jugadores[id].CorrerA(balon.gameObject);
			jugadores[id].busca_balon = true;
		}
	}
	
	// posesion
	public int JugadorPosesion()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i].posesion)
			{
				return i;
			}
		}
		return -1;
	}
	
	public int EquipoPosesion()
	{
		int id = JugadorPosesion();
		if(id != -1)
		{
			equipo_posesion = jugadores[id].equipo;
		}
		return equipo_posesion;
	}
	
	public void Posesion(int id)
	{
		jugadores[id].posesion = true;
		balon.posesion = true;
		jugador_posesion = id;
		balon.robable = false; // que no se la roben de vuelta en el acto
	}
	
	public void EliminaPosesion()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i].posesion)
			{
				jugadores[i].posesion = false;
			}
		}
		balon.posesion = false;
		jugador_posesion = -1;
	}
	
	// alguien agarro el balon suelto, se sigue jugando
	public void ResetBuscaBalon()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i].busca_balon)
			{
				jugadores[i].Detener();
			}
		}
		if(!celebrando)
		{
			estado = 1;
		}
	}
	
	// control
	public void EliminaControl()
	{
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i].controlado)
			{
				jugadores[i].controlado = false;
			}
		}
	}
	
	public void CambiaControlado(int id)
	{
		if(id != -1)
		{
			jugadores[id].controlado = true;
		}
	}
	
	// busquedas
	public int BuscaJugadorCercanoABalon(int equipo, bool sin_posicion_7)
	{
		int cercano = -1;
		float distancia_menor = float.MaxValue;
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i].equipo == equipo && !(sin_posicion_7 && jugadores[i].posicion == 7))
			{
				float distancia = Brivitra.Calcula.Distancia(jugadores[i].gameObject, balon.gameObject);
				if(distancia < distancia_menor)
				{
					distancia_menor = distancia;
					cercano = i;
				}
			}
		}
		return cercano;
	}
	
	public int BuscaJugadorCercano(Jugador jugador, int equipo, float direccion)
	{
		return Cercano(jugador, equipo, direccion, -1);
	}
	
	public int BuscaSegundoJugadorCercano(Jugador jugador, int equipo, float direccion)
	{
		int primero = Cercano(jugador, equipo, direccion, -1);
		if(primero == -1)
		{
			return -1;
		}
		return Cercano(jugador, equipo, direccion, primero);
	}
	
	// el compañero mas cercano hacia donde mira, sin contar al excluido
	int Cercano(Jugador jugador, int equipo, float direccion, int excluido)
	{
		int cercano = -1;
		float distancia_menor = float.MaxValue;
		for(int i = 0; i < jugadores.Length; i++)
		{
			if(jugadores[i] != jugador && i != excluido && jugadores[i].equipo == equipo)
			if((jugadores[i].transform.position.x - jugador.transform.position.x) * direccion >= 0)
			{
				float distancia = Brivitra.Calcula.Distancia(jugadores[i].gameObject, jugador.gameObject);
				if(distancia < distancia_menor)
				{
					distancia_menor = distancia;
					cercano = i;
				}
			}
		}
		return cercano;
	}
	
	public Vector2 JugadorPos(int id)
	{
		return new Vector2(jugadores[id].transform.position.x, jugadores[id].transform.position.y);
	}
	
	// el que recibe el pase espera el balon
	public void ObjetivoPase(int id)
	{
		jugadores[id].Detener();
	}
	
	// goles (Balon ya sumo el punto y puso el estado 11 o 12)
	public void Gol()
	{
		cartelas.MuestraCartela(Cartelas.Mensaje.GOL);
		if(sonidos != null)
		{
			sonidos.Canasta();
			sonidos.AmbienteGol();
		}
		StartCoroutine("TrasGol");
	}
	
	IEnumerator TrasGol()
	{
		celebrando = true;
		int estado_gol = estado;
		DetenerJugadores();
		
		yield return new WaitForSeconds(1.5f);
		
		// saca el equipo que recibio el gol
		ResetJugadores();
		estado = estado_gol;
		celebrando = false;
	}
	
	// fin de cada parte
	void FinParte()
	{
		estado = 0;
		DetenerJugadores();
		EliminaPosesion();
		if(sonidos != null) sonidos.Bocina();
		
		if(cuarto == 1)
		{
			cartelas.MuestraCartela(Cartelas.Mensaje.FIN_PRIMERA_PARTE);
			StartCoroutine("SegundaParte");
		}
		else
		{
			cartelas.MuestraCartela(Cartelas.Mensaje.FIN_PARTIDO);
			StartCoroutine("FinPartido");
		}
	}
	
	IEnumerator SegundaParte()
	{
		yield return new WaitForSeconds(3.0f);
		
		ResetJugadores();
		cuarto = 2;
		tiempo = 0;
		estado = 80;
	}
	
	IEnumerator FinPartido()
	{
		Global.puntuacion[0] = puntuacion[0];
		Global.puntuacion[1] = puntuacion[1];
		
		yield return new WaitForSeconds(3.0f);
		fade.Fadea(true);
		yield return new WaitForSeconds(1.0f);
		
		Pantalla("Resultado");
	}
	
	void Pantalla(string cual)
	{
		// que el bote no siga sonando en la otra pantalla
		if(sonidos != null) sonidos.SonidoBotando(false);
		if(general != null)
		{
			general.Pantalla(cual);
		}
	}
	
	// botones de Opciones y del menu de pausa
	public void Evento(string nombre)
	{
		// con las instrucciones abiertas solo vale cerrarlas (o la pantalla completa)
		if(menu_pausa.en_instrucciones && nombre != "BotonFull")
		{
			return;
		}
		
		if(nombre == "BotonPausa")
		{
			Pausa(!en_pausa);
		}
		if(nombre == "BotonSeguirJugando")
		{
			Pausa(false);
		}
		if(nombre == "BotonInstrucciones")
		{
			menu_pausa.Instrucciones(true);
		}
		if(nombre == "BotonReiniciar")
		{
			Pantalla("JuegoDesdeJuego");
		}
		if(nombre == "BotonSalir")
		{
			Pantalla("MenuDesdeJuego");
		}
		if(nombre == "BotonSonido")
		{
			// como en la botonera superior, no durante un fade
			if(sonidos == null || !sonidos.fadeando)
			{
				Global.sonido_activado = !Global.sonido_activado;
				if(sonidos != null) sonidos.Fade(Global.sonido_activado);
				IconoSonido();
			}
		}
		if(nombre == "BotonFull")
		{
			if(general != null) general.FullScreenToogle();
		}
	}
	
	void Pausa(bool pausa)
	{
		en_pausa = pausa;
		menu_pausa.Pausa(pausa);
		opciones.Activos(!pausa);
	}
	
	// el icono muestra lo que haria pulsarlo
	void IconoSonido()
	{
		boton_sonido.spriteId = boton_sonido.GetSpriteIdByName(Global.sonido_activado ? "boton_sonido_off" : "boton_sonido_on");
	}
}
