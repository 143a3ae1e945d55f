/*
 * Keeps the sound and music sliders in step with SoundManager's global volumes, the saved
 * PlayerPrefs values and the on/off icons. Awake loads the saved volumes, defaulting to 1, into
 * the sliders and then hooks both sliders to one sync method. The mute buttons switch a slider
 * between 0 and its last non-zero value. Instance returns the component already in the scene, or
 * else creates one on a new GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    private static SettingsManager instance;


    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
                if (instance == null)
                {
                    instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
                }
            }
            return instance;
        }
    }


    [Header("GUI")]
    public Slider soundSlider;
    public GameObject SoundsOnImage;
    public GameObject SoundsOffImage;

    public Slider musicSlider;
    public GameObject MusicOnImage;
    public GameObject MusicOffImage;

    public Text licensesText;

    void Awake()
    {
        // A manager that Instance made has no GUI to load into.
        if (soundSlider == null || musicSlider == null)
            return;

        LoadPlayerPrefs();

        soundSlider.onValueChanged.AddListener((a) => { OnSoundValueChanged(); });
        // Both sliders share one handler, and it writes both volumes, so a change to either slider
        // saves both.
        musicSlider.onValueChanged.AddListener((a) => { OnSoundValueChanged(); });
    }

    /// <summary>
    /// Each field holds the last non-zero volume, which the mute buttons restore when the slider is
    /// at 0. Both start at 0, so unmuting before any mute leaves the slider at 0.
    /// </summary>
    private float savedMusicV, savedSoundV;
    void OnSoundValueChanged()
    {
        SoundManager.globalSoundsVolume = soundSlider.value;
        SoundManager.globalMusicVolume = musicSlider.value;
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);


        SoundsOnImage.SetActive(soundSlider.value > 0);
        SoundsOffImage.SetActive(soundSlider.value == 0);

        MusicOnImage.SetActive(musicSlider.value > 0);
        MusicOffImage.SetActive(musicSlider.value == 0);
    }

    public void OnButtonMuteMusic()
    {
        if (musicSlider.value != 0 )
        {
            savedMusicV = musicSlider.value;
            musicSlider.value = 0;
        }
        else
        {
            musicSlider.value = savedMusicV;
        }
        // Changing the slider value already fires the listener. This call also covers the case
        // where the value does not change, such as restoring 0.
        OnSoundValueChanged();
    }

    public void OnButtonMuteSounds()
    {
        if (soundSlider.value != 0)
        {
            savedSoundV = soundSlider.value;
            soundSlider.value = 0;
        }
        else
        {
            soundSlider.value = savedSoundV;
        }
        OnSoundValueChanged();
    }


    void LoadPlayerPrefs()
    {
        // Awake adds the listeners only after this method runs, so setting the values here
        // triggers no handler. The sync is therefore called explicitly below.
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1f);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1f);
        OnSoundValueChanged();
    }
}
