using System;
using UnityEngine;

namespace WordCross.Dialog
{
    /// <summary>
    /// Base of every dialog. DialogController instantiates the prefab and raises OnStartDialogEvent;
    /// Close destroys it and raises OnCloseDialogEvent. A prefab with no code of its own (theme,
    /// rank, guide, how to play) uses this class as it is.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public static Action OnStartDialogEvent;
        public static Action OnCloseDialogEvent;

        public DialogType dialogType;

        // Hooks for the subclasses; Unity calls them on the dialog object.
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        public void Close()
        {
            if (DialogController.instance.current == this)
            {
                DialogController.instance.current = null;
            }
            Destroy(gameObject);
            Debug.Log("CloseDialog:" + dialogType);

            if (OnCloseDialogEvent != null)
            {
                OnCloseDialogEvent();
            }
        }
    }
}
