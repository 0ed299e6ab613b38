using UnityEngine;

/// <summary>
/// Option button (pause, full screen): grows to 1.1 while hovered if efecto_over is on, and passes
/// clicks to Opciones by object name.
/// </summary>
public class Boton : MonoBehaviour {

	private tk2dSprite sprite;
	
	private bool over;
	
	// Opciones.Activos lo apaga durante la pausa
	public bool efecto_over = true;
	
	private Opciones opciones;
	
	void Start () {
		Setup();
	}
	
	void Update () {
	
		if(over && efecto_over){
			if(sprite.transform.localScale.x < 1.1) sprite.transform.localScale += new Vector3(1,1,0) * Time.deltaTime/2;
			if(sprite.transform.localScale.x > 1.1) sprite.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		}
		else{
			if(sprite.transform.localScale.x < 1.0) sprite.transform.localScale = new Vector3(1f, 1f, 1.0f);
			if(sprite.transform.localScale.x > 1.0) sprite.transform.localScale -= new Vector3(1,1,0) * Time.deltaTime/2;
		}
	}
	
	// GESTIONA EL ROLLOVER/CLICK
	
	void OnMouseEnter()
	{
		over = true;
	}
	
	void OnMouseExit()
	{	
		over = false;
	}
	
	void OnMouseDown()
	{
		// se lanza el click
		opciones.Evento(gameObject.name);
	}
	
	void Setup(){
		over = false;
		sprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
		opciones = (Opciones)GameObject.Find("Opciones").GetComponent("Opciones");
	}
}
