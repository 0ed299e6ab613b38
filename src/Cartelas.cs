using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Animated banner; only one shows at a time and calls made while one is shown are dropped.
/// </summary>
public class Cartelas : MonoBehaviour {
    
	// mensajes que se usan, para no escribirlos en onda tonta, dios :P
	public static class Mensaje {
		public const int FIN_PRIMERA_PARTE 	= 1;
		public const int FIN_PARTIDO 		= 2;
		public const int GOL 				= 9;
	}
	
	
	private tk2dSprite sprite;
	
	private bool mostrando_cartel;
	
	private float tiempo_espera;
	
	void Start () {
		Setup();
	}
	
	void Update () {
	}
	
	void Setup() {
		sprite = (tk2dSprite)GetComponent("tk2dSprite");
		mostrando_cartel = false;
		ColorCartela(0);
		
		// tiempo de espera, al menos por defecto, tiempo que se mantiene activa
		tiempo_espera = 3;

	}
	
	
	// MUENTRA LA CARTELA SEGÚN LA ORDEN
	public void MuestraCartela(int mensaje) {
		
		if(!mostrando_cartel) {
			mostrando_cartel = true;
			
			
			switch (mensaje){
				// FIN 1A PARTE
				case Mensaje.FIN_PRIMERA_PARTE:
					sprite.spriteId = sprite.GetSpriteIdByName("fin_primera_parte");
					tiempo_espera = 3;
					break;
				// FIN PARTIDO
				case Mensaje.FIN_PARTIDO:
					sprite.spriteId = sprite.GetSpriteIdByName("final_del_partido");
					tiempo_espera = 3;
					break;
				// GOL!
				case Mensaje.GOL:
					sprite.spriteId = sprite.GetSpriteIdByName("gol");
					tiempo_espera = 1.5f;
					break;
			}
			
			ColorCartela(0);
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time",0.7f, "onupdate", "ColorCartela"));
			// The fade-out starts at half the display time, so a goal banner fades out at 0.75 s
			// and the longer ones at 1.5 s.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time",0.7f, "onupdate", "ColorCartela", "delay", tiempo_espera/2));
			
			// The lock is released after the full tiempo_espera, not when the fade ends.
			StartCoroutine("FinCartela");
        }
	}
	
	
	void ColorCartela(float valor)
	{
		sprite.color = new Color(1,1,1,valor);
	}
	
	IEnumerator FinCartela()
	{
		//espera x tiempo para enganchar este mensaje con el final de la cartela
		yield return new WaitForSeconds(tiempo_espera);

		mostrando_cartel = false;
	}
}
