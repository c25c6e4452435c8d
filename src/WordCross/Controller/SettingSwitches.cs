using UnityEngine;
using WordCross.Model;

namespace WordCross.Controller
{
    /// <summary>
    /// Music, sound and notification switches of the settings panel (menu and setting dialog): a
    /// tap flips the saved setting and applies it; each "on" mark shows while its setting is on.
    /// </summary>
    public class SettingSwitches : MonoBehaviour
    {
        public GameObject musicOn;
        public GameObject soundOn;
        public GameObject notificationOn;

        public void OnEnable()
        {
            Refresh();
        }

        public void SwitchMusic()
        {
            SettingManager.GetInstance().UpdateMusicSetting(!SettingManager.GetInstance().IsMusicEnable());
            Music.instance.UpdateSetting();
            Refresh();
        }

        public void SwitchSound()
        {
            SettingManager.GetInstance().UpdateSoundSetting(!SettingManager.GetInstance().IsSoundEnable());
            Sound.instance.UpdateSetting();
            Refresh();
        }

        public void SwitchNotification()
        {
            SettingManager.GetInstance().UpdateNotificationSetting(!SettingManager.GetInstance().IsNotificationEnable());
            NotifyController.instance.UpdateSetting();
            Refresh();
        }

        void Refresh()
        {
            musicOn.SetActive(SettingManager.GetInstance().IsMusicEnable());
            soundOn.SetActive(SettingManager.GetInstance().IsSoundEnable());
            notificationOn.SetActive(SettingManager.GetInstance().IsNotificationEnable());
        }
    }
}
