/*
 * Shows the match scoreboard. Update copies the time, the two scores and the quarter from the
 * Juego component into text meshes every frame. Personajes sets the two team avatars by sprite
 * name.
 */
using UnityEngine;

public class Marcador : MonoBehaviour 
{
	Juego juego;
	tk2dTextMesh puntuacion;
	tk2dTextMesh tiempo;
	tk2dTextMesh cuarto;
	tk2dSprite avatar1;
	tk2dSprite avatar2;
	
	void Start () 
	{
		Setup();
	}
	
	void Update() 
	{
		tiempo.text = TiempoMMSS(juego.tiempo);
		tiempo.Commit();
		
		string leche = juego.puntuacion[0].ToString();
		string cacao = juego.puntuacion[1].ToString();
		// Score index 0 is shown left of the dash and index 1 on the right.
		puntuacion.text = "" + leche + " - " + cacao;
		puntuacion.Commit();
		
		cuarto.text = juego.cuarto.ToString() + "T";
		cuarto.Commit();
	}
	
	void Setup()
	{
		juego = (Juego)GameObject.Find("Juego").GetComponent("Juego");
		
		puntuacion = (tk2dTextMesh)GameObject.Find("Puntuacion").GetComponent("tk2dTextMesh");
		tiempo = (tk2dTextMesh)GameObject.Find("Tiempo").GetComponent("tk2dTextMesh");
		cuarto = (tk2dTextMesh)GameObject.Find("Cuarto").GetComponent("tk2dTextMesh");
		avatar1 = (tk2dSprite)GameObject.Find("Avatar1").GetComponent("tk2dSprite");
		avatar2 = (tk2dSprite)GameObject.Find("Avatar2").GetComponent("tk2dSprite");
	}
	
	public string TiempoMMSS(float tiempo)
	{
		string mmss = string.Empty;
		// Minutes and seconds come from floored seconds, e.g. 125.7 gives mm 2 and ss 125 - 120 =
		// 5, shown as "02:05"; minutes above 99 keep all their digits.
		int mm = Mathf.FloorToInt(tiempo / 60.0f);
		int ss = Mathf.FloorToInt(tiempo) - (mm * 60);
		if(mm < 10) // 2 digitos
		{
			mmss += "0" + mm;
		}
		else
		{
			mmss += mm;	
		}
		mmss += ":";
		if(ss < 10)
		{
			mmss += "0" + ss;	
		}
		else
		{
			mmss += ss;	
		}
		return mmss;
	}
	
	public void Personajes(int equipo1, int equipo2)
	{
		avatar1.spriteId = avatar1.GetSpriteIdByName(AvatarPersonaje(equipo1));
		avatar2.spriteId = avatar2.GetSpriteIdByName(AvatarPersonaje(equipo2));
	}
	
	string AvatarPersonaje(int id_equipo)
	{
		switch(id_equipo)
		{
			case Jugador.Equipo.AVELLANAS:
				return "avatar_avellanas";
			
			case Jugador.Equipo.AZUCAR:
				return "avatar_azucar";
				
			case Jugador.Equipo.CACAO:
				return "avatar_cacao";
				
			case Jugador.Equipo.LECHE:
				return "avatar_leche";
			
			// An unknown team id yields an empty name, which is then passed to GetSpriteIdByName
			// as is.
			default:
				return string.Empty;
		}
	}
}
