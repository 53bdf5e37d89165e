/*
 * Keeps one audio controller alive across scene loads and drives music and effect volume. Start
 * applies the volumes saved in PlayerPrefs, defaulting to 0.5. Music volume goes to both the menu
 * and gameplay sources, and sound volume goes to tempSource, which also plays button clicks.
 * RegisterEvent and UnRegisterEvent hook the same handlers to the Settings volume events so
 * changes apply live. Menu and gameplay music are switched only by muting one source and unmuting
 * the other.
 */
using UnityEngine;
using System;

public class SoundController : MonoBehaviour
{
    private static SoundController instance = null;
    private static bool isCreated = false;
    private float musicVol, soundVol;

    [Serializable]
    public class Sounds
    {

		[Header("--------------Audio Sources--------------")]
        public AudioSource mainMenuSource;
        public AudioSource gamePlaySource;
        public AudioSource tempSource;

		[Header("--------------Audio Clips--------------")]
        public AudioClip buttonClick;

    };
    public Sounds sounds;

    public static SoundController Instance {
        get
        {
            // The static field is filled only here, on first access, by searching the loaded
            // scenes; Awake never assigns it.
            if (instance == null)
            {
                instance = FindObjectOfType<SoundController>();
            }
            return instance;
        }
    }
    void Awake()
    {
        // The static flag keeps only the first instance for the whole session; a later copy in a
        // reloaded scene destroys its whole GameObject.
        if (!isCreated)
        {
            isCreated = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }


	// Use this for initialization
	void Start ()
    {
        soundVol = PlayerPrefs.GetFloat("SoundVolume", 0.5f);
        musicVol = PlayerPrefs.GetFloat("MusicVolume", 0.5f);

        OnSoundVolumeChange(soundVol);
        OnMusicVolumeChange(musicVol);

    }
    /// <summary>
    /// Each call adds the handlers again, so two calls without UnRegisterEvent make every volume
    /// event run each handler twice.
    /// </summary>
    public void RegisterEvent()
    {
        Settings.onMusicVolume += OnMusicVolumeChange;
        Settings.onSoundVolume += OnSoundVolumeChange;
    }
    public void UnRegisterEvent()
    {
        Settings.onMusicVolume -= OnMusicVolumeChange;
        Settings.onSoundVolume -= OnSoundVolumeChange;
    }

    void OnSoundVolumeChange(float _volume)
    {
        sounds.tempSource.volume = _volume;
    }

    void OnMusicVolumeChange(float _volume)
    {
        sounds.mainMenuSource.volume = _volume;
        sounds.gamePlaySource.volume = _volume;
    }
    public void PlayMainMenuSound()
    {
        // No Play call is made here, so this only changes which of the two sources is heard.
        if (sounds.gamePlaySource.mute == false)
        {
            sounds.gamePlaySource.mute = true;
        }
        sounds.mainMenuSource.mute = false;
    }
    public void PlayGamePlaySound()
    {
        if (sounds.mainMenuSource.mute == false)
        {
            sounds.mainMenuSource.mute = true;
        }
        sounds.gamePlaySource.mute = false;
    }
    public void PlayClickSound()
    {
        sounds.tempSource.PlayOneShot(sounds.buttonClick);
    }
}
