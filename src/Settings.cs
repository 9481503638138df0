/*
 * Links a music slider and toggle to the MasterMusic parameter of an audio mixer and stores the
 * value in PlayerPrefs under MusicSettings. Setting MusicVolume raises MusicValueChanged, which
 * writes the mixer. The volume field is static, so it carries across instances; Awake loads the saved
 * volume and puts it back on the slider.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public AudioMixerGroup mixerGroup;

    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Toggle _musicOnToggle;

    private static float _musicVolume;

    private bool _isMusicOn;

    public event Action<float> MusicValueChanged;
    public float MusicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            // A volume equal to the slider minimum counts as muted and unticks the toggle; any
            // other value ticks it.
            if (value == _musicSlider.minValue)
            {
                IsMusicOn = false;
            }
            else
            {
                IsMusicOn = true;
            }

            _musicVolume = value;
            MusicValueChanged?.Invoke(_musicVolume);
        }
    }

    public bool IsMusicOn
    {
        get
        {
            return _isMusicOn;
        }
        set
        {
            _isMusicOn = value;
            if (value)
            {
                _musicOnToggle.isOn = true;
            }
            else
            {
                _musicOnToggle.isOn = false;
            }
        }
    }
    private void Awake()
    {
        MusicValueChanged += OnMusicVolumeValueChanged;
        // Reads the saved volume before the slider write below saves over it.
        LoadSetting();
        _musicSlider.value = _musicVolume;

    }
    private void OnDestroy()
    {
        MusicValueChanged -= OnMusicVolumeValueChanged;
    }
    public void ToggleMusic(bool isMusicEnabled)
    {
        if (isMusicEnabled)
        {
            // Turning music on jumps to the slider maximum rather than restoring an earlier level.
            _musicSlider.value = _musicSlider.maxValue;
        }
        else
        {
            _musicSlider.value = _musicSlider.minValue;
        }
    }

    public void SliderMusic(float musicSettings)
    {
        MusicVolume = musicSettings;
        PlayerPrefs.SetFloat("MusicSettings", MusicVolume);
    }

    public void LoadSetting()
    {
        // Leaves the volume unchanged when nothing has been saved yet.
        if (PlayerPrefs.HasKey("MusicSettings"))
            MusicVolume = PlayerPrefs.GetFloat("MusicSettings");
    }

    private void OnMusicVolumeValueChanged(float volume)
    {
        mixerGroup.audioMixer.SetFloat("MasterMusic", volume);
    }
}
