/*
 * Sets mute on this object's and its children's AudioSources once on wake, from the saved volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISoundControl : MonoBehaviour {

	AudioSource[] audio;

	// Use this for initialization
	void Awake(){

		audio = GetComponentsInChildren<AudioSource>();
		// An unset preference reads as 0.5, so sound stays on.
		if (PlayerPrefs.GetFloat ("SoundVolume", 0.5f) == 0) {
			foreach(AudioSource audios in audio){
				if(audios){
					audios.mute = true;
				}
			}
		} else {
			foreach(AudioSource audios in audio){
				if(audios){
					audios.mute = false;
				}
			}
		}

	}

	void Start () {
	
	}
}
