using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WordCross.Controller
{
	/// <summary>
	/// Pops a word of praise for a combo: words[combo - 1], the last word for higher combos.
	/// </summary>
	public class EncourageController : MonoBehaviour
	{
		public static EncourageController instance;

		public Text text;
		public string[] words;

		void Awake()
		{
			instance = this;
		}

		public void ShowEncourage(int combo)
		{
			text.text = words[Mathf.Clamp(combo, 1, words.Length) - 1];
			text.gameObject.SetActive(true);
			text.transform.localScale = Vector3.zero;

			Sequence sequence = DOTween.Sequence();
			sequence.Append(text.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
			sequence.Insert(1f, text.transform.DOScale(0f, 0.2f));
			sequence.AppendCallback(() => {
				text.gameObject.SetActive(false);
			});
		}
	}
}
