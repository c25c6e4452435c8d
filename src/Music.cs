/*
 * Keeps one global handle to the scene's music source. It mutes or unmutes that source from the
 * player's music setting, and fades out whatever is playing before it starts the assigned clip on
 * a loop at a fixed volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WordCross.Model;

public class Music : MonoBehaviour {
    public AudioSource audioSource;
    
    public static Music instance;
    
    public AudioClip music;
    
    

    void Awake () {
        instance = this;
    }

    public void UpdateSetting()
    {
        bool musicEnabled = SettingManager.GetInstance().IsMusicEnable();

        if (musicEnabled)
        {
            audioSource.mute = false;
        }
        else
        {
            audioSource.mute = true;
        }
        
    }

    /// <summary>
    /// Runs as a coroutine, so the fade spreads over several frames and the swap happens once it
    /// ends.
    /// </summary>
    public void PlayMusic()
    {
        StartCoroutine(PlayNewMusic());
    }
    
    
    
    private IEnumerator PlayNewMusic()
    {
        // Lowers the volume by 0.02 every 0.1 s. Starting from 0.1, that takes five steps, about
        // half a second, before the clip is swapped.
        while (audioSource.volume >= 0.01f)
        {
            audioSource.volume -= 0.02f;
            yield return new WaitForSeconds(0.1f);
        }

        audioSource.Stop();
        audioSource.clip = music;
        audioSource.Play();
        audioSource.volume = 0.1f;
        audioSource.loop = true;
    }
    
}
