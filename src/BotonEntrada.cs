/*
 * Passes mouse enter, exit and click to Entrada.Evento, tagged with this object's name, but only
 * while activo is set. Entering also plays the rollover sound when a Sonidos object exists.
 */
using UnityEngine;

public class BotonEntrada : MonoBehaviour {

	private Entrada entrada;
	private Sonidos sonidos;
	
	/// <summary>
	/// Defaults to false, so the button ignores the mouse until activo is set.
	/// </summary>
	private bool activo_;

	
	void Start () {
		entrada = (Entrada)GameObject.Find("Entrada").GetComponent("Entrada");
		if(GameObject.Find("Sonidos") != null) sonidos = (Sonidos)GameObject.Find("Sonidos").GetComponent("Sonidos");
	}

	void OnMouseEnter()
	{
		if(activo){
			entrada.Evento(gameObject.name,"Enter");
			if(sonidos != null) sonidos.RollOver();
		}

	}
	
	void OnMouseExit()
	{	
		if(activo){
			entrada.Evento(gameObject.name,"Exit");
		}
	}
	
	void OnMouseDown()
	{
		if(activo){
			entrada.Evento(gameObject.name,"Click");
		}
		
	}
	
	public bool activo {
		
		get {
			return activo_;
		}
		set {
			activo_=value;
		}
	}


}
