/*
 * On scene start, switches the background music to the current enemy's track when a music player
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadBGMGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(ProjectValues.AllowDebugging){
			Debug.Log("Reproduciendo la musica de la escena. Enemigo: " + GameValues.CurrentEnemy);
		}

		if (BackgroundMusic.Exists) {
			BackgroundMusic.StaticInstance.ChangeBGM (SoundLib.Game.GetTrackFromEnemy (GameValues.CurrentEnemy));
		}
	}
}
