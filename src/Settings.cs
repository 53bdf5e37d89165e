/*
 * Persists the settings sliders. Start loads sensitivity and both volumes from PlayerPrefs, with
 * defaults of 1 and 0.5. It pushes the volumes out once, then hooks each slider so every change
 * saves its value. Volume changes are broadcast through static events, and the sound controller is
 * registered on enable and unregistered on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : BaseUI
{
    public delegate void OnVolume(float _volume);
    public static event OnVolume onSoundVolume;
    public static event OnVolume onMusicVolume;
    public Slider sensitivitySlider;
    public Slider musicSlider;
    public Slider soundSlider;

    void OnEnable()
    {
        SoundController.Instance.RegisterEvent();
    }
    void OnDisable()
    {
        if(SoundController.Instance){
            SoundController.Instance.UnRegisterEvent();
        }
    }
    void Start()
    {
        sensitivitySlider.value = PlayerPrefs.GetFloat("MouseSensitivity", 1.0f);
        soundSlider.value = PlayerPrefs.GetFloat("SoundVolume", 0.5f);
        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        // Calling these after assigning the saved values sends the stored volumes to subscribers
        // at start; the listeners below only cover later slider changes.
        UpdateMusic();
        UpdateSound();

        soundSlider.onValueChanged.RemoveAllListeners();
        soundSlider.onValueChanged.AddListener((_a) => { UpdateSound(); });
        musicSlider.onValueChanged.RemoveAllListeners();
        musicSlider.onValueChanged.AddListener((_a) => { UpdateMusic(); });

        sensitivitySlider.onValueChanged.RemoveAllListeners();
        sensitivitySlider.onValueChanged.AddListener((_a) => { UpdateSensitivity(); });
    }

    public void UpdateSensitivity()
    {
        PlayerPrefs.SetFloat("MouseSensitivity", sensitivitySlider.value);
    }
    public void UpdateMusic()
    {
        float volume = musicSlider.value;
        PlayerPrefs.SetFloat("MusicVolume", volume);
        // The null check skips the broadcast when nothing has subscribed to the event.
        if (onMusicVolume != null)
        {
            onMusicVolume(volume);
        }
    }
    public void UpdateSound()
    {
        float volume = soundSlider.value;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        if (onSoundVolume != null)
        {
            onSoundVolume(volume);
        }
    }
    public void CloseSettings()
    {
        SoundController.Instance.PlayClickSound();
        this.gameObject.SetActive(false);
    }
}
