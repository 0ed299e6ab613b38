/*
 * Grows this button's sprite toward 1.1 while the pointer is over it and shrinks it back to 1.0
 * when the pointer leaves. A click sends the object's name to the BotoneraSuperior object's Click.
 */
using UnityEngine;

public class BotonBotoneraSuperior : MonoBehaviour {

	private tk2dSprite sprite;
	
	private bool over;
	
	private BotoneraSuperior botonera_superior;
	
	void Start () {
		Setup();
		
	}
	
	void Update () {
	
		if(over){
			// Growth is 0.5 per second, so going from 1.0 to 1.1 takes about 0.2 s; the next check
			// clamps any overshoot.
			if(sprite.transform.localScale.x < 1.1) sprite.transform.localScale += new Vector3(1,1,0) * Time.deltaTime/2;
		}
		if(over){
			if(sprite.transform.localScale.x > 1.1) sprite.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}
		
		
		if(!over){
			if(sprite.transform.localScale.x < 1.0) sprite.transform.localScale = new Vector3(1f, 1f, 1.0f);
		}
		if(!over){
			// Shrinks at the same rate, and the check above clamps an undershoot back to 1.0.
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
		botonera_superior.Click(gameObject.name);
	}
	
	void Setup(){
		over = false;
		sprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
		// Requires an object named BotoneraSuperior in the scene.
		botonera_superior = (BotoneraSuperior)GameObject.Find("BotoneraSuperior").GetComponent("BotoneraSuperior");
	}
}
