/*
 * Plays effects by index into sounds on a single effects source. Awake mutes or unmutes both
 * sources from the saved SoundToggle setting, which defaults to on.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    // Indices into sounds
    public enum SFX { ButtonTap = 0 }

    public List<AudioClip> sounds;
    public AudioSource backgroundSource;
    public AudioSource fxSource;

    void Awake()
    {
        instance = this;
        ToggleSound(PlayerPrefs.GetInt("SoundToggle", 1) == 1);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlaySFX(0);
        }
    }

    public void PlaySFX(int sfxId)
    {
        if (fxSource)
        {
            // Assigning a new clip and playing restarts the source, cutting off any effect still
            // sounding.
            fxSource.clip = sounds[sfxId];
            fxSource.Play();
        }
    }

    public void ToggleSound(bool isOn)
    {
        backgroundSource.mute = !isOn;
        fxSource.mute = !isOn;
    }
}
