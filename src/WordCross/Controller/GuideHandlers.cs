using DG.Tweening;
using WordCross.Model;

namespace WordCross.Controller
{
	/// <summary>
	/// HINT, EXTRA_WORD, NO_AD_REMIND: show the text; the next word or a tap on it ends it.
	/// </summary>
	public class TextGuideHandler : GuideHandler
	{
		GuideController controller;
		GuideType type;

		public TextGuideHandler(GuideController controller, GuideType type)
		{
			this.controller = controller;
			this.type = type;
		}

		public void Load(GuideItem item)
		{
			controller.ShowText(item.text);
		}

		public bool HandleOnSubmitWord(string word)
		{
			return true;
		}

		public GuideType GetGuideType()
		{
			return type;
		}
	}

	/// <summary>
	/// PLAY: lifts the first open word's cells and moves the finger over its letters on the wheel;
	/// ends when that word is answered.
	/// </summary>
	public class PlayGuideHandler : GuideHandler
	{
		GuideController controller;
		string word;

		public PlayGuideHandler(GuideController controller)
		{
			this.controller = controller;
		}

		public void Load(GuideItem item)
		{
			word = MissionManager.GetInstance().GetUncompleteWords()[0];
			WordRegion.instance.SetWordHighLight(word);
			controller.ShowText(item.text);

			var points = Pan.instance.GetLetterWorldPositions(word);
			if (points.Length == 0)
			{
				return;
			}
			controller.finger.gameObject.SetActive(true);
			controller.finger.position = points[0];
			controller.finger.DOPath(points, 0.4f * points.Length, PathType.CatmullRom);
		}

		public bool HandleOnSubmitWord(string answer)
		{
			if (!string.Equals(word, answer, System.StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			WordRegion.instance.ClearHighLight();
			return true;
		}

		public GuideType GetGuideType()
		{
			return GuideType.PLAY;
		}
	}

	/// <summary>
	/// DICT: shows its text and binds the dictionary: on open the open cells are lifted, a chosen
	/// word shows the text in the dictionary, a confirmed word puts the cells back and ends it.
	/// </summary>
	public class DictGuideHandler : GuideHandler
	{
		GuideController controller;

		public DictGuideHandler(GuideController controller)
		{
			this.controller = controller;
		}

		public void Load(GuideItem item)
		{
			controller.ShowText(item.text);
			Dict.instance.BindGuide(() => {
				WordRegion.instance.ShowForHint2();
			}, () => {
				Dict.instance.description.text = item.text;
				Dict.instance.description.gameObject.SetActive(true);
			}, () => {
				WordRegion.instance.BackForHint2();
				controller.Finish(this);
			});
		}

		public bool HandleOnSubmitWord(string word)
		{
			return false;
		}

		public GuideType GetGuideType()
		{
			return GuideType.DICT;
		}
	}
}
