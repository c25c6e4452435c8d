/*
 * Drives a slide-out side menu whose buttons are addressed by casting MenuType to an index, so the
 * buttons array order must match that enum. Show closes every panel, opens settings, enables a
 * tap-to-close mask, slides the menu to x 750 and pops the buttons in one by one. Hide shrinks the
 * buttons, slides back to x 0 and can run a callback when the slide ends. Both raise the shared
 * dialog start and close events. Button clicks funnel through ClickButton, which toggles selection
 * and gates the rank panel behind login.
 */
using UnityEngine;
using WordCross.Model;
using System.Collections;
using WordCross.Plugin;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using WordCross.Entity;
using WordCross.Dialog;

namespace WordCross.Controller
{
    public class MenuController : MonoBehaviour
    {
        public GameObject mask;
        public MenuButton[] buttons;

        public RankPanel rankPanel;
        public SettingPanel settingPanel;
        public DailyRewardPanel dailyRewardPanel;
        public FacebookLoginPanel facebookLoginPanel;
        public ThemePanel themePanel;

        /// <summary>
        /// Static handle assigned in Awake, so it points at whichever instance woke last.
        /// </summary>
        public static MenuController instance;

        protected void Awake()
        {
            instance = this;
            // A tap on the mask closes the menu. The mask starts inactive, and only Show turns it
            // on.
            mask.GetComponent<Button>().onClick.AddListener(delegate
            {
                Hide();
            });
            mask.SetActive(false);
        }

        public void OnEnable()
        {
            // The subscription is added here and removed in OnDisable, so the static event holds
            // no handler for a disabled menu.
            PlayerManager.OnReloadPlayerEvent += HandleOnReloadPlayerEvent;
        }

        public void OnDisable()
        {
            PlayerManager.OnReloadPlayerEvent -= HandleOnReloadPlayerEvent;
        }


        private void HandleOnReloadPlayerEvent(PlayerEntity player)
        {
        }

        /// <summary>
        /// The daily reward button stays hidden while the mission index is below 7: index 6 hides
        /// it and index 7 shows it.
        /// </summary>
        public void ReloadMission(int currMissionIndex)
        {
            if (currMissionIndex < 7)
            {
                buttons[(int)MenuType.DAILY].gameObject.SetActive(false);
            }
            else
            {
                buttons[(int)MenuType.DAILY].gameObject.SetActive(true);
            }
        }

        public void Show()
        {
            // Reset comes first so that only the settings panel and its button end up active.
            ResetAllComponents();
            buttons[(int)MenuType.SETTING].Selected();
            settingPanel.gameObject.SetActive(true);
            mask.SetActive(true);

            (transform as RectTransform).DOAnchorPosX(750, 0.4f);

            // Every button is shrunk to zero before the staggered scale-up below.
            foreach (MenuButton button in buttons)
            {
                button.transform.localScale = Vector2.zero;
            }

            float delay = 0;
            foreach (MenuButton button in buttons)
            {
                // The n-th button starts growing at 0.4 + 0.04·n seconds, for example 0.52 s for
                // the third, so buttons appear only after the 0.4 s slide.
                delay += 0.04f;
                button.transform.DOScale(Vector2.one, 0.2f).SetDelay(0.4f + delay);
            }

            if (Dialog.Dialog.OnStartDialogEvent != null)
            {
                Dialog.Dialog.OnStartDialogEvent();
            }
        }

        /// <summary>
        /// Same as Hide(null): no callback runs after the slide.
        /// </summary>
        public void Hide()
        {
            Hide(null);
        }

        /// <summary>
        /// Buttons shrink with 0.04 s steps and no initial delay while the menu slides home. The
        /// mask switches off at once, but the callback waits for the slide to finish.
        /// </summary>
        public void Hide(Action action = null)
        {
            float delay = 0;
            foreach (MenuButton button in buttons)
            {
                delay += 0.04f;
                button.transform.DOScale(Vector2.zero, 0.2f).SetDelay(delay);
            }

            (transform as RectTransform).DOAnchorPosX(0, 0.4f).OnComplete(delegate
            {
                if (action != null)
                {
                    action();
                }
            });
            mask.SetActive(false);

            if (Dialog.Dialog.OnCloseDialogEvent != null)
            {
                Dialog.Dialog.OnCloseDialogEvent();
            }
        }

        public void ClickMainPanel()
        {

        }

        public void ClickRankPanel()
        {
            ClickButton(MenuType.RANK);
        }

        public void ClickSettingPanel()
        {
            ClickButton(MenuType.SETTING);
        }

        public void ClickDailyRewardPanel()
        {
            ClickButton(MenuType.DAILY);
        }

        public void ClickThemePanel()
        {
            ClickButton(MenuType.THEME);
        }

        public void FacebookLogin()
        {
            FacebookController.instance.LoginWithFacebook();
            // The menu closes right after the login request starts.
            Hide();
        }

        public void FacebookInvite()
        {
            FacebookPlugin.GetInstance().Invite();
        }

        public void FacebookShare()
        {
            FacebookPlugin.GetInstance().Share();
        }

        System.Collections.IEnumerator CROneStepSharing()
        {
            yield return new WaitForEndOfFrame();
            EasyMobile.MobileNativeShare.ShareScreenshot(300, 300, 100, 100, "EM_OneStepScreenshot", "aaaa", "bbb");
        }

        /// <summary>
        /// A null slot in the buttons array makes the click a no-op.
        /// </summary>
        private void ClickButton(MenuType type)
        {
            MenuButton button = buttons[(int)type];
            if (button == null)
                return;

            // Tapping a selected button unselects it and closes the menu.
            if (button.IsSelected)
            {
                button.UnSelect();
                Hide();
                return;
            }

            // Without login, the rank button is selected but the Facebook login panel opens
            // instead of the rank panel.
            if (type == MenuType.RANK && !AccountManager.GetInstance().Logined())
            {
                ResetAllComponents();
                button.Selected();
                facebookLoginPanel.gameObject.SetActive(true);
                return;
            }

            // All other panels close before the button opens its own panel, so at most one is
            // visible.
            ResetAllComponents();
            button.Selected();
            button.OpenRelatePanel();
        }

        /// <summary>
        /// Hides all five panels and unselects every non-null button. Both Show and ClickButton
        /// rely on this before selecting one.
        /// </summary>
        private void ResetAllComponents()
        {
            rankPanel.gameObject.SetActive(false);
            settingPanel.gameObject.SetActive(false);
            dailyRewardPanel.gameObject.SetActive(false);
            facebookLoginPanel.gameObject.SetActive(false);
            themePanel.gameObject.SetActive(false);

            for (int i = 0; i < buttons.Length; i++)
            {
                MenuButton button = buttons[i];
                if (button != null)
                {
                    button.UnSelect();
                }
            }
        }
    }
}
