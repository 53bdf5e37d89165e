using UnityEngine;
using UnityEngine.UI;

public class UISoundControl : MonoBehaviour {

	AudioSource[] audio;

	// Use this for initialization
	void Awake(){

		audio = GetComponentsInChildren<AudioSource>();
		// An unsaved SoundVolume reads as 0, so sounds start muted until it's set.
		if (PlayerPrefs.GetFloat ("SoundVolume") == 0) {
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
