/*
 * Slides a loading text in from y = 700 to 0 and cycles its trailing dots every 0.2 s. Hiding
 * slides it to -700, and when that move completes the dot loop stops. The activado flag makes
 * repeated show or hide calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cargando : MonoBehaviour {

	private bool activado;
	
	private tk2dTextMesh texto;
	
	
	void Start() {
		activado = false;
		
		texto = (tk2dTextMesh)GameObject.Find("CargandoTexto").GetComponent("tk2dTextMesh");
		
		// Starts off-screen above, where Mostrar moves it from.
		texto.transform.localPosition = new Vector3(texto.transform.localPosition.x, 700, texto.transform.localPosition.z);
	}
	
	void Update() {
		
	}
	
	public void Mostrar(bool mostrar) {
		
		if(mostrar && !activado){
			activado = true;
			
			iTween.MoveTo(texto.gameObject, iTween.Hash(
				"y",0f,
				"time",0.5f,
				"EaseType", iTween.EaseType.easeOutCirc
			));
			
			StartCoroutine("CambiaCopy");
			
		}
		if(!mostrar && activado){
			activado = false;
			
			iTween.MoveTo(texto.gameObject, iTween.Hash(
				"y",-700f,
				"time",0.5f,
				"EaseType", iTween.EaseType.easeInCirc,
				"OnCompleteTarget", this.gameObject,
				"OnComplete", "QuitaAnimacion"
			));
			
		}
		
	}
	
	IEnumerator CambiaCopy() {
		
		yield return new WaitForSeconds(0.2f);
		
		// Text that matches none of these four strings is left unchanged, but the loop keeps
		// running.
		switch (texto.text) {
			case "CARGANDO":
				texto.text = "CARGANDO .";
				texto.Commit();
				break;
			case "CARGANDO .":
				texto.text = "CARGANDO . .";
				texto.Commit();
				break;
			case "CARGANDO . .":
				texto.text = "CARGANDO . . .";
				texto.Commit();
				break;
			case "CARGANDO . . .":
				texto.text = "CARGANDO";
				texto.Commit();
				break;
		}
		
		// Restarts itself by name, so stopping it by the same name in QuitaAnimacion ends the
		// cycle.
		StartCoroutine("CambiaCopy");
	}
	
	/// <summary>
	/// Called by iTween when the hide move ends, not when it starts.
	/// </summary>
	public void QuitaAnimacion() {
		//ápago el efecto
		StopCoroutine("CambiaCopy");
	}
}
