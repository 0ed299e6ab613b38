/*
 * On click, sends Entrada a "Login" event with this object's name as the second argument.
 */
using UnityEngine;

public class BotonLogin : MonoBehaviour {

	
	private Entrada entrada;
	
	void Start () {
		entrada = (Entrada)GameObject.Find("Entrada").GetComponent("Entrada");
	}
	
	void Update () {
	
	}
	
	void OnMouseDown()
	{
		entrada.Evento("Login", gameObject.name);
	}

}
