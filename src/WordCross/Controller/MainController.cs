/*
 * Runs the play screen for one word-puzzle level. Start fetches the current mission and Enter
 * rebuilds everything for it: board, word region, theme visuals, item buttons, star buff, ads,
 * promotion and menu. Show then slides the buttons in. Player actions (Answer, Hint, Ligh, Rock)
 * go through MissionManager and return a MissionActionResult; the controller plays feedback
 * tweens, then PlayAnimation either opens a spin dialog or calls HandleMissionFinished, which on
 * completion hides the UI and opens a balance dialog whose TapToContinue loads a mission and calls
 * Enter again. The pending flag, copied into rPan, is raised while dialogs are open, the
 * dictionary is in use or a level is finishing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using WordCross.Storage;
using EasyMobile;

using Toybox.Common;

using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;
using WordCross.Theme;
using WordCross.Common;
using WordCross.Dialog;

namespace WordCross.Controller
{
	public class MainController : BaseController
	{
		public RectTransform mainContainer;
		public RectTransform menuContainer;
		public RectTransform guideContainer;
		public Transform canvas;
		public Transform top;
		public Transform buttom;
		public Transform wordRegionLayer;
		public TextPreview textPreview;
		public Pan rPan;
		public WordRegion rWordRegion;
		public UnityEngine.UI.Text title;
		int score;

		// 被打断
		bool pending;

		/// <summary>
		/// Static handle assigned in Awake, so it only points at this controller once Awake has
		/// run.
		/// </summary>
		public static MainController instance;

		/// <summary>
		/// 棋盘游戏背景
		/// </summary>
		UnityEngine.UI.Image backgroundImage;

		/// <summary>
		/// 自己
		/// 操作棋盘的背景
		/// </summary>
		UnityEngine.UI.Image woodBackgroundImage;

		/// <summary>
		/// 背景主题装饰
		/// </summary>
		GameObject gameObjectDecorate;

		/// <summary>
		/// Result of the last finished level, assigned by MissionComplete and read by TapToContinue
		/// and GetMissionResult; it stays null until a level has been completed.
		/// </summary>
		MissionResult missionResult;

		public MenuController menuController;
		public GameObject adButton;

		public BaseMainButton hintButton;
		public BaseMainButton specButton;
		public BaseMainButton lighButton;
		public UnityEngine.UI.Button menuButton;
		public GameObject stirButton;
		public UnityEngine.UI.Text extraText;
		public CurrencyView currency;
		public BankEffectSpriteAnimScript bankEffectSprite;

		public GuideController guideController;

		public ExtraWordsButton extraWordButton;

		public Dict dict;

		/// <summary>
		/// Countdown in seconds to the next idle button animation; holding the primary mouse button
		/// keeps resetting it to 3. It starts at 0, so the first Update already fires one animation
		/// unless the button is held.
		/// </summary>
		float slicetime;
		/// <summary>
		/// Countdown to the next ad-button refresh, reset to 5 seconds each time it runs out;
		/// starting at 0 makes the first Update run CheckAdButton.
		/// </summary>
		float videotime;

		public Transform lPosition;

		public RectTransform bottom;

		public RectTransform temp;

		public UnityEngine.UI.Image animMask;

		public GameObject[] skinPrefebs;
		public GameObject bankPrefeb;

		/// <summary>
		/// Written by ReloadEnableComponent from the guide config's ad level; CheckAdButton shows
		/// the rewarded-ad button only when this is true and an ad is ready.
		/// </summary>
		bool IsShowAds = false;

		#region Unity Event
		/// <summary>
		/// The static instance is set before the container layout is adjusted.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			instance = this;
			ScreenResolution();


		}
			
		/// <summary>
		/// When the device flag is set, insets the main, menu and guide containers by the same
		/// offset. offsetMax is negated so the top edge moves down, while offsetMin moves the
		/// bottom edge up.
		/// </summary>
		void ScreenResolution()
		{
			bool isIphoneX = false;
			if(isIphoneX)
			{
				float offset = 72.28571f;
				mainContainer.offsetMax = new Vector2(0, -offset);
				mainContainer.offsetMin = new Vector2(0,offset);

				menuContainer.offsetMax = new Vector2(0, -offset);
				menuContainer.offsetMin = new Vector2(0,offset);

				guideContainer.offsetMax = new Vector2(0, -offset);
				guideContainer.offsetMin = new Vector2(0, +offset);
			}
		}

		/// <summary>
		/// Each static event subscribed here is removed in OnDisable, so the handlers only run
		/// while this component is enabled.
		/// </summary>
		void OnEnable()
		{
			Themes.OnThemeChangeEvent += HandleThemeChangeEvent;
			Dialog.Dialog.OnStartDialogEvent += HandleOnStartDialogEvent;
			Dialog.Dialog.OnCloseDialogEvent += HandleOnCloseDialogEvent;
			PlayerManager.OnReloadPlayerEvent += HandleOnReloadPlayerEvent;			

			PlayerManager.OnRemoveAdsEvent += HandleOnRemoveAdsEvent;
			PlayerManager.OnMissionItemRefreshEvent += HandleOnMissionItemRefreshEvent;

			AccountManager.OnFacebookLoginCompleteEvent += HandleOnFacebookLoginCompleteEvent;
		}

		void OnDisable()
		{
			Themes.OnThemeChangeEvent -= HandleThemeChangeEvent;
			Dialog.Dialog.OnStartDialogEvent -= HandleOnStartDialogEvent;
			Dialog.Dialog.OnCloseDialogEvent -= HandleOnCloseDialogEvent;
			PlayerManager.OnReloadPlayerEvent -= HandleOnReloadPlayerEvent;

			PlayerManager.OnRemoveAdsEvent -= HandleOnRemoveAdsEvent;
			PlayerManager.OnMissionItemRefreshEvent -= HandleOnMissionItemRefreshEvent;

			AccountManager.OnFacebookLoginCompleteEvent -= HandleOnFacebookLoginCompleteEvent;
		}
		#endregion
		#region Comm Handle
		void HandleOnReloadPlayerEvent(PlayerEntity player)
		{
		}

		/// <summary>
		/// Any dialog opening marks the play screen as interrupted and passes the same flag to
		/// rPan.
		/// </summary>
		void HandleOnStartDialogEvent()
		{
			pending = true;
			rPan.SetPending(true);
			Debug.Log("HandleOnStartDialogEvent");
		}

		/// <summary>
		/// Closing a dialog clears pending in both places again.
		/// </summary>
		void HandleOnCloseDialogEvent()
		{
			pending = false;
			rPan.SetPending(false);
			Debug.Log("HandleOnCloseDialogEvent");
		}

		void HandleOnMissionItemRefreshEvent()
		{
			ReloadMissionItems();
		}

		/// <summary>
		/// A theme change reruns the same three reload steps that Enter uses for the new theme.
		/// </summary>
		void HandleThemeChangeEvent(int type, ThemeObject theme)
		{
			ReloadTextPreview(theme);
			ReloadBackground(theme);
			ReloadButtons(theme);
		}

		/// <summary>
		/// Does the same as the no-ads branch of ReloadAds: the bottom inset collapses to 0, rPan
		/// is repositioned and the banner is hidden.
		/// </summary>
		void HandleOnRemoveAdsEvent()
		{
			bottom.offsetMin = new Vector2(bottom.offsetMin.x, 0);

			rPan.RefreshPositionForAds(false);
			AdMobController.instance.HideBannerAd();
		}

		/// <summary>
		/// The login is reported with the current level index. The first-login reward is only drawn
		/// when the player already has a non-empty firebaseId.
		/// </summary>
		void HandleOnFacebookLoginCompleteEvent()
		{
			int missionIndex = MissionManager.GetInstance().GetCurrMissionIndex();
			FirebaseEventPlugin.FacebookLogin(missionIndex);

			var player = PlayerManager.GetInstance().GetPlayer();
			if (!string.IsNullOrEmpty(player.firebaseId))
			{
				PlayerManager.GetInstance().DrawFbFirstLoginReward();
			}
		}
		#endregion

		// Use this for initialization
		void Start()
		{
			// The mission MissionManager currently holds is entered directly, with no level
			// selection here.
			Mission mission = MissionManager.GetInstance().GetMission();
			Enter(mission);
		}

		/// <summary>
		/// 菜单按钮
		/// </summary>
		/// <param name="mission">Mission.</param>
		public void StartNewMission(Mission mission)
		{
			// The mission argument is not read; the screen simply fades to scene 1.
			ScreenFader.instance.GotoScene(1);
		}

		/// <summary>
		/// The button is hidden before the ad is shown and stays hidden until CheckAdButton
		/// re-enables it on a later 5-second tick. The first callback grants Constants.ADS_REWARD
		/// gold; the second shows the ad-unavailable alert.
		/// </summary>
		public void VideoWithReward()
		{
			adButton.SetActive(false);
			AdMobController.instance.ShowAd(()=>{
				PlayerManager.GetInstance().RewardGold(Constants.ADS_REWARD, EventEarnSource.AD_REWARD, string.Empty, true);
			},()=>{
				AlertController.instance.Show(AlertController.instance.AdMobDisableAlert);
			});
		}

		public void Hint()
		{
			// Passes a null position to MissionManager.Hint and lets it choose the cell.
			Hint(null);
		}

		public void Hint(CellPosition position){
			// A null result opens the shop dialog in place of the current one, and nothing is
			// revealed or animated.
			MissionActionResult result = MissionManager.GetInstance().Hint(position);
			if (result == null)
			{
				DialogController.instance.ShowDialog(DialogType.SHOP, DialogShow.REPLACE_CURRENT);
				return;
			}
			rWordRegion.Hint(result.cells);
			// A fresh sequence is passed so that PlayAnimation has a timeline to attach star-buff
			// callbacks to.
			PlayAnimation(result, DOTween.Sequence());
		}

		/// <summary>
		/// Submits the word through MissionManager.Answer like Answer does, but reveals the result
		/// cells as a hint and plays none of the per-status feedback.
		/// </summary>
		public void Rock(string word)
		{
			MissionActionResult result = MissionManager.GetInstance().Answer(word);
			rWordRegion.Hint(result.cells);
			PlayAnimation(result, DOTween.Sequence());
		}

		/// <summary>
		/// Checks run in order: an interrupted screen ignores the tap, a locked item opens its
		/// guide dialog, and a null result opens the shop.
		/// </summary>
		public void Ligh(){
			if (pending)
			{
				return;
			}
			// guide ui
			if(PlayerManager.GetInstance().IsLighLocked())
			{
				DialogController.instance.ShowDialog(DialogType.GUIDE_LIGH, DialogShow.REPLACE_CURRENT);
				return;
			}
			MissionActionResult result = MissionManager.GetInstance().Ligh();
			if (result == null)
			{
				DialogController.instance.ShowDialog(DialogType.SHOP, DialogShow.REPLACE_CURRENT);
				return;
			}
			rWordRegion.Lightning(result.cells);
			PlayAnimation(result, DOTween.Sequence());
		}

		/// <summary>
		/// 选择输出单词
		/// </summary>
		/// <param name="word">Word.</param>
		public void Answer(string word){

			// The guide sees the submitted word before MissionManager evaluates it.
			guideController.HandleOnSubmitWord(word);

			MissionActionResult result = MissionManager.GetInstance().Answer(word);
			Sequence sequence = null;
			Debug.Log("===result.status:"+result.status);
			// For WRONG and unknown statuses, sequence stays null; only the other statuses create
			// one.
			switch(result.status)
			{
				case SubmitResultStatus.CORRECT:					
					rPan.AnimCorrectAnswerWithSequence();
					sequence  = DOTween.Sequence();
					sequence.Append(textPreview.AnimCorrectAnswer());
					// The word-region animation starts 0.1s into the sequence, overlapping the
					// preview animation rather than following it.
					sequence.Insert(0.1f, rWordRegion.AnimCorrectAnswer(result.cells));
					break;
				case SubmitResultStatus.EXISTED:
					rPan.AnimCorrectAnswerWithSequence();
					sequence  = DOTween.Sequence();
					sequence.Append(textPreview.AnimExitedAnswer());
					break;
				case SubmitResultStatus.WRONG:
					Sound.instance.PlayCommon(Sound.Common.AnswerWrong);
					textPreview.AnimWrongAnswer();
					rPan.AnimWrongAnswer();
					break;
				case SubmitResultStatus.HIDDEN_EXISTED:
					rPan.AnimCorrectAnswerWithSequence();
					sequence  = DOTween.Sequence();
					sequence.Append(textPreview.AnimExitedAnswer());
					break;
				// Here the preview tween is not appended to the sequence; its own completion
				// callback counts the extra word and may open the reward dialog.
				case SubmitResultStatus.HIDDEN_CORRECT:
					rPan.AnimCorrectAnswerWithSequence();
					sequence  = DOTween.Sequence();
					textPreview.AnimCorrectHiddenAnswer().OnComplete(()=>{

						extraWordButton.AnimAddWord();
						guideController.HandleOnAnswerExtraWord(word);

						Mission mission = MissionManager.GetInstance().GetMission();
						int limit = MissionManager.GetInstance().GetExtraWordLimit();
						// Once the hidden-word count reaches the limit (for example, 5 found
						// against a limit of 5), the reward dialog opens unless it is already the
						// current dialog. This stops a second word from stacking another copy.
						if(mission.CurHiddenWordCount >= limit)
						{
							if((DialogController.instance.current != null)
								&& (DialogController.instance.current.dialogType == DialogType.EXTRA_WORD_REWARD))
							{
								Debug.Log("ExtraWordRewardDialog exist");
							}
							else
							{
								DialogController.instance.ShowDialog(DialogType.EXTRA_WORD_REWARD, DialogShow.REPLACE_CURRENT);
							}
						}
					});
					break;
				default:
					break;
			}

			PlayAnimation(result, sequence);
		}

		public void Restore()
		{
		}

		/// <summary>
		/// Star buffs take priority. Each buff position schedules a callback at 0.5s that opens a
		/// spin dialog with that buff's reward, so several buffs fire together, each replacing the
		/// current dialog. In that branch the finish check is not run. Otherwise any combos are
		/// shown as encouragements, and then the finish check runs.
		/// </summary>
		void PlayAnimation(MissionActionResult result, Sequence sequence)
		{
			if(result.starbufs != null && result.starbufs.Count > 0)
			{
				foreach(var pos in result.starbufs){
					sequence.InsertCallback(0.5f, ()=>{
						DialogController.instance.ShowDialog(DialogType.SPIN, DialogShow.REPLACE_CURRENT);
						(DialogController.instance.current as SpinDialog).SetReward(pos.starbufReward);
					});
				}
			}
			else if(result.combos != null && result.combos.Count > 0)
			{				
				foreach(var item in result.combos)
				{
					EncourageController.instance.ShowEncourage(item);
				}
				HandleMissionFinished();
			}
			else
			{				
				HandleMissionFinished();
			}
		}

		/// <summary>
		/// 处理当前关卡任务是否完成
		/// </summary>
		public void HandleMissionFinished()
		{
			// 检测是否通关
			if(MissionManager.GetInstance().CheckMissionFinished())
			{
				// Setting pending here blocks Ligh until Enter clears it for the next level.
				pending = true;
				rPan.SetPending(true);
				Mission mission = MissionManager.GetInstance().GetMission();
				PlayerEntity player = PlayerManager.GetInstance().GetPlayer();

				// Local variable, not the field; the field is assigned from it in MissionComplete
				// one second later. lastBank and lastScore are read before
				// MissionManager.HandleMissionFinished runs, and currBank and currScore after it,
				// from the same player object.
				MissionResult missionResult = new MissionResult();
				missionResult.passed = mission.Passed;
				missionResult.lastMission = mission;
				missionResult.lastBank = player.Bank;
				missionResult.lastScore = player.Score;

				MissionManager.GetInstance().HandleMissionFinished();

				missionResult.currBank = player.Bank;
				missionResult.currScore = player.Score;

				Sequence sequence = DOTween.Sequence();
				// The completion flow starts after a one-second delay so the last answer's
				// animations can play first.
				sequence.InsertCallback(1, ()=>{
					MissionComplete(missionResult);
				});
			}
		}

		/// <summary>
		/// 进入某个关卡
		/// </summary>
		/// <param name="mission">Mission.</param>
		void Enter(Mission mission)
		{
			Debug.Log("进入当前关卡！");

			// Cleared on every entry because HandleMissionFinished and ShowDict leave it raised.
			pending = false;

			ThemeObject theme = Themes.instance.GetCurrTheme();

			// The board and word region are loaded before the theme visuals and buttons are
			// rebuilt around them.
			rPan.Load(mission);
			rWordRegion.Reload();

			// The title is 1-based: playMissionIndex 0 shows "LEVEL 1".
			title.text = "LEVEL "+(mission.playMissionIndex+1);

			ReloadTextPreview(theme);
			ReloadBackground(theme);
			ReloadButtons(theme);
			ReloadMissionItems();
			ReloadStarBuf(mission);
			// Runs before ReloadAds, so IsShowAds and the button visibility are settled before the
			// banner and dialogs are decided.
			ReloadEnableComponent(mission);
			ReloadPromotion(mission);
			ReloadAds(mission);
			ReloadMenu(mission);

			// Show runs last, after any promotion or daily-reward dialog has already been opened.
			Show(mission);
		}

		void ReloadMenu(Mission mission)
		{
			menuController.ReloadMission(mission.CurrMissionIndex);
		}

		/// <summary>
		/// Each feature unlocks when the 1-based level reaches its configured level. With
		/// hintMissionLevel 3, CurrMissionIndex 1 gives 2 &lt; 3 and hides the hint button, while
		/// index 2 gives 3 and shows it. This uses CurrMissionIndex, whereas the title and ads use
		/// playMissionIndex.
		/// </summary>
		void ReloadEnableComponent(Mission mission)
		{
			var config = guideController.GetGuideConfig();
			int currentMission = mission.CurrMissionIndex + 1;

			if(currentMission < config.adMissionLevel)
			{
				IsShowAds = false;
			}
			else
			{
				IsShowAds = true;
			}
			CheckAdButton();
			// 获取引导关卡设置
			if(currentMission < config.hintMissionLevel)
			{
				hintButton.gameObject.SetActive(false);
			}
			else
			{
				hintButton.gameObject.SetActive(true);
			}

			if(currentMission < config.lighMissionLevel)
			{
				lighButton.gameObject.SetActive(false);
			}
			else
			{
				lighButton.gameObject.SetActive(true);
			}

			if(currentMission < config.specMissionLevel)
			{
				specButton.gameObject.SetActive(false);
			}
			else
			{
				specButton.gameObject.SetActive(true);
			}

			if(currentMission < config.stirMissionLevel)
			{
				stirButton.gameObject.SetActive(false);
			}
			else
			{
				stirButton.gameObject.SetActive(true);
			}
		}

		void ReloadGuider(Mission mission)
		{
			guideController.Reload(mission);
		}

		void ReloadAds(Mission mission)
		{
			PlayerEntity player = PlayerManager.GetInstance().GetPlayer();
			// Before playMissionIndex 12, or for no-ads players, the bottom inset is 0 and the
			// banner is hidden. Otherwise 80 units are reserved under the board for the banner.
			if(player.NoAds || mission.playMissionIndex < 12)
			{
				// 去除广告高度
				bottom.offsetMin = new Vector2(bottom.offsetMin.x, 0);
				rPan.RefreshPositionForAds(false);
				AdMobController.instance.HideBannerAd();
			}
			else
			{
				// 填充广告高度
				bottom.offsetMin = new Vector2(bottom.offsetMin.x, 80);
				rPan.RefreshPositionForAds(true);
				AdMobController.instance.ShowBannerAd();
			}

			// Interstitials appear only for players with ads, from index 24 on even indexes: 24
			// and 26 show one, 25 does not.
			if(!player.NoAds && mission.playMissionIndex >= 24 && mission.playMissionIndex % 2 == 0)
			{
				AdMobController.instance.ShowInterstitialAd();
			}

			// 弹出每日领取
			if(mission.playMissionIndex >= 7 && PlayerManager.GetInstance().HasDailyRewardForCurrDay())
			{
				PlayerManager.GetInstance().SetShowDailyRewardLastDay();

				ShowMenu();
				menuController.ClickDailyRewardPanel();
				if (Dialog.Dialog.OnStartDialogEvent != null) 
				{
					Dialog.Dialog.OnStartDialogEvent.Invoke();
				}
			}
		}

		/// <summary>
		/// A promotion is only offered on levels not yet passed, with CurrMissionIndex of 30 or
		/// more, and only when the purchase manager produces an item for that index.
		/// </summary>
		void ReloadPromotion(Mission mission)
		{
			if(mission.Passed){
				return;
			}

			if(mission.CurrMissionIndex < 30)
			{
				return;
			}

			PurchaseItem item = PurchaseManager.GetInstance().GeneratePurchaseWithPromotion(mission.CurrMissionIndex);
			if(item != null)
			{
				DialogController.instance.ShowDialog(DialogType.PROMOTION, DialogShow.REPLACE_CURRENT);
				PromotionDialog dialog = DialogController.instance.current as PromotionDialog;
				dialog.Reload(item);
			}
		}

		/// <summary>
		/// Slides each button to a fixed x over 0.4s, keeping its y. The guide reloads only after
		/// the title fade finishes, 0.6s in (0.4s delay plus 0.2s fade).
		/// </summary>
		void Show(Mission mission)
		{
			rPan.Show();
			rWordRegion.Show();

			RectTransform rect = null;

			// The ad button is only moved while active, so an inactive one keeps its previous
			// position.
			if(adButton.gameObject.activeSelf)
			{
				rect = adButton.transform as RectTransform;
				MoveAnchoredPosition(rect, 60, rect.anchoredPosition.y, 0.4f);
			}

			rect = lighButton.transform as RectTransform;
			MoveAnchoredPosition(rect, 90,rect.anchoredPosition.y, 0.4f);
			rect = hintButton.transform as RectTransform;
			MoveAnchoredPosition(rect, -60,rect.anchoredPosition.y, 0.4f);
			rect = specButton.transform as RectTransform;
			MoveAnchoredPosition(rect, -90,rect.anchoredPosition.y, 0.4f);
			rect = menuButton.transform as RectTransform;
			MoveAnchoredPosition(rect, 60,rect.anchoredPosition.y, 0.4f);

			title.DOFade(1f, 0.2f).SetDelay(0.4f).OnComplete(()=>{
				ReloadGuider(mission);
			});
		}

		/// <summary>
		/// Mirrors Show, moving the buttons to x of -100 or 100 over 0.4s, hiding the board and
		/// fading the title out.
		/// </summary>
		public void Hide()
		{
			RectTransform rect = null;

			if(adButton.gameObject.activeSelf)
			{
				rect = adButton.transform as RectTransform;
				MoveAnchoredPosition(rect, -100, rect.anchoredPosition.y, 0.4f);
			}

			rect = lighButton.transform as RectTransform;
			MoveAnchoredPosition(rect, -100,rect.anchoredPosition.y, 0.4f);
			rect = hintButton.transform as RectTransform;
			MoveAnchoredPosition(rect, 100,rect.anchoredPosition.y, 0.4f);
			rect = specButton.transform as RectTransform;
			MoveAnchoredPosition(rect, 100,rect.anchoredPosition.y, 0.4f);

			rPan.Hide();
			rWordRegion.Hide();

			rect = menuButton.transform as RectTransform;
			MoveAnchoredPosition(rect, -100,rect.anchoredPosition.y, 0.4f);

			title.DOFade(0f, 0.2f);
		}

		/// <summary>
		/// Tweens anchoredPosition through a getter and setter. Callers pass the current y, so only
		/// x changes.
		/// </summary>
		void MoveAnchoredPosition(RectTransform rect, float x, float y, float duration)
		{
			DOTween.To(
				()=>{return rect.anchoredPosition;},
				(Vector2 v)=>{rect.anchoredPosition = v;},
				new Vector2(x, y),
				duration
			);
		}

		public void Update()
		{
			if(Input.GetMouseButton(0))
			{
				slicetime = 3f;	
			}

			slicetime -= Time.deltaTime;
			if(slicetime < 0f)
			{
				slicetime = 3f;
				// Random.Range with ints excludes the upper bound, so randnum is 0 to 4 and picks
				// one of five buttons. If the chosen button is missing or inactive, that tick
				// plays nothing and waits another 3 seconds.
				int randnum = UnityEngine.Random.Range( 0, 5);
				if(randnum == 0 )
				{
					if(stirButton != null && stirButton.activeSelf)
					{
						stirButton.GetComponent<Animator>().Play("stir");
					}
				}
				else if(randnum == 1)
				{
					if(adButton != null && adButton.activeSelf)
					{
						adButton.GetComponent<Animator>().Play("Shake");
					}
				}
				else if(randnum == 2)
				{
					if(hintButton != null && hintButton.gameObject.activeSelf)
					{
						hintButton.GetComponent<Animator>().Play("Shake");
					}
				}
				else if(randnum == 3)
				{
					if(specButton != null && specButton.gameObject.activeSelf)
					{
						specButton.GetComponent<Animator>().Play("Shake");
					}
				}
				else if(randnum == 4)
				{
					if(lighButton != null && lighButton.gameObject.activeSelf)
					{
						lighButton.GetComponent<Animator>().Play("Shake");
					}
				}

			}

			videotime -= Time.deltaTime;

			if(videotime < 0f)
			{
				videotime = 5f;
				CheckAdButton();
			}

			// In debug builds only, releasing key 8 opens a spin dialog with a 20-coin ad reward.
			if(Debug.isDebugBuild && Input.GetKeyUp("8"))
			{
				DialogController.instance.ShowDialog(DialogType.SPIN, DialogShow.REPLACE_CURRENT);
				(DialogController.instance.current as SpinDialog).SetReward(RewardItem.ValueOf(RewardType.COIN_AD, 20));
			}
		}

		/// <summary>
		/// Called from ReloadEnableComponent and every 5 seconds from Update. The button appears
		/// once both the level threshold and a ready rewarded ad hold.
		/// </summary>
		void CheckAdButton()
		{
			if(EasyMobile.AdManager.IsRewardedAdReady() && IsShowAds)
			{
				adButton.SetActive(true);
			}
			else
			{
				adButton.SetActive(false);
			}
		}

		/// <summary>
		/// 加载背景框
		/// </summary>
		/// <param name="theme">Theme.</param>
		void ReloadTextPreview(ThemeObject theme)
		{
			// The freshly reloaded preview is then handed to rPan.
			textPreview.Reload();
			rPan.SetTextPreview(textPreview);
		}

		/// <summary>
		/// 加载背景
		/// </summary>
		/// <param name="theme">Theme.</param>
		void ReloadBackground(ThemeObject theme)
		{
			if (backgroundImage != null)
				Destroy(backgroundImage.gameObject);

			backgroundImage = UnityEngine.Object.Instantiate<UnityEngine.UI.Image>(theme.prefebBackGround);
			backgroundImage.transform.SetParent(canvas, false);
			backgroundImage.transform.SetAsFirstSibling();
			backgroundImage.transform.localScale = Vector3.one;

			if (woodBackgroundImage != null)
				Destroy(woodBackgroundImage.gameObject);

			woodBackgroundImage = Instantiate<UnityEngine.UI.Image>(theme.prefebWoodBackGround);
			woodBackgroundImage.transform.SetParent(buttom, false);
			woodBackgroundImage.transform.localScale = Vector3.one;


			if (gameObjectDecorate != null)
				Destroy(gameObjectDecorate.gameObject);

			gameObjectDecorate = Instantiate<GameObject>(theme.prefebDecorate);
			gameObjectDecorate.transform.SetParent(top, false);
			gameObjectDecorate.transform.localScale = Vector3.one;

			woodBackgroundImage.transform.SetSiblingIndex(0);
			gameObjectDecorate.transform.SetAsLastSibling();
		}

		/// <summary>
		/// 加载按钮
		/// </summary>
		/// <param name="theme">Theme.</param>
		void ReloadButtons(ThemeObject theme)
		{
		}

		/// <summary>
		/// Hide starts at 0s; the balance dialog opens at 0.8s, after Hide's 0.4s slides have
		/// finished.
		/// </summary>
		void MissionComplete(MissionResult missionResult)
		{
			this.missionResult = missionResult;

			// 隐藏奖杯上的UI按钮
			Sequence sequence = DOTween.Sequence();
			sequence.InsertCallback(0f, ()=>{
				Hide();
			});

			sequence.InsertCallback(0.8f, ()=>{
				BalanceShow(missionResult.lastMission);
			});
		}

		/// <summary>
		/// Chapters 1 and 15 get their own balance dialogs, and every other chapter uses the
		/// default one. All three receive the same four values from the finished mission.
		/// </summary>
		void BalanceShow(Mission mission)
		{
			if(mission.ChapterIdx == 1)
			{
				DialogController.instance.ShowDialog(DialogType.BALANCE_FOR_THEME_3, DialogShow.REPLACE_CURRENT);
				BalanceDialogForTheme3 dialog = DialogController.instance.current as BalanceDialogForTheme3;
				dialog.ReloadData(mission.playMissionIndex, mission.Score, mission.MissionIdx, mission.ChapterIdx);
			}
			else if(mission.ChapterIdx == 15)
			{
				DialogController.instance.ShowDialog(DialogType.BALANCE_FOR_THEME_5, DialogShow.REPLACE_CURRENT);
				BalanceDialogForTheme5 dialog = DialogController.instance.current as BalanceDialogForTheme5;
				dialog.ReloadData(mission.playMissionIndex, mission.Score, mission.MissionIdx, mission.ChapterIdx);
			}
			else
			{
				DialogController.instance.ShowDialog(DialogType.BALANCE, DialogShow.REPLACE_CURRENT);
				BalanceDialog2 dialog = DialogController.instance.current as BalanceDialog2;
				dialog.ReloadData(mission.playMissionIndex, mission.Score, mission.MissionIdx, mission.ChapterIdx);
			}
		}

		/// <summary>
		/// 洗牌
		/// </summary>
		public void Shuffle()
		{
			rPan.Shuffle();
		}

		/// <summary>
		/// 底部扳手按钮，ui切换主题
		/// </summary>
		public void ShowThemeDialog()
		{
			menuController.Hide();
			DialogController.instance.ShowDialog(DialogType.THEME, DialogShow.REPLACE_CURRENT);
		}

		/// <summary>
		/// 底部钱按钮，ui商店背包
		/// </summary>
		public void ShowBankDialog()
		{
			DialogController.instance.ShowDialog(DialogType.BANK, DialogShow.REPLACE_CURRENT);
		}

		/// <summary>
		/// 底部设置里的，ui 邀请朋友
		/// 弹出shareui，share
		/// </summary>
		public void AskFriends()
		{
			StartCoroutine(CROneStepSharing());
		}

		/// <summary>
		/// Waiting for the end of the frame lets the frame finish rendering before the screenshot
		/// share is taken.
		/// </summary>
		IEnumerator CROneStepSharing()
		{
			yield return new WaitForEndOfFrame();
			MobileNativeShare.ShareScreenshot("snapshot", "Word Puzzle", String.Empty);
		}

		/// <summary>
		/// 底部设置里的，ui分享到FB并赚取免费次数
		/// </summary>
		public void FacebookLogin()
		{
			FacebookController.instance.LoginWithFacebook();
			menuController.Hide();
		}

		/// <summary>
		/// 底部按钮书，ui展示当前单词
		/// </summary>
		public void ShowExtraDialog()
		{
			DialogController.instance.ShowDialog(DialogType.EXTRA_WORD, DialogShow.REPLACE_CURRENT);
		}

		/// <summary>
		/// 底部按钮书，ui展示书
		/// </summary>
		public void ShowDict()
		{

			// The cost is deducted before anything opens. If the deduction fails (the existing
			// comment says coins are short), the shop opens and the dictionary does not.
			bool deducted = PlayerManager.GetInstance().CheckDeductDict();
			// 金币不足
			if(!deducted)
			{
				DialogController.instance.ShowDialog(DialogType.SHOP, DialogShow.REPLACE_CURRENT);
				return;
			}

			// The dictionary interrupts play like a dialog does; pending stays raised until a
			// dialog close or Enter clears it.
			pending = true;
			rPan.SetPending(true);
			dict.OnClick();
		}

		/// <summary>
		/// 点击屏幕，继续下一个关卡
		/// </summary>
		public void TapToContinue()
		{
			// Precondition: missionResult was set by a finished level and a dialog is current. A
			// passed level loads playMissionIndex + 1; otherwise MissionManager's default
			// LoadMission is used. Enter then rebuilds the screen.
			DialogController.instance.current.Close();

			Mission mission = missionResult.lastMission;
			if(mission.Passed)
			{
				MissionManager.GetInstance().LoadMission(mission.playMissionIndex + 1);
			}
			else
			{
				MissionManager.GetInstance().LoadMission();
			}

			Enter(MissionManager.GetInstance().GetMission());
		}

		/// <summary>
		/// 过关后加载下一关，仅用于弹出窗口时的冗余按钮
		/// </summary>
		public void NextMission()
		{
			MissionManager.GetInstance().HandleMissionFinished();
			MissionManager.GetInstance().LoadMission();
			Enter(MissionManager.GetInstance().GetMission());
		}

		public void ShowMenu()
		{
			menuController.Show();
		}

		public void BackToHomeScene()
		{
			ScreenFader.instance.GotoScene(0);
		}

		public void ShowHowtoPlayDialog()
		{
			MenuController.instance.Hide();
			DialogController.instance.ShowDialog(DialogType.HOWTOPLAY,DialogShow.REPLACE_CURRENT);
		}

		public void RateGame()
		{
			menuController.Hide();
			DialogController.instance.ShowDialog(DialogType.RATE,DialogShow.REPLACE_CURRENT);
		}

		public void ContactUs()
		{
			string deviceId = StorageManager.GetInstance().GetDeviceId();
			// A null Firebase id becomes empty, so the info line then ends in "deviceId_".
			string firebaseId = FirebasePlugin.GetInstance().GetFirebaseId() ?? string.Empty;
			string info = String.Format("Please don't delete the important info below!\n {0}_{1}", deviceId, firebaseId);
			MobileNativeShare.ShareText(Constants.address + "\n" + info, Constants.subject);
		}

		public void BalanceDialogShowOver(){
			bankEffectSprite.gameObject.SetActive(true);
		}

		public MissionResult GetMissionResult()
		{
			return missionResult;
		}

		public void AnimRewardCoin(int coin)
		{
			currency.AnimRewardCoin(coin);
		}

		void HidePlayScene()
		{
			rPan.gameObject.SetActive(false);
			rWordRegion.gameObject.SetActive(false);
		}

		void ReloadStarBuf(Mission mission)
		{
			// Three gates apply: the mission must allow a buff, the manager must generate one for
			// this index, and TryBuff must return a position. Only then is the star marked in the
			// word region.
			bool isStarBuf = mission.CheckAvailableStarbuf();
			if (!isStarBuf)
			{
				return;
			}

			RewardItem starbuf = StarbufManager.GetInstance().GenerateBuff(mission.CurrMissionIndex);
			if (starbuf == null)
			{
				return;
			}
			
			StarbufCellPosition pos = mission.TryBuff(starbuf);
			if (pos != null)
			{
				rWordRegion.SetStarBufPosition(pos.cellPosition);
			}
		}

		void ReloadMissionItems()
		{
			PlayerEntity player = PlayerManager.GetInstance().GetPlayer();

			// Only the lightning button receives the player's locked flag; hint and dictionary
			// always pass false.
			hintButton.Reload(player.Hint, PlayerManager.GetInstance().GetHintPrice(), player.HintBuffTime, false);
			specButton.Reload(player.Dict, PlayerManager.GetInstance().GetDictPrice(), player.DictBuffTime, false);
			lighButton.Reload(player.Ligh, PlayerManager.GetInstance().GetLighPrice(), player.LighBuffTime, player.LighLocked);
		}

		/// <summary>
		/// Returns at once for null or empty input. Otherwise the mask fades to 0.5 over 0.5s, and
		/// each reward AnimReward can handle is appended after it. The fade-out is inserted at 1 +
		/// (count - 1) × 1.5 seconds: three handled rewards give 4s and one gives 1s. After the
		/// sequence's last step, the mask is deactivated.
		/// </summary>
		public void DailyReward(params RewardItem[] items)
		{
			if (items == null || items.Length == 0)
				return;

			var obj = animMask.gameObject;
			obj.SetActive(true);

			Sequence sequence = DOTween.Sequence();

			sequence.Append(animMask.DOFade(0.5f, 0.5f));

			int count = 0;
			for(int i = 0; i < items.Length; i++)
			{
				bool success = AnimReward(sequence, items[i], Vector3.up, ()=>{
					RewardAnimController.instance.RewardComm();
				});
				if(success)
				{
					count++;
				}
			}
			sequence.Insert(1 + (count - 1)*1.5f, animMask.DOFade(0f, 1f)).AppendCallback(()=>{
				animMask.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Appends one reward animation to the sequence and returns true. For reward types not
		/// listed it returns false, which DailyReward leaves out of its timing count. For SKIN,
		/// item.data is used as an index into skinPrefebs.
		/// </summary>
		bool AnimReward(Sequence sequence, RewardItem item, Vector3 src, Action callback)
		{
			switch(item.type)
			{
				case RewardType.HINT_FREE_COUNT:
				{
					sequence.Append(hintButton.GetComponent<RewardButton>().AnimRewardFree(src, callback));
					break;
				}
				case RewardType.HINT_HALF_TIME:
				{
					sequence.Append(hintButton.GetComponent<RewardButton>().AnimRewardHalf(src, callback));
					break;
				}
				case RewardType.DICT_FREE_COUNT:
				{
					sequence.Append(specButton.GetComponent<RewardButton>().AnimRewardFree(src, callback));
					break;
				}
				case RewardType.DICT_HALF_TIME:
				{
					sequence.Append(specButton.GetComponent<RewardButton>().AnimRewardHalf(src, callback));
					break;
				}
				case RewardType.LIGH_FREE_COUNT:
				{
					sequence.Append(lighButton.GetComponent<RewardButton>().AnimRewardFree(src, callback));
					break;
				}
				case RewardType.LIGH_HALF_TIME:
				{
					sequence.Append(lighButton.GetComponent<RewardButton>().AnimRewardHalf(src, callback));
					break;
				}
				case RewardType.COIN:
				{
					sequence.Append(RewardAnimController.instance.RewardCoin(currency, currency.coinTransform, item.data));
					break;
				}
				case RewardType.SKIN:
				{
					sequence.Append(menuButton.GetComponent<RewardButton>().AnimReward(skinPrefebs[item.data], src, callback));
					break;
				}

				default:
					return false;
			}
			return true;
		}

		// 转盘动画
		public bool AnimRewardForSpin(Sequence sequence, RewardItem item, SpinItem obj)
		{
			System.Action callback = RewardAnimController.instance.RewardComm;
			switch(item.type)
			{
				case RewardType.HINT_FREE_COUNT:
				{
					sequence.Append(hintButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.HINT_HALF_TIME:
				{
					sequence.Append(hintButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.DICT_FREE_COUNT:
				{
					sequence.Append(specButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.DICT_HALF_TIME:
				{
					sequence.Append(specButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.LIGH_FREE_COUNT:
				{
					sequence.Append(lighButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.LIGH_HALF_TIME:
				{
					sequence.Append(lighButton.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				case RewardType.COIN:
				{
					sequence.Append(RewardAnimController.instance.RewardCoinForSpin(obj.gameObject, currency, currency.coinTransform, item.data));
					break;
				}
				case RewardType.COIN_AD:
				{
					sequence.Append(RewardAnimController.instance.RewardCoinForSpin(obj.gameObject, currency, currency.coinTransform, item.data));
					break;
				}
				case RewardType.BANK:
				{
					sequence.Append(currency.GetComponent<RewardButton>().AnimForSpin(obj, callback));
					break;
				}
				default:
					return false;
			}
			return true;
		}
	}
}
