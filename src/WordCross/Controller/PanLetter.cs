/*
 * One letter tile on the wheel. It displays its letter in upper case, tilts its inner tile by a
 * small random angle, and fires animator triggers for the jump and shake reactions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Toybox.Common;
using WordCross.Model;

namespace WordCross.Controller
{
	public class PanLetter : MonoBehaviour {

		public Text rText;

		public Transform panLetterTransform;
		private string _Content;

        private Animator animator;

        public void Start()
        {
            // The animator sits on the inner tile transform, not on this object, and is fetched
            // once.
            animator = panLetterTransform.GetComponent<Animator>();
        }

		public void SetLetterContent(string content, float scale, Transform parent)
		{
			_Content = content;

			if (rText != null) {
				rText.text = content.ToUpper ();
			}
			// Integer Random.Range excludes the maximum, so the tilt is a whole number of degrees
			// from -10 to 9. Only the inner tile turns, leaving the placement transform untouched.
			panLetterTransform.localRotation = Quaternion.Euler (new Vector3 (0, 0, Random.Range (-10, 10)));
			transform.SetParent (parent);
			// The pan sets the local position right after this, so only scale is set here.
			transform.localScale = new Vector3 (scale, scale, scale);
		}

		public void Jump()
		{
            animator.SetTrigger("flag_jump");
        }

        public void Shake()
        {
            animator.SetTrigger("flag_shake");
        }
	}
}
