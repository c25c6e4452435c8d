using UnityEngine;
using WordCross.Theme;

namespace WordCross.Controller
{
	/// <summary>
	/// One theme in the theme panel; a tap switches to it when the player owns it.
	/// </summary>
	public class ThemePanelItem : MonoBehaviour
	{
		public ThemeType theme;
		public GameObject lockObject;

		bool unlocked;

		public void Unlock()
		{
			unlocked = true;
			lockObject.SetActive(false);
		}

		public void Locked()
		{
			unlocked = false;
			lockObject.SetActive(true);
		}

		public void OnClick()
		{
			if (!unlocked)
			{
				Debug.Log("Theme locked:" + theme);
				return;
			}
			Themes.instance.ChangeTheme(theme);
		}
	}
}
