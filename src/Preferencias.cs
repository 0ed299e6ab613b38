/*
 * Persists the user ID through PlayerPrefs, saving at once on set and returning "-1" when none is
 * stored.
 */
using UnityEngine;

public class Preferencias : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public string Usuario {
		get {
			return PlayerPrefs.GetString("UserID", "-1");
		}
		set {
			PlayerPrefs.SetString("UserID", value);
			PlayerPrefs.Save();
		}
	}
}
