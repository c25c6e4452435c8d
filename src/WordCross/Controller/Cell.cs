using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Toybox.Common;

namespace WordCross.Controller
{
	/// <summary>
	/// One square of the grid. The letter is hidden until the cell is shown by an answer or a
	/// hint. A tap raises OnSelectCellEvent (the dictionary listens to it).
	/// </summary>
	public class Cell : MonoBehaviour
	{
		public static Action<Cell> OnSelectCellEvent;

		public Text letterText;
		// On while the letter was shown by a hint and its word is not answered yet.
		public GameObject hintMark;
		// Dictionary choice.
		public GameObject selectedMark;
		// Lifted above the dictionary or guide overlay.
		public GameObject specMark;
		// Part of the word the play guide points at.
		public GameObject guideMark;

		public CellPosition _CellPosition;
		// The star buried in this cell, removed when the cell is shown.
		public GameObject starbuf;

		public bool DictSelected { get; set; }

		Transform parent;
		Vector3 position;
		Vector3 scale;
		bool finished;

		void Start()
		{
			GetComponent<Button>().onClick.AddListener(OnClickCell);
		}

		public void Init(CellPosition pos, string letter, Transform parent, Vector3 position, Vector3 scale)
		{
			_CellPosition = pos;
			this.parent = parent;
			this.position = position;
			this.scale = scale;
			letterText.text = letter.ToUpper();
			letterText.gameObject.SetActive(false);
		}

		void OnClickCell()
		{
			if (OnSelectCellEvent != null)
			{
				OnSelectCellEvent(this);
			}
		}

		public bool IsFinished()
		{
			return finished;
		}

		public void ShowImmediate()
		{
			finished = true;
			letterText.gameObject.SetActive(true);
		}

		/// <summary>
		/// The letter pops in; the returned tween is placed in the caller's sequence.
		/// </summary>
		public Tween Show(bool hint)
		{
			finished = true;
			hintMark.SetActive(hint);
			if (starbuf != null)
			{
				Destroy(starbuf);
				starbuf = null;
			}
			letterText.gameObject.SetActive(true);
			letterText.transform.localScale = Vector3.zero;
			return letterText.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
		}

		public void Hint()
		{
			Show(true);
		}

		public void HintLightning()
		{
			Show(true);
		}

		public void SetCellSelected()
		{
			DictSelected = true;
			selectedMark.SetActive(true);
		}

		public void UnSelectCell()
		{
			DictSelected = false;
			selectedMark.SetActive(false);
		}

		public void SetCellSpecStateEnable()
		{
			specMark.SetActive(true);
		}

		public void SetCellSpecStateDisable()
		{
			specMark.SetActive(false);
			UnSelectCell();
		}

		public void MarkAsGuide()
		{
			specMark.SetActive(true);
		}

		public void ClearGuide()
		{
			specMark.SetActive(false);
		}

		public void MarkForPlayGuide()
		{
			guideMark.SetActive(true);
		}

		public void ResetPlayGuide()
		{
			guideMark.SetActive(false);
		}

		/// <summary>
		/// Shrinks away after delay seconds; ResetPosition brings it back.
		/// </summary>
		public void Fall(float delay)
		{
			transform.DOScale(0f, 0.3f).SetDelay(delay).SetEase(Ease.InBack);
		}

		public void ResetPosition()
		{
			transform.SetParent(parent, false);
			transform.localPosition = position;
			transform.localScale = scale;
		}
	}
}
