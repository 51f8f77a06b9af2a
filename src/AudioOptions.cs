/*
 * Applies the stored mute settings at startup and flips them on request. The "Music" and "Sound"
 * keys hold true when muted. Muting music pauses this object's AudioSource, while muting sound
 * sets the global AudioListener volume to 0. Toggles store the inverted value and flush it at
 * once.
 */
using UnityEngine;

public class AudioOptions : MonoBehaviour //pornirea si oprirea Audio-ului
{
    // Use this for initialization
    void Start()
    {
        onSoundStart();
        onMusicStart();
    }

    public void stopMusic()
    {
        audio.Pause();
    }

    public void playMusic()
    {
        audio.Play();
    }

    public void toggleMusic()
    {
        // A false flag means music is playing now, so the toggle pauses it and stores true.
        bool check = PreviewLabs.PlayerPrefs.GetBool("Music");
        
        if (!check) //daca e mutul-
        {
            stopMusic();
            PreviewLabs.PlayerPrefs.SetBool("Music", true);
        }
        else
        {
            playMusic();
            PreviewLabs.PlayerPrefs.SetBool("Music", false);
        }
        
        // Flush writes the change to storage immediately instead of waiting.
        PreviewLabs.PlayerPrefs.Flush();
    }

    public void onMusicStart()
    {
        bool check = PreviewLabs.PlayerPrefs.GetBool("Music");

        if (check) //daca e mutul-
        {
            stopMusic();
        }
        else
        {
            playMusic();
        }        
    }

    public void toggleSound()
    {
        bool check = PreviewLabs.PlayerPrefs.GetBool("Sound");

        if (!check) //daca e mutul- change
        {
            // AudioListener.volume scales all audio, so muting sound also silences the music.
            AudioListener.volume = 0;
            PreviewLabs.PlayerPrefs.SetBool("Sound", true);
        }
        else
        {
            AudioListener.volume = 1;
            PreviewLabs.PlayerPrefs.SetBool("Sound", false);
        }
        
        PreviewLabs.PlayerPrefs.Flush();
    }

    public void onSoundStart()
    {
        bool check = PreviewLabs.PlayerPrefs.GetBool("Sound");

        if (check) //daca e mutul
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
}
