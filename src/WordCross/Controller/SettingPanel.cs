/*
 * Shows the Facebook login button only while AccountManager reports no login.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Controller
{
    public class SettingPanel : MonoBehaviour
    {
        public Button facebookLoginButton;

        public void OnEnable()
        {
            // Checked on every enable, so a login made while the panel was hidden is reflected
            // next time it opens.
            if(!AccountManager.GetInstance().Logined())
            {
                facebookLoginButton.gameObject.SetActive(true);
            }
            else
            {
                facebookLoginButton.gameObject.SetActive(false);
            }
        }
    }
}
