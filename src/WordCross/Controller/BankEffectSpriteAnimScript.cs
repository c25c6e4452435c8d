using UnityEngine;
using UnityEngine.UI;

namespace WordCross.Controller
{
	/// <summary>
	/// A sprite animation over the bank: once enabled it shows its frames one after another, then
	/// hides itself.
	/// </summary>
	public class BankEffectSpriteAnimScript : MonoBehaviour
	{
		public Image image;
		public Sprite[] frames;
		public float frameTime;

		float time;

		void OnEnable()
		{
			time = 0f;
		}

		void Update()
		{
			int frame = (int)(time / frameTime);
			if (frame >= frames.Length)
			{
				gameObject.SetActive(false);
				return;
			}
			image.sprite = frames[frame];
			time += Time.deltaTime;
		}
	}
}
