using UnityEngine;

/// <summary>
/// Menu backdrop: Fade(true) dims it while a card or the loading text is over it, Fade(false)
/// brings it back.
/// </summary>
public class FondoMenu : MonoBehaviour {

	private tk2dSprite sprite;
	
	void Start () {
		sprite = (tk2dSprite)GetComponent("tk2dSprite");
	}
	
	public void Fade(bool oscurece)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", sprite.color.r, "to", oscurece ? 0.3f : 1.0f, "time", 0.5f, "onupdate", "PonColor"));
	}
	
	void PonColor(float color)
	{
		sprite.color = new Color(color,color,color,1);
	}
}
