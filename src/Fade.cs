/*
 * Fades a black sprite in or out. Fadea sets the direction and the duration. Update then lowers a
 * progress value from 1 to 0 and writes it into the sprite's alpha until the fade ends.
 */
using UnityEngine;

public class Fade : MonoBehaviour 
{
	tk2dSprite sprite;
	float tiempo;
	float tiempo_original;
	bool fadea; 
	
	bool fadeando;
	
	void Start () 
	{
		Setup();
	}
	
	void Update() 
	{
		if(fadeando)
		{
			if(tiempo > 0)
			{
				if(fadea)
				{
					sprite.color = new Color(0.0f,0.0f,0.0f,1 - tiempo);	
				}
				else
				{
					sprite.color = new Color(0.0f,0.0f,0.0f,tiempo);
				}
				
				// tiempo falls from 1 to 0 at 1/tiempo_original per second, e.g. time 2 makes it
				// drop 0.5 per second.
				tiempo-= Time.deltaTime * (1/tiempo_original);
			}
			else
			{
				tiempo = 0;
				// Calling Fadea again with zero time sets the exact final alpha, because the last
				// step can leave alpha short of 0 or 1 by one frame's amount.
				Fadea(fadea, 0);
				fadeando = false;
			}
		}
	}
	
	void Setup()
	{
		sprite = (tk2dSprite)GetComponent("tk2dSprite");
		
		sprite.scale = new Vector3(20.0f,20.0f,1.0f);
		sprite.color = new Color(0.0f,0.0f,0.0f,1.0f);
	}
	
	public void Fadea(bool sentido)
	{
		Fadea(sentido,1.0f);
	}
	
	public void Fadea(bool sentido, float time)
	{
		// Fadea may be called before Start has run, so the sprite is fetched here if it is still
		// null.
		if(sprite == null)
		{
			Setup();
		}
		if(time <=0)
		{
			if(sentido)
			{
				sprite.color = new Color(0.0f,0.0f,0.0f,1.0f);
				tiempo = 0;
				fadeando = false;				
			}
			else
			{
				sprite.color = new Color(0.0f,0.0f,0.0f,0.0f);
				tiempo = 0;
				fadeando = false;
			}
		}
		else
		{
			tiempo = 1;
			tiempo_original = time;
			fadea = sentido;
			if(sentido)
			{
				sprite.color = new Color(0.0f,0.0f,0.0f,0.0f);
			}
			else
			{
				sprite.color = new Color(0.0f,0.0f,0.0f,1.0f);
			}
			fadeando = true;
		}
	}
}
