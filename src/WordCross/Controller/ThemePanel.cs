/*
 * Refreshes a theme picker each time it is enabled or a theme change is raised. It moves the
 * selection marker under the item at the saved theme index, unlocks items whose theme value is in
 * the player's unlocked set, and locks the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Theme;
using WordCross.Model;

namespace WordCross.Controller {
	public class ThemePanel : MonoBehaviour {

		public Transform selected;
		public ThemePanelItem[] items;

		void Reload(){
			int index = SettingManager.GetInstance ().GetThemeType ();
			// The saved theme type is used directly as an array index, so items must be ordered by
			// theme type and cover every value that can be stored.
			selected.SetParent (items [index].transform, false);

			HashSet<int> unlockedThemes = PlayerManager.GetInstance ().GetThemeStates ();
			for (int i = 0; i < items.Length; i++) {
				if (unlockedThemes.Contains ((int)items [i].theme)) {
					items [i].Unlock ();
				} else {
					items [i].Locked ();
					// Locked items are pushed to the end of the layout; items keeps its array
					// order, so the index used above is unaffected.
					items [i].transform.SetAsLastSibling ();
				}
			}
		}

		public void OnEnable(){
			Reload ();
			Themes.OnThemeChangeEvent += HandleOnThemeChangeEvent;
		}

		public void OnDisable(){
			Themes.OnThemeChangeEvent -= HandleOnThemeChangeEvent;
		}

		public void HandleOnThemeChangeEvent (int type, ThemeObject theme){
			Reload ();
		}

	}
}
