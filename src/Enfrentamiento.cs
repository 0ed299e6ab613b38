/*
 * Runs the versus screen shown before a match. On start it fetches the scene's sprites, puts the
 * user's team on the right and the computer's team on the left, and launches every animation at
 * once as delayed iTween tweens. Tween callbacks chain the rest: the left character's arrival
 * triggers AnimPaso1, and the fade-out of the VS text triggers Go, which switches to the game
 * screen. A coroutine started in the same setup calls the fader again at three seconds. Meanwhile
 * Update flickers the two background bars for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class Enfrentamiento : MonoBehaviour {
	// Componentes y medidas
	private tk2dSprite fondo_azul;
	private tk2dSprite fondo_rojo;
	private tk2dSprite vs;
	private tk2dSprite derecha;
	private tk2dSprite izquierda;
	
	private tk2dSprite texto_derecha;
	private tk2dSprite texto_izquierda;
	
	// Otras variables
	private int estado_animacion;
	/// <summary>
	/// Seconds counted since the last bar swap. Together with estado_animacion it drives the
	/// flicker in Update. estado_animacion starts at 0, so the first swap takes the else branch and
	/// shows frame 1.
	/// </summary>
	private float tick_animacion;
	
	/// <summary>
	/// Only Fade is required. Sonidos may be missing, so it is looked up with a null check.
	/// </summary>
	private Fade fade;
	private Sonidos sonidos;
	
	//--------------------------------------------------------------------------------------------------------
	// OVERRIDES
	//--------------------------------------------------------------------------------------------------------
	
	// Use this for initialization
	void Start () {
		Setup();
	}
	
	// Update is called once per frame
	void Update () {
		// Update el fondo
		if( tick_animacion > 0.05 ){
			// The bars swap once the tick passes 0.05 s. With frames of 0.02 s the tick reads
			// 0.02, 0.04 and then 0.06, so the fourth frame swaps and the count restarts at 0.02.
			if( estado_animacion == 1 ){
				estado_animacion = 2;
				fondo_azul.spriteId = fondo_azul.GetSpriteIdByName( "vs_barra_azul2" );
				fondo_rojo.spriteId = fondo_rojo.GetSpriteIdByName( "vs_barra_rojo2" );
			}else{
				estado_animacion = 1;
				fondo_azul.spriteId = fondo_azul.GetSpriteIdByName( "vs_barra_azul" );
				fondo_rojo.spriteId = fondo_rojo.GetSpriteIdByName( "vs_barra_rojo" );
			}
			
			// Restarting at this frame's delta, rather than at zero, keeps the swapping frame's
			// time in the next count.
			tick_animacion = Time.deltaTime;
		}else{
			tick_animacion += Time.deltaTime;
		}
	}
	
	//--------------------------------------------------------------------------------------------------------
	// METODOS
	//--------------------------------------------------------------------------------------------------------
	
	// Setteo
	private void Setup(){
		// Sound is optional here. Without a Sonidos object the screen still runs, just without the
		// versus sound.
		if( GameObject.Find("Sonidos") != null ){
			this.sonidos = (Sonidos)GameObject.Find( "Sonidos" ).GetComponent( "Sonidos" );
			this.sonidos.Versus();
		}
		
		// Fade
		this.fade = (Fade)GameObject.Find( "Fade" ).GetComponent( "Fade" );
		this.fade.Fadea( false );
		
		// Le pone los personjes
		this.fondo_azul = (tk2dSprite)GameObject.Find("FondoAzul").GetComponent("tk2dSprite");
		this.fondo_rojo = (tk2dSprite)GameObject.Find("FondoRojo").GetComponent("tk2dSprite");
		this.vs = (tk2dSprite)GameObject.Find("VS").GetComponent("tk2dSprite");
		this.derecha = (tk2dSprite)GameObject.Find("PersoDerecha").GetComponent("tk2dSprite");
		this.izquierda = (tk2dSprite)GameObject.Find("PersoIzquierda").GetComponent("tk2dSprite");
		this.texto_derecha = (tk2dSprite)GameObject.Find("TextoDerecha").GetComponent("tk2dSprite");
		this.texto_izquierda = (tk2dSprite)GameObject.Find("TextoIzquierda").GetComponent("tk2dSprite");
		
		// Los textos
		this.vs.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f);
		this.texto_derecha.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f);
		this.texto_izquierda.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f);
		
		// Derecha
		switch( Global.user_equipo ){
			// The user's team goes on the right with the blue character art. A team that matches
			// no case leaves the sprite as the scene set it.
			case Jugador.Equipo.AVELLANAS:
				this.derecha.spriteId = this.derecha.GetSpriteIdByName("avellana_azul");
				texto_derecha.spriteId = texto_derecha.GetSpriteIdByName("vs_texto_avellanas");
				break;
			
			case Jugador.Equipo.AZUCAR:
				this.derecha.spriteId = this.derecha.GetSpriteIdByName("sugar_azul");
				texto_derecha.spriteId = texto_derecha.GetSpriteIdByName("vs_texto_azucar");
				break;
			
			case Jugador.Equipo.CACAO:
				this.derecha.spriteId = this.derecha.GetSpriteIdByName("cacao_azul");
				texto_derecha.spriteId = texto_derecha.GetSpriteIdByName("vs_texto_cacao");
				break;
			
			case Jugador.Equipo.LECHE:
				this.derecha.spriteId = this.derecha.GetSpriteIdByName("milk_azul");
				texto_derecha.spriteId = texto_derecha.GetSpriteIdByName("vs_texto_leche");
				break;
			
			default:
				break;
		}
		
		// Izquierda
		switch( Global.computer_equipo ){
			// The computer's team mirrors this on the left with the red art. Both sides share the
			// same team text sprites.
			case Jugador.Equipo.AVELLANAS:
				this.izquierda.spriteId = this.izquierda.GetSpriteIdByName("avellana_rojo");
				texto_izquierda.spriteId = texto_izquierda.GetSpriteIdByName("vs_texto_avellanas");
				break;
			
			case Jugador.Equipo.AZUCAR:
				this.izquierda.spriteId = this.izquierda.GetSpriteIdByName("sugar_rojo");
				texto_izquierda.spriteId = texto_izquierda.GetSpriteIdByName("vs_texto_azucar");
				break;
			
			case Jugador.Equipo.CACAO:
				this.izquierda.spriteId = this.izquierda.GetSpriteIdByName("cacao_rojo");
				texto_izquierda.spriteId = texto_izquierda.GetSpriteIdByName("vs_texto_cacao");
				break;
			
			case Jugador.Equipo.LECHE:
				this.izquierda.spriteId = this.izquierda.GetSpriteIdByName("milk_rojo");
				texto_izquierda.spriteId = texto_izquierda.GetSpriteIdByName("vs_texto_leche");
				break;
			
			default:
				break;
		}
		
		// Los personajes entran
		this.derecha.transform.position += new Vector3(960, 0, 0);
		this.izquierda.transform.position += new Vector3(-960, 0, 0);
		
		// Los tween de animacion
		iTween.ScaleTo( this.vs.gameObject, iTween.Hash(
			"scale", new Vector3( 0.3f, 0.3f, 0.3f ),
			"time", 1.0f,
			"delay", 0.5f
		));
		
		// All tweens start now and are ordered only by their delays. The characters enter from 0.1
		// to 0.6 s and the VS alpha rises from 0 to 1 between 0.5 and 1.0 s. The characters then
		// drift until 2.6 s and exit from 3.0 to 3.3 s. The VS shrinks and fades from 3.1 to 3.6
		// s, and then Go runs.
		iTween.ValueTo( gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 0.5f,
			"onupdate", "UpdateVsSprite",
			"delay", 0.5f
		));
		
		iTween.MoveBy( this.derecha.gameObject, iTween.Hash(
			"x", -960.0f,
			"time", 0.5f,
			"delay", 0.1f,
			"easetype", iTween.EaseType.linear
		));
		
		// Only the left character's tween carries oncomplete, so AnimPaso1 runs once, at about 0.6
		// s, and moves both characters.
		iTween.MoveBy( this.izquierda.gameObject, iTween.Hash(
			"x", +960.0f,
			"time", 0.5f,
			"delay", 0.1f,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "AnimPaso1",
			"oncompletetarget", gameObject
		));
		
		iTween.ScaleTo( this.vs.gameObject, iTween.Hash(
			"scale", new Vector3( 0.01f, 0.01f, 0.01f ),
			"time", 0.5f,
			"delay", 3.1f
		));
		
		// Go fires when this fade-out ends, at about 3.6 s, which is after the exit tweens have
		// finished at 3.3 s.
		iTween.ValueTo( gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"time", 0.5f,
			"onupdate", "UpdateVsSprite",
			"delay", 3.1f,
			"oncomplete", "Go"
		));
		
		// Each character moves 2290 units in 0.3 s, about 7633 units per second. The right one
		// travels toward negative x and the left one toward positive x.
		iTween.MoveBy( this.derecha.gameObject, iTween.Hash(
			"x", -2290.0f,
			"time", 0.3f,
			"delay", 3.0f,
			"easetype", iTween.EaseType.linear
		));
		
		iTween.MoveBy( this.izquierda.gameObject, iTween.Hash(
			"x", +2290.0f,
			"time", 0.3f,
			"delay", 3.0f,
			"easetype", iTween.EaseType.linear
		));
		
		// The coroutine waits three seconds, which lines up with the start of the exit tweens.
		StartCoroutine( "Fadea" );
	}
	
	// Actualiza el alpha de los tres objetos
	private void UpdateVsSprite( float valor ){
		// iTween calls this every frame with the tweened value, and all three sprites use it as
		// alpha. For example, halfway through either fade they all sit at 0.5.
		this.vs.color = new Color( 1.0f, 1.0f, 1.0f, valor);
		this.texto_derecha.color = new Color( 1.0f, 1.0f, 1.0f, valor);
		this.texto_izquierda.color = new Color( 1.0f, 1.0f, 1.0f, valor);
	}
	
	// Animacion
	private void AnimPaso1(){
		// Both characters move 80 units toward each other over 2 s, a drift of 40 units per
		// second. The drift ends at about 2.6 s, before the exit tweens begin at 3.0 s.
		iTween.MoveBy( this.derecha.gameObject, iTween.Hash(
			"x", -80.0f,
			"time", 2.0f,
			"easetype", iTween.EaseType.linear
		));
		iTween.MoveBy( this.izquierda.gameObject, iTween.Hash(
			"x", +80.0f,
			"time", 2.0f,
			"easetype", iTween.EaseType.linear
		));
	}
	
	// Pasa a juego
	private void Go(){
		// Without a General object, the scene stays on this screen after the animation ends.
		if( GameObject.Find("General") != null ){
			General gen = (General)GameObject.Find( "General" ).GetComponent( "General" );
			gen.Pantalla( "Juego" );
		}
	}
	
	// Para fadear
	IEnumerator Fadea (){
		yield return new WaitForSeconds( 3.0f );
		fade.Fadea( true, 0.5f );
	}
}
