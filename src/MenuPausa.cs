/*
 * Drives the pause menu. Pausa slides the panel on or off screen with iTween. Instrucciones
 * rotates the instructions pivot in or out, and Desactiva sets a target brightness that Update
 * eases the background and buttons toward. Button clicks are forwarded to Juego.Evento.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuPausa : MonoBehaviour 
{
	Juego juego;
	GameObject menu_pausa;
	GameObject instrucciones_pivote;
	
	bool en_instrucciones_;
	bool instrucciones_animando;
	
	tk2dSprite fondo_pausa;
	tk2dSprite boton_instrucciones;
	tk2dSprite boton_reiniciar;
	tk2dSprite boton_salir;
	tk2dSprite boton_seguir_jugando;
	tk2dSprite boton_sonido;
	
	float objetivo_fade;
	
	// propiedades
	public bool en_instrucciones
	{
		get
		{
			return en_instrucciones_;
		}
		set
		{
			en_instrucciones_ = value;
		}
	}
	
	// inicializacion
	void Start () 
	{
		Setup();
	}
	
	// actualizacion
	void Update() 
	{
		// The red channel stands for the shared gray of all sprites and moves 1.5 per second
		// toward the target, so going from 1.0 to 0.3 takes about 0.47 seconds; only the targets
		// 1.0 and 0.3 are clamped, which ends the fade once the value equals the target.
		if(objetivo_fade != fondo_pausa.color.r)
		{
			float signo = objetivo_fade < fondo_pausa.color.r ? -1.5f : 1.5f;
			PonColor(fondo_pausa.color.r + (Time.deltaTime * signo));
			if(objetivo_fade == 1.0f)
			{
				if(fondo_pausa.color.r > 1.0f)
				{
					PonColor(1.0f);	
				}
			}
			
			if(objetivo_fade == 0.3f)
			{
				if(fondo_pausa.color.r < 0.3f)
				{
					PonColor(0.3f);	
				}	
			}
		}
	}
	
	// llamados externos
	
	public void Pausa(bool pausa)
	{
		if(pausa)
		{
			iTween.MoveTo(menu_pausa, iTween.Hash("y", 90.0f, "time", 0.5f));
		}
		else
		{
			iTween.MoveTo(menu_pausa, iTween.Hash("y", 1200.0f, "time", 0.5f));
		}
	}
	
	public void Click(string game_object)
	{
		juego.Evento(game_object);
	}
	
	
	public void Instrucciones(bool mostrar)
	{
		// While a one-second rotation runs, further calls are ignored; the flag clears after 1.05
		// seconds, just after the tween ends.
		if(!instrucciones_animando)
		{
		instrucciones_animando = true;
		if(mostrar)
		{
			// en_instrucciones turns true at once when showing, but turns false only 1.05 seconds
			// after hiding starts.
			en_instrucciones = true;
			// mostrar instrucciones
			iTween.RotateTo(instrucciones_pivote, iTween.Hash("z", 0.0f, "time", 1.0f, "EaseType", iTween.EaseType.easeOutBounce));
			
			Desactiva(true);
		}
		else
		{
			StartCoroutine("QuitaEnInstrucciones");
			// quitar instrucciones
			iTween.RotateTo(instrucciones_pivote, iTween.Hash("z", 90.0f, "time", 1.0f, "EaseType", iTween.EaseType.easeOutBounce));
			
			Desactiva(false);
		}
		StartCoroutine("QuitaAnimandoInstrucciones");
		}
	}
	
	IEnumerator QuitaEnInstrucciones()
	{
		yield return new WaitForSeconds(1.05f);
		en_instrucciones = false;
	}
	
	IEnumerator QuitaAnimandoInstrucciones()
	{
		yield return new WaitForSeconds(1.05f);
		instrucciones_animando = false;
	}
	
	void Setup()
	{
		en_instrucciones = false;
		instrucciones_animando = false;
		objetivo_fade = 1.0f;
		
		juego = (Juego)GameObject.Find("Juego").GetComponent("Juego");
		
		menu_pausa = GameObject.Find("MenuPausa");
		instrucciones_pivote = GameObject.Find("InstruccionesPivote");
		
		// obtenemos refenrecias a todos los sprites
		fondo_pausa = (tk2dSprite)GameObject.Find("MenuPausa").GetComponent("tk2dSprite");
		boton_instrucciones = (tk2dSprite)GameObject.Find("BotonInstrucciones").GetComponent("tk2dSprite");
		boton_reiniciar = (tk2dSprite)GameObject.Find("BotonReiniciar").GetComponent("tk2dSprite");
		boton_salir = (tk2dSprite)GameObject.Find("BotonSalir").GetComponent("tk2dSprite");
		boton_seguir_jugando = (tk2dSprite)GameObject.Find("BotonSeguirJugando").GetComponent("tk2dSprite");
		boton_sonido = (tk2dSprite)GameObject.Find("BotonSonido").GetComponent("tk2dSprite");
	
		// The menu starts off screen at y 1200, matching Pausa(false), and the pivot starts at
		// 90°, matching the hidden rotation.
		menu_pausa.transform.localPosition = new Vector3(0.0f, 1200.0f, -1.0f);
		instrucciones_pivote.transform.RotateAroundLocal(new Vector3(0,0,1),90.0f);	
	}
	
	public void Desactiva(bool desactiva)
	{
		if(desactiva)
		{
			objetivo_fade = 0.3f;
		}
		else
		{
			objetivo_fade = 1.0f;
		}
	}
	
	public void PonColor(float color)
	{
		// Alpha stays 1; only the gray level changes.
		fondo_pausa.color = new Color(color,color,color,1);
		boton_instrucciones.color = new Color(color,color,color,1);
		boton_reiniciar.color = new Color(color,color,color,1);
		boton_salir.color = new Color(color,color,color,1);
		boton_seguir_jugando.color = new Color(color,color,color,1);
		boton_sonido.color = new Color(color,color,color,1);
	}
}
