/*
 * Rocks the object on z between -20 and +20 degrees forever. The first swing reaches -20 in 1.5 s,
 * and then Girar and DesGirar call each other through iTween OnComplete for 3-second swings.
 */
using UnityEngine;

public class Copa : MonoBehaviour {

	void Start () {
		iTween.RotateTo(gameObject, iTween.Hash("z",-20f, "time",1.5f,"OnComplete","Girar", "easetype", iTween.EaseType.linear));
	}
	
	void Girar() {
		iTween.RotateTo(gameObject, iTween.Hash("z", 20f, "time",3f,"OnComplete","DesGirar", "easetype", iTween.EaseType.linear));
	}
	
	void DesGirar() {
		iTween.RotateTo(gameObject, iTween.Hash("z", -20f, "time",3f,"OnComplete","Girar", "easetype", iTween.EaseType.linear));
	}
}
