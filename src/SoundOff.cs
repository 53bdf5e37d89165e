using UnityEngine;

public class SoundOff : MonoBehaviour 
{

	private AudioSource audioSource;

	/// <summary>
	/// Runs in Awake so the mute state is set before any Start can play the clip.
	/// </summary>
	void Awake()
	{
		audioSource = gameObject.GetComponent<AudioSource> ();

		if (PlayerPrefs.GetFloat ("SoundVolume", 0.5f) == 0) 
		{
			if (audioSource) 
			{
				audioSource.mute = true;
			}
		}

		else 
		{
			if (audioSource) 
			{
				audioSource.mute = false;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}

}
