/*
 * Owns the game's audio. Start caches ten child AudioSources by name, starts the title theme and
 * the game loop together with the loop muted, and fades the global listener volume up from zero.
 * Other scripts, such as the versus screen, then call the play methods, the global Fade, and
 * PonPartido. PonPartido crossfades from the theme to the match sounds by changing per-source
 * volumes. All of these fades run through iTween ValueTo callbacks on this object.
 */
using UnityEngine;
using System.Collections;

public class Sonidos : MonoBehaviour {
	// Los componentes
	private AudioSource theme;
	private AudioSource roll_over;
	private AudioSource instrucciones;
	private AudioSource versus;
	private AudioSource sonido_juego;
	private AudioSource bocina;
	private AudioSource canasta;
	private AudioSource botando;
	private AudioSource ambiente_gol;
	private AudioSource inicial;
	
	// Otras variables
	private bool fadea;
	
	//--------------------------------------------------------------------------------------------------------
	// OVERRIDES
	//--------------------------------------------------------------------------------------------------------
	
	// Start
	void Start () {
		this.fadea = false;
		
		// Each named child must exist and carry an AudioSource, because Start dereferences every
		// lookup.
		this.theme = (AudioSource)this.transform.FindChild( "Theme" ).gameObject.GetComponent( "AudioSource" );
		this.roll_over = (AudioSource)this.transform.FindChild( "RollOver" ).gameObject.GetComponent( "AudioSource" );
		this.instrucciones = (AudioSource)this.transform.FindChild( "Instrucciones" ).gameObject.GetComponent( "AudioSource" );
		this.versus = (AudioSource)this.transform.FindChild( "Versus" ).gameObject.GetComponent( "AudioSource" );
		this.sonido_juego = (AudioSource)this.transform.FindChild( "SonidoJuego" ).gameObject.GetComponent( "AudioSource" );
		this.bocina = (AudioSource)this.transform.FindChild( "Bocina" ).gameObject.GetComponent( "AudioSource" );
		this.canasta = (AudioSource)this.transform.FindChild( "Canasta" ).gameObject.GetComponent( "AudioSource" );
		this.botando = (AudioSource)this.transform.FindChild( "Botando" ).gameObject.GetComponent( "AudioSource" );
		this.ambiente_gol = (AudioSource)this.transform.FindChild( "AmbienteCanasta" ).gameObject.GetComponent( "AudioSource" );
		this.inicial = (AudioSource)this.transform.FindChild( "Inicial" ).gameObject.GetComponent( "AudioSource" );
		
		// AudioListener.volume is the global master volume. Zeroing it before anything plays keeps
		// the start silent until the fade below raises it.
		AudioListener.volume = 0.0f;
		
		theme.volume = 1.0f;
		// The game loop starts playing at zero volume, so PonPartido only has to raise it and
		// never has to start it.
		sonido_juego.volume = 0.0f;
		
		Theme();
		SonidoJuego();
		
		Fade( true );
	}
	
	// Update
	void Update () {
	}
	
	//--------------------------------------------------------------------------------------------------------
	// PROPIEDADES
	//--------------------------------------------------------------------------------------------------------
	
	// Estado
	public bool fadeando{
		get{ return this.fadea; }
	}
	
	//--------------------------------------------------------------------------------------------------------
	// SETEO E INSTRUCCIONES
	//--------------------------------------------------------------------------------------------------------
	
	// El theme
	public void Theme(){
		this.theme.Play();
	}
	
	// Roll over
	public void RollOver(){
		// Repeated hovers do not restart the clip while it is still sounding.
		if (!this.roll_over.isPlaying){
			this.roll_over.Play();
		}
	}
	
	// Instrucciones
	public void Instrucciones(){
		this.instrucciones.Play();
	}
	
	// Versus
	public void Versus(){
		this.versus.Play();
	}
	
	// Sonido Juego
	public void SonidoJuego(){
		this.sonido_juego.Play();
	}
	
	// Bocina
	public void Bocina(){
		this.bocina.Play();
	}
	
	// Canasta
	public void Canasta(){
		this.canasta.Play();
	}
	
	// Sonido Gol
	public void AmbienteGol(){
		this.ambiente_gol.Play();
	}
	
	// Inicial
	public void Inicial(){
		this.inicial.Play();
	}
	
	// Fade
	public void Fade( bool fade ){
		// fadea blocks a second fade while one is running. A blocked call is dropped, not queued.
		if ( !this.fadea ){
			this.fadea = true;
			if( fade ){
				// No time is given here, so iTween's default duration applies.
				iTween.ValueTo( this.gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "onUpdate", "SetVol" ) );
			}else{
				iTween.ValueTo( this.gameObject, iTween.Hash( "from", 1.0f, "to", 0.0f, "onUpdate", "SetVol" ) );
			}
		}
		
		// This runs even when the fade was refused. Each call clears the flag one second later, so
		// it drops one second after the earliest pending call.
		StartCoroutine( "QuitaFadea" );
	}
	
	// Setea volumen
	private void SetVol( float vol ){
		AudioListener.volume = vol;
	}
	
	// Cabia theme y sonido
	public void PonPartido( bool partido ){
		if ( partido ){
			iTween.ValueTo( this.gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "onUpdate", "PoniendoPartido" ) );
		}else{
			iTween.ValueTo( this.gameObject, iTween.Hash( "from", 1.0f, "to", 0.0f, "onUpdate", "PoniendoPartido" ) );
		}
	}
	
	// Poniendo partido
	private void PoniendoPartido( float vol ){
		// Crossfade example: a vol of 0.25 gives the theme 0.75 and the game loop and bounce sound
		// 0.25 each. These per-source levels are still scaled by the global AudioListener volume.
		this.theme.volume = 1.0f - vol;
		this.sonido_juego.volume = vol;
		this.botando.volume = vol;
	}
	
	// Quita fadea
	IEnumerator QuitaFadea (){
		yield return new WaitForSeconds( 1.0f );
		this.fadea = false;
	}
	
	// Bote
	public void SonidoBotando( bool bota ){
		// Passing true plays the bounce clip, and passing false pauses it.
		if( bota ) this.botando.Play();
		
		if( !bota ) this.botando.Pause();
	}
}
