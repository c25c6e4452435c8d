using UnityEngine;

namespace WordCross.Dialog
{
    /// <summary>
    /// Opens dialogs from their prefabs; dialogPrefabs is indexed by the DialogType value (a null
    /// slot is a type never shown). Dialogs are made under this object.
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

            Dialog prefab = (int)type < dialogPrefabs.Length ? dialogPrefabs[(int)type] : null;
            if (prefab == null)
            {
                Debug.LogWarning("No dialog prefab for " + type);
                return;
            }

            current = Instantiate(prefab, transform);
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
