/*
 * Swaps the sprite by name on hover and sends a "Click" event with this object's name to
 * Seleccion.
 */
using UnityEngine;

public class BotonSeleccion : MonoBehaviour {

	/// <summary>
	/// Both names must exist in the sprite's collection, because they are looked up on every enter
	/// and exit.
	/// </summary>
	public string sprite_over;
	public string sprite_normal;
	
	private Seleccion seleccion;
	private tk2dSprite sprite;
	
	void Start () {
	
		Setup ();
	}
	
	void Update () {
	
	}
	
	void Setup(){
		seleccion = (Seleccion)GameObject.Find("Seleccion").GetComponent("Seleccion");
		sprite = (tk2dSprite)GetComponent("tk2dSprite");
	}
	
	void OnMouseEnter(){
		sprite.spriteId = sprite.GetSpriteIdByName(sprite_over);
	}
	
	void OnMouseExit(){
		sprite.spriteId = sprite.GetSpriteIdByName(sprite_normal);
	}
	
	void OnMouseDown(){
		seleccion.Evento(gameObject.name,"Click");
	}
}
