/*
 * Closes the pause menu's instructions when this object is clicked, through
 * MenuPausa.Instrucciones(false).
 */
using UnityEngine;

public class MenuPausaInstrucciones : MonoBehaviour 
{
	MenuPausa menu_pausa;
	
	void Start () 
	{
		Setup();
	}
	
	void Update() 
	{
	
	}
	
	void OnMouseDown()
	{
		menu_pausa.Instrucciones(false);
	}
	
	void Setup()
	{
		menu_pausa = (MenuPausa)GameObject.Find("MenuPausa").GetComponent("MenuPausa");	
	}
}
