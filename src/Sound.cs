using UnityEngine;
using WordCross.Model;

/// <summary>
/// Sound effects: one clip per Common sound and one per letter pick on the wheel, played on one
/// AudioSource, muted by the sound setting.
/// </summary>
public class Sound : MonoBehaviour
{
    public enum Common
    {
        Button, Stir, AnswerWrong, AnswerCorrect, Extra
    }

    /// <summary>
    /// One sound per letter picked in a swipe, rising with each pick; the wheel holds up to seven
    /// letters.
    /// </summary>
    public enum Letter
    {
        Letter1, Letter2, Letter3, Letter4, Letter5, Letter6, Letter7
    }

    public static Sound instance;

    public AudioSource audioSource;
    // Indexed by the enum values above.
    public AudioClip[] commonClips;
    public AudioClip[] letterClips;

    void Awake()
    {
        instance = this;
    }

    public void UpdateSetting()
    {
        audioSource.mute = !SettingManager.GetInstance().IsSoundEnable();
    }

    public void PlayCommon(Common sound)
    {
        audioSource.PlayOneShot(commonClips[(int)sound]);
    }

    public void PlayButton(Letter letter)
    {
        audioSource.PlayOneShot(letterClips[(int)letter]);
    }
}
