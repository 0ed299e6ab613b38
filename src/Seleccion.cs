/*
 * Drives a four-option team selection panel. Setup, run from Start, caches the input handler and
 * the four option sprites and collapses each option to zero width. Mostrar unrolls or rolls up the
 * options in a staggered cascade, and Evento relays events to the input handler. Mostrar uses the
 * cached sprites, so Setup must have run before it is called.
 */
using UnityEngine;

public class Seleccion : MonoBehaviour {
	// Componentes y medidas
	private Entrada entrada;
	
	private tk2dSprite seleccion_avellanas;
	private tk2dSprite seleccion_leche;
	private tk2dSprite seleccion_cacao;
	private tk2dSprite seleccion_azucar;
	
	// Otras variables
	private bool animando;
	private bool mostrando;
	
	//--------------------------------------------------------------------------------------------------------
	// OVERRIDES
	//--------------------------------------------------------------------------------------------------------
	
	// Use this for initialization
	void Start () {
		Setup();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//--------------------------------------------------------------------------------------------------------
	// PUBLIC METHODS
	//--------------------------------------------------------------------------------------------------------
	
	// Setteo
	public void Setup(){
		entrada = (Entrada)GameObject.Find("Entrada").GetComponent("Entrada");
		
		seleccion_avellanas = (tk2dSprite)GameObject.Find("SeleccionAvellanas").GetComponent("tk2dSprite");
		seleccion_leche = (tk2dSprite)GameObject.Find("SeleccionLeche").GetComponent("tk2dSprite");
		seleccion_cacao = (tk2dSprite)GameObject.Find("SeleccionCacao").GetComponent("tk2dSprite");
		seleccion_azucar = (tk2dSprite)GameObject.Find("SeleccionAzucar").GetComponent("tk2dSprite");
		
		// A zero x scale keeps the options invisible but in place until Mostrar(true) widens them.
		seleccion_avellanas.transform.localScale = new Vector3( 0.0f, 1.0f, 1.0f );
		seleccion_leche.transform.localScale = new Vector3( 0.0f, 1.0f, 1.0f );
		seleccion_cacao.transform.localScale = new Vector3( 0.0f, 1.0f, 1.0f );
		seleccion_azucar.transform.localScale = new Vector3( 0.0f, 1.0f, 1.0f );
	}
	
	// Muestra y oculta
	public void Mostrar( bool mostrar ){
		animando = true;
		
		if( mostrar ){
			// When showing, each option grows to full width over 0.3 s, starting 0.15 s after the
			// one before. The last option finishes at 0.45 + 0.3 = 0.75 s.
			iTween.ScaleTo( this.seleccion_avellanas.gameObject, iTween.Hash( "x", 1.0f, "time", 0.3f, "delay", 0.0f ) );
			iTween.ScaleTo( this.seleccion_leche.gameObject, iTween.Hash( "x", 1.0f, "time", 0.3f, "delay", 0.15f ) );
			iTween.ScaleTo( this.seleccion_cacao.gameObject, iTween.Hash( "x", 1.0f, "time", 0.3f, "delay", 0.30f ) );
			iTween.ScaleTo( this.seleccion_azucar.gameObject, iTween.Hash( "x", 1.0f, "time", 0.3f, "delay", 0.45f ) );
		}
		
		else{
			// Hiding is quicker: each option takes 0.2 s and they start 0.1 s apart, so all are
			// done at 0.3 + 0.2 = 0.5 s. Only x is tweened, so y and z stay at 1.
			iTween.ScaleTo( this.seleccion_avellanas.gameObject, iTween.Hash( "x", 0.0f, "time", 0.2f, "delay", 0.0f ) );
			iTween.ScaleTo( this.seleccion_leche.gameObject, iTween.Hash( "x", 0.0f, "time", 0.2f, "delay", 0.10f ) );
			iTween.ScaleTo( this.seleccion_cacao.gameObject, iTween.Hash( "x", 0.0f, "time", 0.2f, "delay", 0.20f ) );
			iTween.ScaleTo( this.seleccion_azucar.gameObject, iTween.Hash( "x", 0.0f, "time", 0.2f, "delay", 0.30f ) );
		}
	}
	
	// Los eventos
	public void Evento( string origen, string evento ){
		// Forwards the event with the fixed name Seleccion as the first argument and origen as the
		// second. The evento argument is not passed on.
		this.entrada.Evento( "Seleccion", origen );
	}
}
