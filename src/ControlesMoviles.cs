/*
 * Provides an on-screen joystick and two buttons for touch or mouse. Every frame, rays are cast
 * through CamaraGUI from the mouse and each touch against layer 10. The hit objects set the button
 * flags and a joystick direction of -1, 0 or 1 per axis, and the knob is drawn at that direction.
 * Other scripts read the result through the properties at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlesMoviles : MonoBehaviour {

	//variables
	
	private bool control_movil;
	
	//click
	private bool escuchando_click;
	private bool hay_click;
	
	private Camera camara_activa;
	
	private List<Ray> rayos;	
	private Vector3 camaraPos;
	
	//acciones
	private bool escuchando_a;
	private bool escuchando_b;
	
	private bool boton_a = false;
	private bool boton_b = false;
	
	//joystick
	
	
	// movimiento cabeza
	private float joy_x;
	private float joy_y;
	
	private float joy_cab_x;
	private float joy_cab_y;
	
	private float angulo;
	
	private float movimiento_x = 0;
	private float movimiento_y = 0;
	
	
	
	//objetos
	private GameObject joystick;
	private GameObject joystick_cabeza;
	
	void Start () {
		
		control_movil = true;
		escuchando_click = true;
		
		camara_activa = GameObject.Find("CamaraGUI").camera;
		
		escuchando_a = true;
		escuchando_b = true;
		
		
		joystick = GameObject.Find("Joystick");
		joystick_cabeza = GameObject.Find("JoystickCabeza");
		
		
	}
	
	void Update () {
		
		// métodos iniciales de las detecciones
		
		// reset de las variables de detección
		hay_click = false;
		
		// All input flags reset at the top of each Update, so they describe only the current
		// frame.
		movimiento_x = 0;
		movimiento_y = 0;
		
		boton_a = false;
		boton_b = false;
		
		// comprueba el click
		if(escuchando_click && control_movil){
			
			if(Input.GetMouseButton(0)){
				rayos = new List<Ray>();
				rayos.Add(camara_activa.ScreenPointToRay(Input.mousePosition));	
				hay_click = true;
			}
			
			// When touches exist, their rays replace the mouse ray rather than adding to it.
			if(Input.touchCount > 0){
				
				
				rayos = new List<Ray>();

				for( int toque_tacto = 0; toque_tacto < Input.touchCount; toque_tacto++ ){
					rayos.Add(camara_activa.ScreenPointToRay( Input.GetTouch(toque_tacto).position ));
				}
				
				hay_click = true;
			}
		}
		
		
		// SI HAY CLICK O TOQUE
		if(hay_click){
			
			RaycastHit hit;
			// Bit 10, so only colliders on layer 10 are hit.
			int layerMask = 1 << 10;
			
			for(int num = 0; num < rayos.Count; num++){
				
				if(Physics.Raycast(rayos[num], out hit, Mathf.Infinity, layerMask))
				{
					
					GameObject tocado = hit.collider.gameObject;
					
					// llama a la función necesaria
					if(tocado.name == "BotonA"){
						// A press sets the flag for this frame only and then ignores the button
						// for 0.3 s, so holding it does not fire every frame.
						if(escuchando_a){
							escuchando_a = false;
							boton_a = true;
							StartCoroutine("ResetBotonA");
							Brivitra.Console.Log("BotonA");
						}
					}
					
					if(tocado.name == "BotonB"){
						if(escuchando_b){
							escuchando_b = false;
							boton_b = true;
							StartCoroutine("ResetBotonB");
							Brivitra.Console.Log("BotonB");
						}
					}
					
					if(tocado.name == "Joystick"){

						// Offset of the hit from the joystick's centre; anything within 50 units
						// on an axis counts as no movement on that axis.
						joy_x = hit.point.x - joystick.transform.position.x;
						joy_y = hit.point.y - joystick.transform.position.y;
						
						// With several touches on the joystick, a later touch can overwrite an
						// axis set by an earlier one.
						if(joy_x > 50) movimiento_x = 1;
						if(joy_x < -50) movimiento_x = -1;
						
						if(joy_y > 50) movimiento_y = 1;
						if(joy_y < -50) movimiento_y = -1;
						
						
					}
					
				}
				
			}

		}
		
		if(movimiento_x == 0 && movimiento_y == 0){
			joy_cab_x = 0;
			joy_cab_y = 0;
		} else if (movimiento_x == 0 || movimiento_y == 0){
			// Knob offset is 80 units along a straight axis.
			joy_cab_x = 0 + 80 * movimiento_x;
			joy_cab_y = 0 + 80 * movimiento_y;
		} else {
			// Diagonals are scaled by 0.7071 so the knob stays 80 units out: 56.6 on each axis
			// gives a length of about 80.
			joy_cab_x = 0 + 80 * movimiento_x * 0.7071f;
			joy_cab_y = 0 + 80 * movimiento_y * 0.7071f;
		}
		
		joystick_cabeza.transform.localPosition = new Vector3(joy_cab_x, joy_cab_y, -1);
	}
	
	IEnumerator ResetBotonA() {
		
		yield return new WaitForSeconds(0.3f);
		escuchando_a = true;
	}

	IEnumerator ResetBotonB() {
		
		yield return new WaitForSeconds(0.3f);
		escuchando_b = true;
	}
	
	// ZONA DE PETICIONES
	
	public Vector2 input_joystick {
		get {
			return new Vector2(movimiento_x, movimiento_y);
		}
	}
	
	public bool input_boton_a {
		get {
			return boton_a;	
		}
	}
	
	public bool input_boton_b {
		get {
			return boton_b;	
		}
	}
	
	public bool activos {
		get {
			return control_movil;
		}
	}
	
}
