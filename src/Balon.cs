/*
 * Moves the ball on each unpaused frame using a per-axis force that decays over time, and lifts
 * its child sprite by a height. It reads a colour from Brivitra.Calcula.Posicion at the ball's
 * position to sort it into zones: green bounces it, white re-arms scoring, and red scores. Pasar
 * launches a pass at multiplier 1, and APuerta launches a shot whose multiplier depends on
 * distance and which arcs upward. The posesion, controlable and robable setters decide when
 * players may take the ball, and coroutines turn the last two back on after short delays. Scores
 * and game state are written into the Juego found in Setup.
 */
using UnityEngine;
using System.Collections;

public class Balon : MonoBehaviour {

	/// <summary>
	/// Zone codes kept in posicion; Setup and Reset only ever assign EN_JUEGO.
	/// </summary>
	public struct Posicion {
		
		public static int EN_JUEGO = 1;
		public static int FUERA = 2;
		public static int LIMITE = 3;
	}
	
	
	public float paso_bote;
	public float fuerza_bote;
	public float altura;
	public float altura_anadida;
	
	//atributos
	public int estado_;
	
	private Sonidos sonidos;
	private Juego juego;
	
	private Vector2 seguimiento_;
	private tk2dSprite balon;
	public int pos_x_relativa;
	public int pos_y_relativa;
	public Texture2D pos_mapa;
	public Color pos_mapa_color;
		
	//variables
	private int puntos_balon;
	private int puntos_tiro;
	private int posicion;
	
	public float altura_base;
	public float fuerza_x_original;
	public float fuerza_y_original;
	public float fuerza_x;
	public float fuerza_y;
	
	/// <summary>
	/// Scales both travel and decay; it is 1 for passes and at rest, and any other value turns on
	/// the shot height arc in Update.
	/// </summary>
	private float multiplicador_velocidad;
	
	public bool controlable_;
	public bool posesion_;
	public bool robable_;
	
	private Vector3 last_pos;
	
	/// <summary>
	/// Set when the ball touches a white or green zone and cleared when it is held inside red, so a
	/// ball carried into red cannot score until it touches white or green again.
	/// </summary>
	private bool gol_posible;
	
	void Start () {
		Setup();
	}
	void Update () {
		
		//no pasa nada si está en pausa
		if(!juego.en_pausa){
		
			// Position at the start of the frame, which the bounce probes below use to retry each
			// axis from where the ball was.
			last_pos = transform.position;

			//movimiento de la pelota
			if(fuerza_x != 0 || fuerza_y != 0){
				
				// The force falls linearly to zero in 3/multiplier seconds, so a launch with force
				// f covers about 3000·f units on x whatever the multiplier (2000·f·m·(3/m)/2); a
				// pass with force 1 goes about 3000 units.
				transform.position = transform.position + new Vector3(fuerza_x * 2000.0f * Time.deltaTime * multiplicador_velocidad, fuerza_y * 1750.0f * Time.deltaTime * multiplicador_velocidad, 0);
				
				fuerza_x -= (fuerza_x_original / 3.0f) * Time.deltaTime * multiplicador_velocidad;
				// A sign change against the launch value means the force overshot zero this frame,
				// so it is clamped; when both values are zero the division gives NaN, the test
				// fails and the force stays zero.
				if((fuerza_x/fuerza_x_original) < 0) fuerza_x = 0;
				
				fuerza_y -= (fuerza_y_original / 3.0f) * Time.deltaTime * multiplicador_velocidad;
				if((fuerza_y/fuerza_y_original) < 0) fuerza_y = 0;
				
				//altura del tiro: parabola segun la fuerza gastada, pico de 200 a medio vuelo
				if(multiplicador_velocidad != 1){
					// Fraction of the launch force already spent; 800·g·(1-g) peaks at 200 when g
					// is 0.5, and g = 0.25 gives 150.
					float gastada = Mathf.Clamp01(1 - (Mathf.Abs(fuerza_x) + Mathf.Abs(fuerza_y)) / (Mathf.Abs(fuerza_x_original) + Mathf.Abs(fuerza_y_original)));
					altura_anadida = 4 * 200.0f * gastada * (1 - gastada);
				}

			} else {
				fuerza_x_original = 0;
				fuerza_y_original = 0;
				altura_anadida = 0;
			}
			
			//el sprite a su altura
			balon.transform.localPosition = new Vector3(0, altura_base+altura+altura_anadida, -2);
		}
	
		
		//colores del balon
		Color col_aux = Brivitra.Calcula.Posicion(new Vector2(transform.position.x, transform.position.y));
		
		// These zone checks run even while the game is paused.
		if(col_aux.r == 1.0f && col_aux.g == 1.0f && col_aux.b == 1.0f && !gol_posible) {
			gol_posible = true;
		}
		
		//rebotes
		if(col_aux.r == 0.0f && col_aux.g == 1.0f && col_aux.b == 0.0f){
			if(!gol_posible){
				gol_posible = true;
			}
			if(!posesion){
				
				// Each axis is tried alone from last_pos, and only an axis whose step lands in
				// green has its force and launch value negated, so a wall reflects one component
				// and a corner reflects both.
				transform.position = last_pos;
				transform.position = transform.position + new Vector3(fuerza_x*2000.0f*Time.deltaTime*multiplicador_velocidad, 0, 0);
				
				col_aux = Brivitra.Calcula.Posicion(new Vector2(transform.position.x, transform.position.y));
				if(col_aux.r == 0.0f && col_aux.g == 1.0f && col_aux.b == 0.0f){
					fuerza_x = fuerza_x * -1;
					fuerza_x_original = fuerza_x_original * -1;
				}
				
				transform.position = last_pos;
				transform.position = transform.position + new Vector3(0, fuerza_y * 1750.0f * Time.deltaTime*multiplicador_velocidad, 0);
				
				col_aux = Brivitra.Calcula.Posicion(new Vector2(transform.position.x, transform.position.y));
				if(col_aux.r == 0.0f && col_aux.g == 1.0f && col_aux.b == 0.0f){
					fuerza_y = fuerza_y * -1;
					fuerza_y_original = fuerza_y_original * -1;
				}
				
				
				// The ball stays at last_pos this frame and loses a third of its launch force per
				// bounce, not scaled by deltaTime; after a negation the subtraction still shrinks
				// the magnitude.
				transform.position = last_pos;
				fuerza_x -= (fuerza_x_original / 3.0f) * multiplicador_velocidad;
				fuerza_y -= (fuerza_y_original / 3.0f) * multiplicador_velocidad;	
				
			}
			
		}
		
		//gol
		if(col_aux.r == 1.0f && col_aux.g == 0.0f && col_aux.b == 0.0f){
			
			if(posesion){
				gol_posible = false;
			}
			
			// Goals count only in game state 1.
			if(juego.estado == 1){
				if(gol_posible){

					if(transform.position.x > 0) {
						juego.estado = 11; // gol equipo 1
						juego.puntuacion[0] += 1;
					}
					else {
						juego.estado = 12; // gol equipo 2
						juego.puntuacion[1] += 1;
					}
					
					
					// Possession is cleared on the ball and on the player index from Juego (-1
					// when nobody holds it) before Juego.Gol runs.
					int aux = juego.JugadorPosesion();
					posesion = false;
					controlable = false;
					if(aux != -1){
						juego.jugadores[aux].recien_intentado = true;
						juego.jugadores[aux].posesion = false;
					}
					
					juego.Gol();
				}
			}
			
		}
		
	}
	
	// gets / sets
	
	public Vector2 seguimiento {
		get {
			// The camera target sits 40 units above the ball. While the sprite is below 90 local
			// units (base 30 plus a pass height of 50 gives 80), nothing more is added. Higher
			// shots add half the sprite's vertical offset, so a sprite 150 above adds 75.
			if(balon.transform.localPosition.y < 90) {
				return new Vector2(transform.position.x, transform.position.y+40);
			}
			
			float y_aux = (balon.transform.position.y - transform.position.y) / 2;
			
			return new Vector2(transform.position.x, transform.position.y+40+y_aux);
		}
	}
	
	public int estado {
		get {
			return estado_;
		}
		
		set {
			estado_ = value;
		}
	}
	
	public bool posesion {
		get {
			return posesion_;
		}
		set {
			posesion_ = value;
			
			// Taking possession stops all motion, blocks control through the 0.1 s coroutine, and
			// snaps the sprite down if it was mid-arc.
			if(posesion_ == true) {
				controlable = false;
				paso_bote = 0;
				fuerza_x = 0;
				fuerza_y = 0;
				fuerza_x_original = 0;
				fuerza_y_original = 0;
				if(altura_anadida != 0){
					altura_anadida = 0;
					balon.transform.localPosition = new Vector3(0, altura_base+altura+altura_anadida, -2);
				}
			}
		}
	}
	
	public bool controlable {
		get {
			// A shot more than 100 units high cannot be controlled even after the flag returns.
			return controlable_ && altura_anadida<100;
		}
		set {
			controlable_ = value;
			
			if(!controlable_){
				// Each false assignment starts a new timer that sets the flag true again after 0.1
				// s.
				StartCoroutine("Controlable");
			}
		}
	}
	
	public bool robable {
		get {
			return robable_;
		}
		set {
			robable_ = value;
			
			// Turned back on after 0.5 s, so a Reset ball cannot be stolen for half a second.
			if(!robable_){
				StartCoroutine("ResetRecienRobada");
			}
		}
	}
	
	//METODOS
	public void ResetBote(){
		paso_bote = 0;

	}
	
	//funciones
	private void Setup() {
		balon = (tk2dSprite)transform.FindChild("BalonSprite").GetComponent("tk2dSprite");
		juego = (Juego)GameObject.Find("Juego").GetComponent("Juego");
		if(GameObject.Find("Sonidos") != null) sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
		
		pos_mapa = (Texture2D)Resources.Load("campo_baloncesto_zonas");
		
		paso_bote = 0;
		fuerza_x = 0;
		fuerza_y = 0;
		fuerza_x_original = 0;
		fuerza_y_original = 0;
		posicion = Posicion.EN_JUEGO;
		altura = 0;
		altura_base = 30;
		fuerza_bote = 1.0f;
		
		controlable = true;
		posesion = false;
		robable = true;
		
		multiplicador_velocidad = 1;
		
		gol_posible = true;

	}
	
	IEnumerator Controlable() {
		
		yield return new WaitForSeconds(0.1f);
		
		controlable = true;
	}
	
	IEnumerator ResetRecienRobada() {
		
		yield return new WaitForSeconds(0.5f);
		
		robable = true;
	}
		
	public void Pasar(float punto_x, float punto_y) {
		
		// The negated offset is rescaled so its larger component has magnitude 1: (300, -100)
		// gives force (1, -0.333). A zero offset leaves the forces unchanged.
		Vector2 distanciav = Brivitra.Calcula.DistanciaV(this.gameObject, new Vector2(punto_x,punto_y))*-1;
		
		if(distanciav.x != 0 || distanciav.y != 0){
			if(Mathf.Abs(distanciav.x) > Mathf.Abs(distanciav.y)){
				
				fuerza_x = Mathf.Abs(distanciav.x)/distanciav.x;
				fuerza_y = distanciav.y / Mathf.Abs(distanciav.x);
				
			} else {
				fuerza_x = distanciav.x / Mathf.Abs(distanciav.y);
				fuerza_y = Mathf.Abs(distanciav.y)/distanciav.y;
			}
		}
		
		fuerza_x_original = fuerza_x;
		// Scaling y by 1/0.875 turns the 1750 step in Update into 2000, so both axes move at the
		// same speed per unit of force.
		fuerza_y_original = fuerza_y = fuerza_y*(1/0.875f);
		multiplicador_velocidad = 1;
		controlable = false;
		posesion = false;
		juego.jugador_posesion = -1;
		
		// This 50-unit lift stays until Reset.
		altura = 50.0f;
	}
	
	public void APuerta(int equipo) {
		
		Brivitra.Console.Log("A puerta!!!!!");
		
		// Team LECHE aims at the basket at x = +2365, and every other team at -2365.
		int equipo_aux = (equipo==Jugador.Equipo.LECHE)?1:-1;
		
		Vector2 posicion_canasta = new Vector2(2365*equipo_aux, 0);
		
		Vector2 distanciav = Brivitra.Calcula.DistanciaV(this.gameObject, posicion_canasta)*-1;
		Vector2 distanciav_norm = Brivitra.Calcula.NormalizaV(distanciav);
		
		float mayor_valor;
		
		if(Mathf.Abs(distanciav.x) > Mathf.Abs(distanciav.y)){
			mayor_valor = Mathf.Abs(distanciav.x);
		} else {
			mayor_valor = Mathf.Abs(distanciav.y);
		}
		
		// The direction is scaled by the larger offset component over 3000; a larger component of
		// 1500 scales it by 0.5.
		distanciav_norm *= (mayor_valor/3000);
		
		fuerza_x_original = fuerza_x = distanciav_norm.x;
		fuerza_y_original = fuerza_y = distanciav_norm.y*(1/0.875f);
		
		// Closer shots fly faster: at 1000 units the multiplier is 5 and the flight lasts 3/5 s,
		// and any value other than 1 turns on the height arc.
		multiplicador_velocidad = 6-Brivitra.Calcula.Distancia(this.gameObject, posicion_canasta)/1000;
		
		controlable = false;
		posesion = false;
		
	}
	
	public void Reset() {
		
		transform.position = new Vector3(0, 0, 0);
		altura_base = 30;
		seguimiento_ = new Vector2(0, 0);
		
		posesion = false;
		controlable = true;
		altura = 0;
		altura_anadida = 0;
		multiplicador_velocidad = 1;
		
		fuerza_x = 0;
		fuerza_y = 0;
		fuerza_x_original = 0;
		fuerza_y_original = 0;
		
		posicion = Posicion.EN_JUEGO;
		
		fuerza_bote = 0;
		paso_bote = 1;
		
		robable = false;
	}

}
