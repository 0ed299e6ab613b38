/*
 * Links the pause and fullscreen buttons to the game. Activos turns both hover effects on or off
 * together, and Evento passes an event name on to Juego.
 */
using UnityEngine;

public class Opciones : MonoBehaviour 
{
	Boton boton_pausa;
	Boton boton_fullscreen;
	
	Juego juego;
	
	void Start() 
	{
		Setup();
	}
	
	void Update () 
	{
	
	}
	
	public void Activos(bool activo)
	{
		boton_pausa.efecto_over = activo;
		boton_fullscreen.efecto_over = activo;
	}
	
	public void Evento(string evento)
	{
		juego.Evento(evento);
	}
	
	void Setup()
	{
		boton_pausa = (Boton)GameObject.Find("BotonPausa").GetComponent("Boton");
		boton_fullscreen = (Boton)GameObject.Find("BotonFull").GetComponent("Boton");
		juego = (Juego)GameObject.Find("Juego").GetComponent("Juego");
	}
}
