/*
 * Handles the top bar's sound and fullscreen buttons. The sound icon shows the opposite state:
 * "off" is displayed while sound is on, since clicking it would turn sound off.
 */
using UnityEngine;

public class BotoneraSuperior : MonoBehaviour {


	private tk2dSprite botonSonido;
	
	private Sonidos sonidos;
	private General general;
	
	void Start () {
		botonSonido = (tk2dSprite)GameObject.Find("SBotonSonido").GetComponent("tk2dSprite");
		if(GameObject.Find("General") != null){
			// Sonidos is looked up only when General exists; without them the buttons here do
			// nothing.
			sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
			general = (General)GameObject.Find("General").GetComponent("General");
		}
		
		if(Global.sonido_activado){
			botonSonido.spriteId = botonSonido.GetSpriteIdByName("boton_sonido_off");
		} else {
			botonSonido.spriteId = botonSonido.GetSpriteIdByName("boton_sonido_on");
		}


	}
	
	void Update () {
		
	}
	
	public void Click(string cual)
	{
		// Sound clicks are ignored while a fade is still running, so the flag and the icon cannot
		// get ahead of the audio.
		if(cual == "SBotonSonido" && sonidos != null && !sonidos.fadeando)
		{
			if(Global.sonido_activado){
				Global.sonido_activado = false;
				botonSonido.spriteId = botonSonido.GetSpriteIdByName("boton_sonido_on");
				sonidos.Fade(false);
			} else {
				Global.sonido_activado = true;
				botonSonido.spriteId = botonSonido.GetSpriteIdByName("boton_sonido_off");
				sonidos.Fade(true);
			}
			
		}
		// Fullscreen only works when a General object was found at Start.
		if(cual == "SBotonFull" && general != null){
			Brivitra.Console.Log("Full <>");
			general.FullScreenToogle();	
		}
	}
	

}
