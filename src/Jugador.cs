/*
 * Runs one player each frame. The controlled player reads keys or mobile controls, while the
 * others follow an attack or defense routine whose main choices fire on a tick about once per
 * second. Movement is stored as a direction in movimiento_x/movimiento_y plus a target in
 * correr_a_destino, where (9999,9999) means none. Update applies it, undoes steps onto pure green
 * map positions, picks up a loose ball, turns and animates the sprite, and stops runs that
 * overshoot. Passes, shots, steals and switches go through Juego and Balon, which hold the shared
 * match state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Jugador : MonoBehaviour 
{
	// constantes
	public static class Estado
	{
		public const int ESPERANDO 	= 0;
		public const int TIRANDO		= 1;
	}
	
	public static class Actitud
	{
		public const int ESPERANDO 	= 1;
		public const int DEFENDIENDO 	= 2;
		public const int ATACANDO		= 3;
	}
	
	public static class Equipo
	{
		public const int LECHE 		= 1;
		public const int CACAO		= 2;
		public const int AVELLANAS	= 3;
		public const int AZUCAR		= 4;
	}	
	
	// objetos
	Juego juego;
	Balon balon; // el balon es un objeto externo (ownership)
	tk2dAnimatedSprite animacion;
	tk2dSprite seleccionado;
	
	// controles
	public float movimiento_horizontal = 300.0f;
	public float movimiento_vertical = 130.0f;
	
	// ataque
	ControlesMoviles controles_moviles;
	
	// datos
	public int id_;
	public int personaje_;
	public int equipo_;
	public int posicion_;
	
	public bool controlado_;
	
	public int estado_;
	
	public bool posesion_;
	
	public int actitud_;
	
	public bool busca_balon_;
	
	public bool recien_intentado_; // se intento recientemente, bloqueado de intentar
	
	/// <summary>
	/// Seconds counter: ia_tick turns true once it passes 1, and both are reset at the end of the
	/// same Update, so tick-gated AI choices run about once per second.
	/// </summary>
	float intervalo_ia;
	bool ia_tick;
	
	public float movimiento_x;
	public float movimiento_y;
	
	public Vector2 correr_a_destino_;
	
	/// <summary>
	/// Closest distance to correr_a_destino seen so far; a frame whose distance is not smaller
	/// means the run overshot, and the player is stopped.
	/// </summary>
	float distancia_ultima = 9999;
	
	bool accion_completada_;
	
	Vector2 destino_gol;
	
	void Start()
	{
		Setup();
	}
	
	void Update() 
	{	
		intervalo_ia += Time.deltaTime;
		if(intervalo_ia > 1.0f)
		{
			ia_tick = true;	
		}
		
		// The chained ifs without braces nest, so input is read only when the game is not paused,
		// this player is controlled, it is attacking or defending, and juego.estado is 1.
		if(juego.en_pausa == false)			
		if(controlado)
		{
			if(actitud == Actitud.ATACANDO || actitud == Actitud.DEFENDIENDO)
			{
				if(juego.estado == 1)
				{
					// acciones
					// si tecla a	
					if(Input.GetKeyDown(Global.tecla_a) || controles_moviles.input_boton_a)
					{
						if(posesion)
						{
							Pasar();
						}
						else
						{
							Brivitra.Console.Log("Robar!");
							Robar();
						}
					}
					// si tecla b
					if(Input.GetKeyDown(Global.tecla_b) || controles_moviles.input_boton_b)
					{
						if(posesion)
						{
							// A shot needs the carrier within 1500 units of (2365 × direccion, 0),
							// on positive x for LECHE and negative x for the others; farther away
							// the key does nothing.
							float direccion = equipo == Equipo.LECHE ? 1.0f : -1.0f;
							float distancia = Brivitra.Calcula.Distancia(gameObject, new Vector2(2365.0f * direccion, 0));
							if(distancia < 1500)
							{
								APuerta();
							}
						}
						else
						{
							Cambiar();
						}
					}
					
					movimiento_x = 0;
					movimiento_y = 0;
					if(Input.GetKey(KeyCode.RightArrow))
					{
						movimiento_x += 1.0f;
					}
					if(Input.GetKey(KeyCode.LeftArrow))
					{
						movimiento_x += -1.0f;
					}
					
					if(Input.GetKey(KeyCode.UpArrow))
					{
						movimiento_y += 1.0f;
					}
					if(Input.GetKey(KeyCode.DownArrow))
					{
						movimiento_y += -1.0f;
					}
					
					if(controles_moviles.activos)
					{
						movimiento_x = controles_moviles.input_joystick.x;
						movimiento_y = controles_moviles.input_joystick.y;
					}
					
					if(juego.invertido)
					{
						movimiento_x = movimiento_x * -1;
					}
					
				}
			}
		}
		
		if(juego.estado == 1)
		{
			if(juego.EquipoPosesion() == equipo)
			{
				actitud = Actitud.ATACANDO;
				// Off-ball AI attackers that stand still head for their formation slot on each
				// tick; posicion is 1-based for Posiciones and Avances, and position 7 is left
				// out. With the ball at x 600, a slot x of -500 and an advance of 200, avance
				// becomes 500 and the destination x is 0 before the team sign, which also flips y.
				if(ia_tick && movimiento_x == 0 && movimiento_y == 0 && !controlado && !posesion)
				if(posicion != 7)
				{
					float signo = equipo == Equipo.LECHE ? 1.0f : -1.0f;
					float avance = juego.Avances[posicion-1];
					if(balon.transform.position.x > 0)
					{
						avance = juego.Avances[posicion-1] + (balon.transform.position.x / 2.0f);
					}
					Vector2 destino = new Vector2((juego.Posiciones[posicion-1].x + avance) * signo, juego.Posiciones[posicion-1].y * signo);
					if(Brivitra.Calcula.Distancia(gameObject, destino) > 30)
					{
						CorrerA(destino);
					}
					else
					{
						Detener();	
					}
				}
				
				
				// The AI carrier picks a random target at x ±1650 with y between -400 and 400,
				// runs to it and shoots once within 30 units, then clears the target so a new one
				// is drawn for the next carry.
				if(!controlado && posesion)
				{
					if(posicion != 7)
					{
						int signo = equipo == Equipo.LECHE ? 1 : -1;
						if(destino_gol.x == 9999 && destino_gol.y == 9999)
						{
							destino_gol = new Vector2(1650.0f * signo, 400.0f - (800.0f*UnityEngine.Random.value));
						}
						float distancia = Brivitra.Calcula.Distancia(gameObject, destino_gol);
						if(movimiento_x == 0 && movimiento_y == 0 && distancia > 30)
						{
							CorrerA(destino_gol);
						}
						else 
						if(movimiento_x != 0 && movimiento_y != 0)
						{
							if(ia_tick && UnityEngine.Random.value > 0.6f)
							{
								Pasar();
							}
						}
						
						if(distancia < 30)
						{
							APuerta();
							destino_gol = new Vector2(9999, 9999);
						}
					}
					else
					{
						// Position 7 never runs with the ball: it faces the attacking side and
						// passes right away with Pasar(0).
						int signo = equipo == Equipo.LECHE ? 1 : -1;
						if(transform.localScale.x != signo)
						{
							transform.localScale = new Vector3(signo,1,1);
						}
						
						Pasar(0);
					}
					
				}				
			}
			else
			{
				actitud = Actitud.DEFENDIENDO;
				
				// Defending AI on each tick: the teammate nearest the ball chases it, and the
				// others walk back to their slot with no advance, staying put within 30 units of
				// it.
				if(ia_tick && movimiento_x == 0 && movimiento_y == 0 && !controlado && !recien_intentado && posicion != 7)
				{
					int id_jugador_mas_cercano = juego.BuscaJugadorCercanoABalon(equipo, true);
					if(id == id_jugador_mas_cercano)
					{
						CorrerA(balon.gameObject);
					}
					else
					{
						float signo = equipo == Equipo.LECHE ? 1 : -1;
						float avance = 0;
						Vector2 destino = new Vector2((juego.Posiciones[posicion-1].x + avance) * signo, juego.Posiciones[posicion-1].y * signo);
						if(Brivitra.Calcula.Distancia(gameObject, destino) > 30)
						{
							CorrerA(destino);
						}
					}
				}
				
				// Between ticks, a diagonally moving defender that has become the nearest re-aims
				// at the ball's current spot; the new target restarts the overshoot check.
				if(movimiento_x != 0 && movimiento_y != 0 && !controlado && !recien_intentado && posicion != 7)
				{
					int id_jugador_mas_cercano = juego.BuscaJugadorCercanoABalon(equipo, true);
					if(id == id_jugador_mas_cercano)
					{
						Detener();
						CorrerA(balon.gameObject);
					}
				}
				
				// Next to a held, stealable ball, a defender tries Robar 60% of the time and Robar
				// then wins 70%, about 42% per frame. Otherwise it stops, and recien_intentado
				// blocks further tries for one second.
				if(Brivitra.Calcula.Distancia(gameObject,balon.gameObject) < 30 && !recien_intentado && !controlado && balon.posesion && balon.robable)
				{
					if(UnityEngine.Random.value < 0.6f)
					{
						Robar();
					}
					else
					{
						Detener();
						recien_intentado = true;
					}
				}
			}
			
		}// if estado
		
		
		// Each axis is moved on its own and undone if the new spot maps to pure green (0,1,0), so
		// a player blocked on one axis can still slide along the other.
		Vector3 posAnterior = transform.position;
		
		if(!juego.en_pausa)
		if(movimiento_x != 0 || movimiento_y != 0)
		if(estado != Estado.TIRANDO)
		{
			// At full input, speed is 300 × 3 = 900 units per second across and 130 × 3 = 390 up
			// and down for LECHE, and 80% of that for other teams.
			float velocidad = equipo == Equipo.LECHE ? 1.0f : 0.8f;
			if(estado != 98 && estado !=99)
			{
				if((movimiento_x * movimiento_horizontal * Time.deltaTime * 3 * velocidad) != float.NaN)
				if(movimiento_x != 0)
				{
					transform.Translate(Vector3.right * movimiento_x * movimiento_horizontal * Time.deltaTime * 3 * velocidad);
				}
				
				if(

				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).r == 0 &&
				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).g == 1 &&
				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).b == 0

				   )
				{
					transform.position = posAnterior;
				}
				else
				{
					posAnterior = transform.position;
				}
				
				if((movimiento_y * movimiento_vertical * Time.deltaTime * 3  * velocidad) != float.NaN)
				if(movimiento_y != 0)
				{
					transform.Translate(Vector3.up * movimiento_y * movimiento_vertical * Time.deltaTime * 3 * velocidad);
				}
				
				if(
				   
				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).r == 0 &&
				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).g == 1 &&
				   Brivitra.Calcula.Posicion(new Vector2(transform.position.x,transform.position.y)).b == 0
				   
				   )
				{
					transform.position = posAnterior;
				}
			}// if estado normal
		}// if movimiento != 0
		
		// verificamos si esta colisionando con el balon
		if(!juego.en_pausa)
		if(balon.controlable && !balon.posesion)
		if(juego.estado == 1 || juego.estado == 80 || (juego.estado == 11 && equipo == Equipo.CACAO) || (juego.estado == 12 && equipo == Equipo.LECHE))
		{
			Vector2 distancia = Brivitra.Calcula.DistanciaV(gameObject,balon.gameObject);
			if(Mathf.Abs(distancia.x) < 35 && Mathf.Abs(distancia.y) < 40)
			{
				// chance de que el jugador controlado no agarre el balon, para que no se la pasen con la flecha derecha
				// y asi los robos son mas dificiles
				bool agarra_balon;
				if(equipo == Equipo.CACAO)
				{
					agarra_balon = UnityEngine.Random.value > 0.5f;
				}
				else
				{
					agarra_balon = UnityEngine.Random.value > 0.3f;
				}
				
				// si el balon esta inmovil, agarra el balon
				if(balon.fuerza_x < 0.07f && balon.fuerza_y < 0.07f)
				{
					agarra_balon = true;
				}
				
				// Every position but 7 takes the ball on contact. Position 7 takes it only when
				// the roll succeeds (50% for CACAO, 70% otherwise) or both ball forces are under
				// 0.07; on a miss, the ball stops being controllable.
				if(posicion != 7 || agarra_balon)
				{
					// hacemos que el personaje tenga al balon
					posesion = true;
					balon.posesion = true;
					juego.ResetBuscaBalon();
					Detener();
				}
				else
				{
					// despoja del balon
					balon.controlable = false;
				}
			}
		}
		
		if(!juego.en_pausa)
		{
			// direccion del personaje, para invertir el sprite en caso de tenerlo
			if(movimiento_x > 0)
			{
				if(transform.localScale.x < 0)
				{
					transform.localScale = new Vector3(1,1,1);
					if(posesion)
					{
						balon.ResetBote();
					}
				}
			}
			if(movimiento_x < 0)
			{
				if(transform.localScale.x > 0)
				{
					transform.localScale = new Vector3(-1,1,1);
					if(posesion)
					{
						balon.ResetBote();	
					}
				}
			}
						
			// animacion "caminando"
			if(estado != Estado.TIRANDO)
			{
				if(movimiento_x != 0 || movimiento_y != 0)
				{
					if(!animacion.IsPlaying(animacion.GetClipByName("Corriendo")))
					{
						animacion.Play(animacion.GetClipIdByName("Corriendo"));
					}
				}
				
				if(movimiento_x == 0 && movimiento_y == 0)
				{
					if(!animacion.IsPlaying(animacion.GetClipByName("Esperando")))
					{
						animacion.Play(animacion.GetClipIdByName("Esperando"));
					}
				}
			}
			
			
			if(estado != Estado.TIRANDO) // parado y no tirando, el jugador mira al balon
			{
				// si parado y sin balon, el jugador esta atento al balon
				if(movimiento_x == 0 && movimiento_y == 0 && !posesion)
				{
					if(transform.position.x < balon.transform.position.x)
					{
						transform.localScale = new Vector3(1,1,1);
					}
					
					if(transform.position.x > balon.transform.position.x)
					{
						transform.localScale = new Vector3(-1,1,1);
					}
				}
			}
			
			
			// si estado es tirar, y la animacion es distinta de playing, volvemos atras la animacion
			if(estado == Estado.TIRANDO)
			if(!animacion.Playing)
			{
				// ya no esta tirando
				estado = Estado.ESPERANDO;
			}
		}
		
		// sin destino y sin control, no sigue corriendo
		if(correr_a_destino.x == 9999)
		if(correr_a_destino.y == 9999)
		if(!controlado)
		{
			if(movimiento_x != 0 || movimiento_y != 0)
			{
				Detener();
			}
		}
		
		// detenemos al jugador cuando pasa el ultimo destino
		if(correr_a_destino.x != 9999)
		if(correr_a_destino.y != 9999)
		if(!controlado)
		{
			if(movimiento_x != 0 || movimiento_y != 0)
			{
				float distancia = Brivitra.Calcula.Distancia(gameObject, correr_a_destino);
				if(distancia_ultima > distancia)
				{
					distancia_ultima = distancia;
				}
				else
				{
					Detener();
				}
			}
		}
		
		// caso durante el saque
		if(correr_a_destino.x != 9999)
		if(correr_a_destino.y != 9999)
		if(juego.estado != 1)
		{
			if(movimiento_x != 0 || movimiento_y != 0)
			{
				float distancia = Brivitra.Calcula.Distancia(gameObject, correr_a_destino);
				if(distancia_ultima > distancia)
				{
					distancia_ultima = distancia;
				}
				else
				{
					Detener();
				}
			}
		}
		
		
		if(juego.en_pausa == true)
		{
			if(animacion.Playing == true)
			{
				animacion.Stop();
			}
		}
		else
		{
			if(animacion.Playing == false)
			{
				animacion.Play();
			}
		}
		
		
		// Subtracting keeps the remainder, so 1.02 becomes 0.02 and the next tick comes about one
		// second later.
		if(intervalo_ia >= 1.0f)
		{
			intervalo_ia -= 1.0f;
			ia_tick = false;
		}
	}
	
	// propiedades
	public int id
	{
		get
		{
			return id_;
		}
		set
		{
			id_ = value;
		}
	}
	
	public int personaje // personaje_(leche,cacao,etc)
	{
		get
		{
			return personaje_;
		}
		set
		{
			personaje_ = value;
		}
	}
	
	public int equipo
	{
		get 
		{
			return equipo_;
		}
		set
		{
			equipo_ = value;
		}
	}
	
	public int posicion
	{
		get
		{
			return posicion_;
		}
		set
		{
			posicion_ = value;
		}
	}
	
	public bool controlado
	{
		get
		{
			return controlado_;
		}
		set
		{
			controlado_ = value;
			// Losing control stops the player and hides the JugadorSeleccionado marker; gaining
			// control shows the marker.
			if(!controlado_)
			{
				Detener();
				if(seleccionado != null)
				{
					seleccionado.renderer.enabled = false;
				}
			}
			else
			if(seleccionado != null)
			{
				seleccionado.renderer.enabled = true;
			}
		}
	}
	
	public int estado
	{
		get
		{
			return estado_;
		}
		set
		{
			estado_ = value;
		}
	}
	
	// posesion
	public bool posesion
	{
		get
		{
			return posesion_;
		}
		set
		{
			posesion_ = value;
			// When a LECHE player other than position 7 gets the ball, Juego removes control from
			// whoever had it and this player becomes controlled.
			if(posesion_ && equipo == Equipo.LECHE)
			if(posicion != 7)
			{
				if(juego != null)
				{
					juego.EliminaControl();
				}
				controlado = true;
			}
		}
	}
	
	public int actitud
	{
		get
		{
			return actitud_;
		}
		set
		{
			actitud_ = value;
		}
	}
	
	public bool busca_balon
	{
		get
		{
			return busca_balon_;
		}
		set
		{
			busca_balon_ = value;
		}
	}
	
	public Vector2 correr_a_destino
	{
		get
		{
			return correr_a_destino_;
		}
		set
		{
			correr_a_destino_ = value;
			
			// para que el cambio de jugador funcione
			if(correr_a_destino.x != 9999 || correr_a_destino.y != 9999)
			{
				distancia_ultima = 9999;	
			}
		}
	}
	
	public bool recien_intentado
	{
		get
		{
			return recien_intentado_;
		}
		set
		{
			recien_intentado_ = value;
			if(recien_intentado_)
			{
				// Each true assignment starts a coroutine that clears the flag one second later by
				// writing the backing field.
				StartCoroutine("ResetRecienIntentado");
			}
		}
	}
	
	public bool accion_completada
	{
		get
		{
			return accion_completada_;
		}
		set
		{
			accion_completada_ = value;
		}
	}
	
	
	/* Funciones */
	
	void Setup()
	{
		// objetos
		controles_moviles = (ControlesMoviles)GameObject.Find("ControlesMoviles").GetComponent("ControlesMoviles");
		// These objects are looked up by GameObject name, and the two sprites by child name under
		// this player.
		juego = (Juego)GameObject.Find("Juego").GetComponent("Juego");
		balon = (Balon)GameObject.Find("Balon").GetComponent("Balon");
		
		animacion = (tk2dAnimatedSprite)transform.FindChild("JugadorAnimacion").GetComponent("tk2dAnimatedSprite");
		
		seleccionado = (tk2dSprite)transform.FindChild("JugadorSeleccionado").GetComponent("tk2dSprite");
		
		// registrar los sprites de los jugadores dependiendo del personaje
		switch(personaje)
		{
			case Equipo.AVELLANAS:
				GameObject anim_personaje = (GameObject)Resources.Load("Avellanas Animation");
				animacion.anim = (tk2dSpriteAnimation)anim_personaje.GetComponent("tk2dSpriteAnimation");
				break;
			
			case Equipo.LECHE:
				anim_personaje = (GameObject)Resources.Load("Leche Animation");
				animacion.anim = (tk2dSpriteAnimation)anim_personaje.GetComponent("tk2dSpriteAnimation");
				break;
				
			case Equipo.CACAO:
				anim_personaje = (GameObject)Resources.Load("Cacao Animation");
				animacion.anim = (tk2dSpriteAnimation)anim_personaje.GetComponent("tk2dSpriteAnimation");
				break;
				
			case Equipo.AZUCAR:
				anim_personaje = (GameObject)Resources.Load("Azucar Animation");
				animacion.anim = (tk2dSpriteAnimation)anim_personaje.GetComponent("tk2dSpriteAnimation");
				break;
		}
		
		// controlado
		if(!controlado_)
		{
			seleccionado.renderer.enabled = false;
		}
		else
		{
			seleccionado.renderer.enabled = true;	
		}

		// estado
		estado = Estado.ESPERANDO;
		// actitud
		actitud = Actitud.DEFENDIENDO;
		// posesion
		posesion_ = false;
		
		// detener
		correr_a_destino = new Vector2(9999,9999);
		
		// Setting false starts no coroutine; posesion_ is written directly above, which skips the
		// setter's control hand-off.
		recien_intentado = false;
		
		intervalo_ia = UnityEngine.Random.value; // inicia con un intervalo no mayor a 1 segundo;
		ia_tick = false;
		
		destino_gol = new Vector2(9999,9999);
		
	}
	
	// caminar
	public void CorrerA(float coordenada1, float coordenada2)
	{
		CorrerA(new Vector2(coordenada1,coordenada2));
	}
	
	public void CorrerA(GameObject destino)
	{
		CorrerA(new Vector2(destino.transform.position.x,destino.transform.position.y));
	}
	
	public void CorrerA(Vector2 destino)
	{
		Vector2 vector = Brivitra.Calcula.DistanciaV(gameObject,destino);
		Vector2 normalizado = Brivitra.Calcula.NormalizaV(vector);

		// y is scaled by 2.3076923, which equals 300/130, the default ratio of
		// movimiento_horizontal to movimiento_vertical, so the slower vertical axis gets a larger
		// share of the direction.
		Vector2 normalizado2 = Brivitra.Calcula.NormalizaV(new Vector2(normalizado.x, normalizado.y * 2.3076923f));
		
		correr_a_destino = new Vector2(destino.x,destino.y);
		movimiento_x = normalizado2.x * -1;
		movimiento_y = normalizado2.y * -1;
	}
	
	// detener
	public void Detener()
	{
		correr_a_destino = new Vector2(9999,9999);
		movimiento_x = 0;
		movimiento_y = 0;
		busca_balon = false;
	}
	
	// funciones de accion
	public void Pasa()
	{
		Pasar();
	}
	
	// pasar
	void Pasar()
	{
		Pasar(1);
	}
	
	/// <summary>
	/// a_quien 1 passes to the nearest teammate, while 0 picks the nearest or the second nearest at
	/// even odds. Any other value leaves the id at -1, so no pass happens; the facing sign
	/// localScale.x goes to Juego's search.
	/// </summary>
	void Pasar(int a_quien) // 1 normal, si no sniper
	{
		int id_a_quien_pasar = -1;
		
		// el jugador controlado siempre pasa al jugador mas cercano
		if(a_quien == 1)
		{
			id_a_quien_pasar = juego.BuscaJugadorCercano(this, equipo, transform.localScale.x);
		}
		
		// si la cpu, pasa normal, si no, a larga distancia
		if(a_quien == 0)
		{
			if(UnityEngine.Random.value > 0.5f)
			{
				id_a_quien_pasar = juego.BuscaJugadorCercano(this, equipo, transform.localScale.x);
			}
			else
			{
				id_a_quien_pasar = juego.BuscaSegundoJugadorCercano(this, equipo, transform.localScale.x);
			}
		}
		
		Brivitra.Console.Log("Pasamos a " + id_a_quien_pasar);
		
		if(id_a_quien_pasar != -1)
		{
			// coordenadas del otro jugador
			Vector2 coordenadas = juego.JugadorPos(id_a_quien_pasar);
			
			// Possession is released on both sides and jugador_posesion is cleared before
			// Balon.Pasar launches the ball. controlable lets the receiver's pickup check in
			// Update take it, and TIRANDO blocks movement until the Tirar clip ends.
			posesion = false;
			balon.posesion = false;
						
			juego.jugador_posesion = -1;
			
			balon.Pasar(coordenadas.x,coordenadas.y);
			balon.controlable = true;
			
			juego.ObjetivoPase(id_a_quien_pasar);
			
			estado = Estado.TIRANDO;
			animacion.Play(animacion.GetClipIdByName("Tirar"));
		}
	}
	
	void APuerta()
	{
		posesion = false;
		balon.posesion = false;
		// The shot ball is made not controllable, so the pickup check in Update ignores it.
		balon.controlable = false;
		
		juego.jugador_posesion = -1;
		
		balon.APuerta(equipo);
	}
	
	void Robar()
	{
		if(balon.controlable && balon.posesion && balon.robable)
		if(Brivitra.Calcula.Distancia(gameObject, balon.gameObject) < 60)
		{
			// el otro equipo recibe el balon haciendo una llamada a esta funcion
			// pierde el otro equipo
			if(UnityEngine.Random.value < 0.7f)
			{
				 juego.EliminaPosesion();  // es importante primero la eliminacion, por como funciona el equipo en posesion
				 
				 // gana el balon, este equipo
				 juego.Posesion(id);
			}
		}
	}
	
	void Cambiar()
	{
		// cambio_de_jugador is set true here and not cleared in this class; while it stays true,
		// further switch presses do nothing.
		if(!juego.cambio_de_jugador)
		{
		
			int jugador_mas_cercano = juego.BuscaJugadorCercanoABalon(equipo, true);
			juego.EliminaControl();
			
			juego.CambiaControlado(jugador_mas_cercano);
			
			juego.cambio_de_jugador = true;
		}
	}
	
	IEnumerator ResetRecienIntentado()
	{
		yield return new WaitForSeconds(1.0f);
		recien_intentado_ = false;
	}
	
	public void Reset()
	{
		// Only the player with id 0 starts controlled, and the setter also shows or hides the
		// marker and stops the player.
		controlado = id == 0 ? true : false;
		estado = Estado.ESPERANDO;
		posesion = false;
		actitud = Actitud.DEFENDIENDO;
		busca_balon = false;
		recien_intentado = false;
		
		movimiento_x = 0;
		movimiento_y = 0;
		correr_a_destino = new Vector2(9999,9999);
		distancia_ultima = 9999;
		
		int signo = equipo == Equipo.LECHE ? 1 : -1;
		// x is mirrored for teams other than LECHE, and z takes the slot's y value.
		transform.position = new Vector3(juego.Posiciones[posicion-1].x * signo, juego.Posiciones[posicion-1].y,juego.Posiciones[posicion-1].y);
	}
}
