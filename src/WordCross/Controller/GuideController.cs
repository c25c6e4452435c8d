using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Controller
{
	/// <summary>
	/// One-based levels from which the game's buttons show.
	/// </summary>
	[System.Serializable]
	public class GuideConfig
	{
		public int adMissionLevel;
		public int hintMissionLevel;
		public int lighMissionLevel;
		public int specMissionLevel;
		public int stirMissionLevel;
	}

	/// <summary>
	/// Runs the guides, one at a time, each once: the first unfinished item due at the current level
	/// starts on level load; EXTRA_WORD starts with the first bonus word found. Its handler says
	/// when it ends; then it is saved as finished.
	/// </summary>
	public class GuideController : MonoBehaviour
	{
		public GuideConfig config;
		public GuideItem[] items;
		public GameObject panel;
		public Text text;
		public Transform finger;

		Dictionary<GuideType, GuideHandler> handlers;
		GuideHandler current;

		void Awake()
		{
			handlers = new Dictionary<GuideType, GuideHandler>();
			handlers[GuideType.PLAY] = new PlayGuideHandler(this);
			handlers[GuideType.DICT] = new DictGuideHandler(this);
			handlers[GuideType.HINT] = new TextGuideHandler(this, GuideType.HINT);
			handlers[GuideType.EXTRA_WORD] = new TextGuideHandler(this, GuideType.EXTRA_WORD);
			handlers[GuideType.NO_AD_REMIND] = new TextGuideHandler(this, GuideType.NO_AD_REMIND);
		}

		public GuideConfig GetGuideConfig()
		{
			return config;
		}

		public void Reload(Mission mission)
		{
			if (current != null)
			{
				return;
			}
			int level = mission.CurrMissionIndex + 1;
			PlayerManager manager = PlayerManager.GetInstance();
			foreach (GuideItem item in items)
			{
				if (item.type == GuideType.EXTRA_WORD || item.level > level || manager.IsGuideFinished(item.type))
				{
					continue;
				}
				if (item.type == GuideType.NO_AD_REMIND && manager.GetPlayer().NoAds)
				{
					continue;
				}
				StartGuide(item);
				return;
			}
		}

		public void HandleOnSubmitWord(string word)
		{
			if (current != null && current.HandleOnSubmitWord(word))
			{
				Finish(current);
			}
		}

		public void HandleOnAnswerExtraWord(string word)
		{
			if (current != null)
			{
				return;
			}
			int level = MissionManager.GetInstance().GetCurrMissionIndex() + 1;
			foreach (GuideItem item in items)
			{
				if (item.type == GuideType.EXTRA_WORD && item.level <= level && !PlayerManager.GetInstance().IsGuideFinished(item.type))
				{
					StartGuide(item);
					return;
				}
			}
		}

		/// <summary>
		/// The guide panel's tap closes a guide that only shows text.
		/// </summary>
		public void Close()
		{
			if (current is TextGuideHandler)
			{
				Finish(current);
			}
		}

		void StartGuide(GuideItem item)
		{
			Debug.Log("Guide start:" + item.type);
			current = handlers[item.type];
			current.Load(item);
		}

		public void ShowText(string content)
		{
			text.text = content;
			panel.SetActive(true);
		}

		public void Finish(GuideHandler handler)
		{
			Debug.Log("Guide finished:" + handler.GetGuideType());
			PlayerManager.GetInstance().MarkGuideFinished(handler.GetGuideType());
			panel.SetActive(false);
			finger.gameObject.SetActive(false);
			current = null;
		}
	}
}
