/*
 * Grows this button's sprite toward 1.1 while hovered and shrinks it back to 1.0 afterwards. A
 * click sends the object's name to MenuPausa.Click.
 */
using UnityEngine;

public class BotonMenuPausa : MonoBehaviour {

	private tk2dSprite sprite;
	
	private bool over;
	
	private MenuPausa menu_pausa;
	
	void Start () {
		Setup();
		
	}
	
	void Update () {
	
		if(over){
			// Grows at 0.5 per second, reaching 1.1 in about 0.2 s, and the next check clamps
			// overshoot.
			if(sprite.transform.localScale.x < 1.1) sprite.transform.localScale += new Vector3(1,1,0) * Time.deltaTime/2;
		}
		if(over){
			if(sprite.transform.localScale.x > 1.1) sprite.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}
		
		
		if(!over){
			if(sprite.transform.localScale.x < 1.0) sprite.transform.localScale = new Vector3(1f, 1f, 1.0f);
		}
		if(!over){
			// Shrinks at the same rate, and the check above clamps undershoot to 1.0.
			if(sprite.transform.localScale.x > 1.0) sprite.transform.localScale -= new Vector3(1,1,0) * Time.deltaTime/2;
		}

	}
	
	// GESTIONA EL ROLLOVER/CLICK Y EL RESTO DE BOTONES
	
	void OnMouseEnter()
	{
		if(!over){
			over = true;
		}
	}
	
	void OnMouseExit()
	{	
		if(over){
			over = false;
		}
		
	}
	
	void OnMouseDown()
	{
		// se lanza el click
		menu_pausa.Click(gameObject.name);
	}
	
	void Setup(){
		over = false;
		sprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
		// Requires an object named MenuPausa in the scene.
		menu_pausa = (MenuPausa)GameObject.Find("MenuPausa").GetComponent("MenuPausa");
	}
}
