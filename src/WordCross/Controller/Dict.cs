/*
 * Runs the dictionary hint mode: the dictionary button toggles a view that reparents every
 * unfinished word cell onto a temp layer above a background, lets the player pick a word, and
 * confirms it through MissionManager and MainController. Cell picks arrive through
 * Cell.OnSelectCellEvent and are ignored unless the view is open. Optional guide callbacks from
 * BindGuide replace the default selection and prompt text, and are cleared by CloseGuide after a
 * confirmed word. Closing returns cells to the word region, restores the button's layer and raises
 * the dialog-close event.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;
using WordCross.Dialog;

namespace WordCross.Controller
{
    public class Dict : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other code can reach the active Dict.
        /// </summary>
        public static Dict instance;
        public GameObject background;
        public Transform dictButton;
        public Button confirmButton;
        public Button cancelsButton;
        public Text description;
        public WordRegion wordRegion;
        /// <summary>
        /// Parent used while the view is open to lift cells and the dict button above the
        /// background.
        /// </summary>
        public Transform temp;

        private bool guideMode;
        private Action guideOpenAction;
        private Action guideSelectedAction;
        private Action guideClosedCallback;

        /// <summary>
        /// Cells moved to temp by ShowWordRegion; HideWordRegion needs this list to put them back.
        /// </summary>
        private List<Cell> cells = new List<Cell>();

        /// <summary>
        /// True while the view is open; gates cell selection and tells OnClick which way to toggle.
        /// </summary>
        private bool running;
        private LayerComponent dictButtonComponent;
        private string currSelectedWord;

        public void Awake()
        {
            instance = this;

            // Wraps dictButton so ShowWordRegion can move it onto temp and HideWordRegion can
            // return it with TurnBack.
            dictButtonComponent = new LayerComponent(dictButton);
        }

        public void OnEnable()
        {
            Cell.OnSelectCellEvent += HandleOnSelectCellEvent;
        }

        public void OnDisable()
        {
            Cell.OnSelectCellEvent -= HandleOnSelectCellEvent;
        }
        /// <summary>
        /// Preselects the word region's default word when the view opens without a guide, so
        /// Confirm works without a tap.
        /// </summary>
        private void DefaultSelectCell()
        {
            this.currSelectedWord = wordRegion.ShowDictWithDefault();
            this.confirmButton.gameObject.SetActive(true);
            this.cancelsButton.gameObject.SetActive(true);

            if (guideSelectedAction != null)
            {
                this.guideSelectedAction();
            }
            else
            {
                this.description.text = "Confirm your choice";
                this.description.gameObject.SetActive(true);
            }

        }

        private void HandleOnSelectCellEvent(Cell aCell)
        {
            if (!running)
            {
                return;
            }

            this.currSelectedWord = wordRegion.ShowDictWithCell(aCell);
            this.confirmButton.gameObject.SetActive(true);
            this.cancelsButton.gameObject.SetActive(true);

            if (guideSelectedAction != null)
            {
                this.guideSelectedAction();
            }
            else
            {
                this.description.text = "Confirm your choice";
                this.description.gameObject.SetActive(true);
            }
        }

        public void OnClick()
        {
            if (running)
            {
                HideWordRegion();
            }
            else
            {
                ShowWordRegion();
            }
        }

        public void HideWordRegion()
        {
            running = false;
            foreach (Cell cell in cells)
            {
                // worldPositionStays true keeps each cell where it is on screen while changing its
                // parent.
                cell.transform.SetParent(this.wordRegion.transform, true);
                cell.SetCellSpecStateDisable();
            }
            cells.Clear();

            this.background.SetActive(false);
            this.dictButtonComponent.TurnBack();
			
			if (Dialog.Dialog.OnCloseDialogEvent != null)
			{
				Dialog.Dialog.OnCloseDialogEvent();
			}
        }

        public void ShowWordRegion()
        {
            this.running = true;

            // Cleared first so a second open does not hold duplicates of cells.
            cells.Clear();
            var allNotFinishedCells = this.wordRegion.GetAllNotFinishedCells();
            if (allNotFinishedCells != null && allNotFinishedCells.Count > 0)
            {
                cells.AddRange(allNotFinishedCells);
            }

            foreach (Cell cell in cells)
            {
                cell.transform.SetParent(temp, true);
                cell.SetCellSpecStateEnable();
            }

            this.background.SetActive(true);
            this.dictButtonComponent.SetParent(temp);

            if (this.guideOpenAction != null)
            {
                this.guideOpenAction();
            }
            else
            {
                this.DefaultSelectCell();
            }
        }

        public void BindGuide(Action guideOpenAction, Action guideSelectedAction, Action guideClosedCallback)
        {
            this.guideMode = true;
            this.guideOpenAction = guideOpenAction;
            this.guideSelectedAction = guideSelectedAction;
            this.guideClosedCallback = guideClosedCallback;
        }

        public void CloseGuide()
        {
            this.guideSelectedAction = null;

            if (this.guideClosedCallback != null)
            {
                this.guideClosedCallback();
            }

            this.guideMode = false;
            this.guideOpenAction = null;
            this.guideSelectedAction = null;
            this.guideClosedCallback = null;
        }

        public void CancelOperate()
        {
            this.HideWordRegion();
        }

        public void ConfirmWordWithDict()
        {
            // Nothing selected yet: nothing to confirm, and the view stays open.
            if (string.IsNullOrEmpty(this.currSelectedWord))
            {
                return;
            }

            // If MissionManager refuses the word, the view stays open and nothing is applied.
            bool success = MissionManager.GetInstance().EnableRock(this.currSelectedWord);
            if (!success)
            {
                return;
            }

            MainController.instance.Rock(this.currSelectedWord);
            this.HideWordRegion();

            // The guide is closed only once a word is actually confirmed, not on cancel.
            if (guideMode)
            {
                this.CloseGuide();
            }
        }

        /// <summary>
        /// Hides only the background; cells and the button stay wherever they are.
        /// </summary>
        public void TapToContinue()
        {
            this.background.SetActive(false);

            if (Dialog.Dialog.OnCloseDialogEvent != null)
            {
                Dialog.Dialog.OnCloseDialogEvent();
            }
        }
    }
}
