using UnityEngine;

namespace WordCross.Dialog
{
    /// <summary>
    /// Opens dialogs from their prefabs; dialogPrefabs is indexed by the DialogType value (a slot
    /// may be empty for a type never shown). Dialogs are made under this object.
    /// </summary>
    public class DialogController : MonoBehaviour
    {
        public static DialogController instance;

        public Dialog[] dialogPrefabs;
        public Dialog current;

        void Awake()
        {
            instance = this;
        }

        public void ShowDialog(DialogType type, DialogShow show)
        {
            // Only REPLACE_CURRENT is used; any other mode opens the new dialog over the current one.
            if (show == DialogShow.REPLACE_CURRENT && current != null)
            {
                current.Close();
            }

            current = Instantiate(dialogPrefabs[(int)type], transform);
            current.dialogType = type;
            current.gameObject.SetActive(true);
            Debug.Log("ShowDialog:" + type);

            if (Dialog.OnStartDialogEvent != null)
            {
                Dialog.OnStartDialogEvent();
            }
        }
    }
}
