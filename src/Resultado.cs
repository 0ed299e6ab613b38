/*
 * Shows the end-of-match screen. On Start, Setup copies the team and score values from Global,
 * adds 30 points per user goal to Global.puntos clamped to 0–250, and asks the General object to
 * save the result. It then fills the avatar, score and button texts on scene objects found by
 * name. Button clicks arrive through Evento, which does nothing while escuchando_click is false.
 * Menu and replay presses fade and, after a delay, ask General to switch screens, while the result
 * button opens a ranking or signup URL depending on whether Global.user_id holds "-1".
 */
using UnityEngine;
using System.Collections;

public class Resultado : MonoBehaviour {
	private Fade fade;
	private tk2dSprite avatar1;
	private tk2dSprite avatar2;
	private tk2dTextMesh avatar1texto;
	private tk2dTextMesh avatar2texto;
	private tk2dTextMesh puntos_texto;
	private tk2dTextMesh puntos_texto_equipo;
	private tk2dTextMesh copy_boton;
	private tk2dTextMesh resultado_texto;
	
	/// <summary>
	/// Gate for Evento: Setup sets it true and each button press sets it false. Only ReactivaClick
	/// turns it back on, so after a menu or replay press clicks stay locked until the screen
	/// changes.
	/// </summary>
	public bool escuchando_click = false;
	
	/// <summary>
	/// In both arrays index 0 is the user's side and index 1 the computer's, as Setup fills them
	/// from Global.
	/// </summary>
	private int[] equipos = new int[2];
	private int[] puntuacion = new int[2];
	
	
	void Start () {
		Setup();
	}
	
	void Update () {
	
	}
	
	void Setup() {
		escuchando_click = true;
		equipos[0] = Global.user_equipo;
		equipos[1] = Global.computer_equipo;
		puntuacion[0] = Global.puntuacion[0];
		puntuacion[1] = Global.puntuacion[1];
		
		// GUARDAR RESULTADO DEL JUEGO
		
		Global.resultado_texto = puntuacion[0].ToString() + "-" + puntuacion[1].ToString();
		
		int puntos_equipo = 0;
		if (puntuacion[0] > puntuacion[1]) puntos_equipo += 100;
		if (puntuacion[0] == puntuacion[1]) puntos_equipo += 40;
		if (puntuacion[0] < puntuacion[1]) puntos_equipo = puntos_equipo;
		
		// Each goal of the user's side adds 30, so 3 goals add 90. The clamp below keeps the
		// running total within 0 to 250, so 220 plus 90 ends at 250.
		Global.puntos += puntuacion[0] * 30;
		
		puntos_equipo -= puntuacion[0]*10; // Quitamos puntos por golpe
		
		if (Global.puntos < 0) Global.puntos = 0;
		if (Global.puntos > 250) Global.puntos = 250;
				
		// Saving runs only when a General object is in the scene, and after the clamp, so any read
		// of Global.puntos there gets the clamped total.
		if (GameObject.Find("General") != null) {
			General general = (General)GameObject.Find("General").GetComponent("General");
			general.GuardaResultado();
		}
		
		// ^^ GUARDAR RESULTADO DEL JUEGO
		
		fade = (Fade)GameObject.Find("Fade").GetComponent("Fade");
		fade.Fadea(false);
		
		// Configurar
		avatar1 = (tk2dSprite)GameObject.Find("Avatar1").GetComponent("tk2dSprite");
		avatar2 = (tk2dSprite)GameObject.Find("Avatar2").GetComponent("tk2dSprite");
		avatar1texto = (tk2dTextMesh)GameObject.Find("Avatar1Texto").GetComponent("tk2dTextMesh");
		avatar2texto = (tk2dTextMesh)GameObject.Find("Avatar2Texto").GetComponent("tk2dTextMesh");
		puntos_texto = (tk2dTextMesh)GameObject.Find("PuntosTexto").GetComponent("tk2dTextMesh");
		puntos_texto_equipo = (tk2dTextMesh)GameObject.Find("PuntosTextoEquipo").GetComponent("tk2dTextMesh");
		copy_boton = (tk2dTextMesh)GameObject.Find("CopyBoton").GetComponent("tk2dTextMesh");
		resultado_texto = (tk2dTextMesh)GameObject.Find("ResultadoTexto").GetComponent("tk2dTextMesh");
		
		resultado_texto.text = puntuacion[0] + "-" + puntuacion[1];
		// A tk2d text mesh applies a new text when Commit is called, so each text set here is
		// followed by a Commit.
		resultado_texto.Commit();
		
		// Puntos muestra
		puntos_texto.text = Global.puntos + " PUNTOS";
		puntos_texto.Commit();
		
		// Configurar avatares
		switch(equipos[0]) {
		case Jugador.Equipo.AVELLANAS:
			avatar1.spriteId = avatar1.GetSpriteIdByName("avatar_avellanas");
			avatar1texto.text = "SÚPER\nAVELLANAS";
			puntos_texto_equipo.text = "PARA LAS SÚPER AVELLANAS";
		break;
		case Jugador.Equipo.AZUCAR:
			avatar1.spriteId = avatar1.GetSpriteIdByName("avatar_azucar");
			avatar1texto.text = "HÉROES DE\nAZÚCAR";
			puntos_texto_equipo.text = "PARA LOS HÉROES DE AZÚCAR";
		break;
		case Jugador.Equipo.CACAO:
			avatar1.spriteId = avatar1.GetSpriteIdByName("avatar_cacao");
			avatar1texto.text = "GUERREROS\nDEL CACAO";
			puntos_texto_equipo.text = "PARA LOS GUERREROS DEL CACAO";
		break;
		case Jugador.Equipo.LECHE:
			avatar1.spriteId = avatar1.GetSpriteIdByName("avatar_leche");
			avatar1texto.text = "TITANES\nDE LECHE";
			puntos_texto_equipo.text = "PARA LOS TITANES DE LECHE";
		break;
		}
		avatar1texto.Commit();
		puntos_texto_equipo.Commit();
		
		// Same mapping for the computer's team, without a points caption, since that caption names
		// only the user's team.
		switch(equipos[1]) {
		case Jugador.Equipo.AVELLANAS:
			avatar2.spriteId = avatar2.GetSpriteIdByName("avatar_avellanas");
			avatar2texto.text = "SÚPER\nAVELLANAS";
		break;
		case Jugador.Equipo.AZUCAR:
			avatar2.spriteId = avatar2.GetSpriteIdByName("avatar_azucar");
			avatar2texto.text = "HÉROES DE\nAZÚCAR";
		break;
		case Jugador.Equipo.CACAO:
			avatar2.spriteId = avatar2.GetSpriteIdByName("avatar_cacao");
			avatar2texto.text = "GUERREROS\nDEL CACAO";
		break;
		case Jugador.Equipo.LECHE:
			avatar2.spriteId = avatar2.GetSpriteIdByName("avatar_leche");
			avatar2texto.text = "TITANES\nDE LECHE";
		break;
		}
		
		avatar2texto.Commit();
		
		// Rematar copy botón
		if (Global.user_id != "-1") {
			copy_boton.text = "DESCUBRE AQUÍ EL PREMIO PARA LOS\nGRANDES DEL PATIO DE ESTA SEMANA";
		}
		else {
			// Usuario no registrado, sacar copy distinta
			copy_boton.text = "INICIA SESIÓN O REGÍSTRATE\nPARA PODER GANAR PREMIOS";
		}
		
		copy_boton.Commit();
	}
	
	/// <summary>
	/// Button presses arrive as name strings and are matched exactly; any other string does
	/// nothing.
	/// </summary>
	public void Evento(string evento) {
		if (escuchando_click) {
			if (evento == "BotonMenu") {
				escuchando_click = false;
				// The coroutine waits 0.6 s, a little longer than the 0.5 passed to Fadea, before
				// asking General to change screen.
				fade.Fadea(true, 0.5f);
				StartCoroutine("Volver");
			}
			
			if (evento == "BotonRepetir") {
				escuchando_click = false;
				fade.Fadea(true, 0.5f);
				StartCoroutine("Repetir");
			}
			
			if (evento == "BotonResultado") {
				// Escuchando click = true luego de 1 segundo
				escuchando_click = false;
				StartCoroutine("ReactivaClick");
				
				// Podemos redirigir en embedded
				if (Global.user_id != "-1") {
					// Cambia la URL de toda la página
					if (Application.isWebPlayer) {
						// In the web player the URL is placed inside a single-quoted JavaScript
						// string, so it is escaped first. Setting the top window's location
						// navigates the whole embedding page rather than the player frame.
						Application.ExternalEval("window.parent.top.location='"+EscapaJs(Global.url_ranking)+"';");
					}
					else {
						// Outside the web player the URL is handed to Application.OpenURL.
						Application.OpenURL(Global.url_ranking);
					}
				}
				else {
					if (Application.isWebPlayer) {
						Application.ExternalEval("window.parent.top.location='"+EscapaJs(Global.url_registro)+"';");
					}
					else {
						Application.OpenURL(Global.url_registro); 
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Escapes a value for a single-quoted JavaScript literal. Backslashes are doubled first, so
	/// the backslashes added for quotes and line breaks are not doubled again; it's becomes it\'s.
	/// A null value comes back as null.
	/// </summary>
	static string EscapaJs(string valor) {
		if (valor == null) return valor;
		return valor.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r");
	}
	
	IEnumerator ReactivaClick() {
		yield return new WaitForSeconds(1);
		escuchando_click = true;
	}
	
	/// <summary>
	/// Both this and Repetir do nothing after the wait if no General object exists, and clicks then
	/// stay disabled.
	/// </summary>
	IEnumerator Volver() {
		yield return new WaitForSeconds(0.6f);
		
		// Irnos a la entrada
		if (GameObject.Find("General") != null) {
			General general = (General)GameObject.Find("General").GetComponent("General");
			general.Pantalla("Entrada");
		}
	}
	
	IEnumerator Repetir() {
		yield return new WaitForSeconds(0.6f);
		
		if (GameObject.Find("General") != null) {
			General general = (General)GameObject.Find("General").GetComponent("General");
			general.Pantalla("Enfrentamiento");
		}
	}
}
