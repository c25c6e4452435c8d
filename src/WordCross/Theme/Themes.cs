using System;
using UnityEngine;
using WordCross.Model;

namespace WordCross.Theme
{
    /// <summary>
    /// Holds one ThemeObject per ThemeType (themes is indexed by the type's value); the current one
    /// is the theme saved in the settings.
    /// </summary>
    public class Themes : MonoBehaviour
    {
        public static Themes instance;

        public static event Action<int, ThemeObject> OnThemeChangeEvent;

        public ThemeObject[] themes;

        void Awake()
        {
            instance = this;
        }

        public ThemeObject GetCurrTheme()
        {
            return themes[SettingManager.GetInstance().GetThemeType()];
        }

        /// <summary>
        /// Saves the choice, then every listener rebuilds with the new theme.
        /// </summary>
        public void ChangeTheme(ThemeType type)
        {
            Debug.Log("ChangeTheme:" + type);
            SettingManager.GetInstance().UpdateThemeType(type);
            if (OnThemeChangeEvent != null)
            {
                OnThemeChangeEvent((int)type, themes[(int)type]);
            }
        }
    }
}
