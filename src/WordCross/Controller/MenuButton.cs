/*
 * Swaps its Image sprite between selected and normal, mirroring the state in IsSelected, and can
 * activate a related panel. Start resets it to unselected.
 */
using UnityEngine;

namespace WordCross.Controller {
    public class MenuButton : MonoBehaviour {

        public Sprite selectBk;
        public Sprite normalBk;

        public Transform relatePanel;

        public bool IsSelected { get; set; }

        public void Start() {
            UnSelect();
        }

        public void Selected() {

            IsSelected = true;

            GetComponent<UnityEngine.UI.Image>().sprite = selectBk;
        }

        public void OpenRelatePanel() {
            // With no related panel assigned, opening does nothing.
            if (relatePanel == null) {
                return;
            }
            relatePanel.gameObject.SetActive(true);
        }

        public void UnSelect() {
            IsSelected = false;

            GetComponent<UnityEngine.UI.Image>().sprite = normalBk;
        }

    }
}
