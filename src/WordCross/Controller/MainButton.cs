/*
 * Sends a button's click to MainController according to its ButtonType field, set per button on
 * the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
    public class MainButton : MonoBehaviour
    {
        public ButtonType type;
        void Start()
        {
            var button = GetComponent<Button>();
            // The listener is added once in Start, but type is read at click time, so later
            // changes to it still take effect.
            button.onClick.AddListener(TaskOnClick);
        }

        void TaskOnClick()
        {
            switch (type)
            {
                case ButtonType.EXTRA:
                    MainController.instance.ShowExtraDialog();
                    break;
                case ButtonType.THEME:
                    MainController.instance.ShowThemeDialog();
                    break;
                // SETTING, BACK and unknown types do nothing on click.
                case ButtonType.SETTING:
                    break;
                case ButtonType.FRINED:
                    MainController.instance.AskFriends();
                    break;
                case ButtonType.BACK:
                    break;
                default:
                    break;
            }
        }
    }
}
