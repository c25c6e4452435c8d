/*
 * Shows the level-complete dialog with chapter progress, a friend ranking strip and reward
 * buttons. ReloadData sets the buttons and the progress values before Start passes the
 * full-chapter flag to the animator. HandleOnChapterProgressAnimEvent animates the bar and
 * percentage from the current to the next value. SetRankData builds the ranking items and decides
 * whether ShowRankAnim swaps the player with the right neighbour. Both chapter buttons set
 * rewarded, which blocks a second reward, and record a coin amount that AnimRewardCoin later
 * announces.
 */
using UnityEngine;
using UnityEngine.UI;
using WordCross.Common;
using WordCross.Controller;
using WordCross.Entity;
using DG.Tweening;
using WordCross.Model;
using WordCross.Plugin;

namespace WordCross.Dialog {
	/// <summary>
	/// 对话框基类
	/// </summary>
	public class BalanceDialog2: Dialog
	{

		public Button nextLevel;
		public Button nextChapter;
		public Button nextChapterWithAds;
		public Text percent;
		public Image progress;
		protected int level;
		protected float nextProgress;
		protected float currProgress;

		/// <summary>
		/// Set when the finished level is the chapter's last. Start reads it, so ReloadData has to
		/// run before Start.
		/// </summary>
		protected bool full;

		//-------------排名相关
		public RankPlayerItem rankPlayerItemPrefeb;
		public Transform mePosition;
		public Transform lpPosition;
		public Transform rpPosition;

		RankPlayerItem meItem;
		RankPlayerItem lpItem;
		RankPlayerItem rpItem;

		//比结果少的，需要弹框动画,有动画动画相当于赢了的效果。用 Won合理点。比如：玩家排名都是0
		bool playRankAnim;
		//-------------排名相关
	
		// 看广告获取金币  -----start------
		public CanvasGroup canvasGroup;

		/// <summary>
		/// Gold granted by the chapter button that last succeeded; AnimRewardCoin announces this
		/// value and sends 0 if no reward was granted.
		/// </summary>
		int coin;
		protected bool rewarded;

		// 看广告获取金币  ------end------

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Update() {
		}

		protected override void Start() {
			base.Start();

			var animator = GetComponent<Animator> ();
			animator.SetBool ("Full", full);
			animator.SetTrigger ("Start");
		}
		public virtual void ReloadData(int level, int score,int levelOfChapter,int chapter){
			this.level = levelOfChapter + 1;

			int levelCount = ChapterHelper.GetChapterLevelCount (chapter);
			int levelNum = levelOfChapter + 1;
			// Example: a chapter of 10 levels with levelOfChapter 9 gives levelNum 10, so the
			// chapter buttons replace the next-level button.
			if (levelNum == levelCount)
			{
				this.full = true;
				nextChapter.gameObject.SetActive(true);
				nextChapterWithAds.gameObject.SetActive (true);
				nextLevel.gameObject.SetActive(false);
			}else{
				nextChapter.gameObject.SetActive (false);
				nextChapterWithAds.gameObject.SetActive (false);
				nextLevel.gameObject.SetActive (true);
			}
            currProgress = (float)levelOfChapter / levelCount;
            // Rounds to two decimals through text: 2 of 3 levels gives 0.6667, which is formatted
            // as "0.67" and parsed back to 0.67.
            currProgress = float.Parse(currProgress.ToString("#0.00"));


            nextProgress = (float)levelNum / levelCount;
            nextProgress = float.Parse(nextProgress.ToString("#0.00"));

			progress.fillAmount = currProgress;
			// Multiplying by (1,1,1,0) keeps the colour but zeroes alpha, so the bar stays hidden
			// until the fade in the progress animation.
			progress.color = progress.color * new Color (1, 1, 1, 0);

			percent.text = (currProgress * 100)  + "%";
		}

		public void HandleOnChapterProgressAnimEvent(){
			// The bar fades in over 34 frames at 60 fps, about 0.57 s. Only then do the fill and
			// the percentage text tween to nextProgress over 0.4 s.
			progress.DOFade (1, 34 * delta).OnComplete (() => {
				progress.DOFillAmount (nextProgress, 0.4f);
				DOTween.To (() => currProgress,
					x => {
						currProgress = x;
                        // Each step is rounded again, so the label shows at most two decimal
                        // places of the fraction.
                        currProgress= float.Parse(currProgress.ToString("#0.00"));
                        percent.text = (currProgress * 100)  + "%";
					}, nextProgress, 0.4f);
			});
		}

		// 设置排名数据
		protected void SetRankData()
		{
			MissionResult result = MainController.instance.GetMissionResult ();
			PlayerEntity player = PlayerManager.GetInstance().GetPlayer();
			// Index 0 is the left neighbour and index 1 the right one; either may be null, and its
			// item is then not created.
			PlayerFriend[] neighbours = PlayerRelationManager.GetInstance().GetLeftAndRightPlayerFriends(result.lastScore, result.lastMission.CurrMissionIndex);

			PlayerFriend leftFriend = neighbours[0];
			PlayerFriend rightFriend = neighbours[1];

			meItem = Instantiate(rankPlayerItemPrefeb);
			meItem.transform.SetParent(mePosition, false);
			string me_url = FacebookPlugin.GetHeadImageUrl(player.facebookId, 100, 100);
			meItem.SetData(player.Nickname, result.lastMission.CurrMissionIndex, me_url);

			if (leftFriend != null)
			{
				lpItem = Instantiate(rankPlayerItemPrefeb);
				lpItem.transform.SetParent(lpPosition, false);
				string lp_url = FacebookPlugin.GetHeadImageUrl(leftFriend.facebookId, 100, 100);
				lpItem.SetData(leftFriend.nickname, leftFriend.currMissionIndex, lp_url); 
			}

			if (rightFriend != null)
			{
				rpItem = Instantiate(rankPlayerItemPrefeb);
				rpItem.transform.SetParent(rpPosition, false);
				string rp_url = FacebookPlugin.GetHeadImageUrl(rightFriend.facebookId, 100, 100);
				rpItem.SetData(rightFriend.nickname, rightFriend.currMissionIndex, rp_url);
			}

			// Only true when rightFriend exists, so ShowRankAnim may use rpItem whenever playRankAnim is
			// set.
			if (rightFriend != null && rightFriend.currMissionIndex < result.lastMission.playMissionIndex)
			{
				playRankAnim = true;
			}
		}
		
		/// <summary>
		/// Frame time at 60 fps. Animation timings are written as frame counts times this value.
		/// </summary>
		static float delta = 0.0167f; // 60 fps 

		public void ShowRankAnim()
		{
			Sequence rankSeq = DOTween.Sequence();
			// Both x positions are read before any tween runs, so the two items swap places
			// exactly.
			float originalLocalPosX = mePosition.localPosition.x;
			float otherLocalPosX = rpPosition.localPosition.x;

			rankSeq.Insert (0 * delta, canvasGroup.DOFade (1, 10 * delta));
			if (playRankAnim)
			{
				// From frame 109 the player's item squashes for 11 frames and then restores, while
				// sliding to the right slot over 22 frames. The neighbour follows from frame 115
				// and slides to the player's original x.
				rankSeq.Insert(109*delta, meItem.transform.DOScale(new Vector3(0.70f, 0.50f), 11*delta));//Rank0-S1
				rankSeq.Insert(120*delta, meItem.transform.DOScale(new Vector3(1, 1), 11*delta));//Rank1-S1

				rankSeq.Insert(109*delta, mePosition.DOLocalMoveX(otherLocalPosX, 22*delta));

				rankSeq.Insert(115*delta, rpItem.transform.DOScale(new Vector3(0.70f, 0.50f), 13*delta));//Rank0-S2
				rankSeq.Insert(128*delta, rpItem.transform.DOScale(new Vector3(1, 1), 12*delta));//Rank1-S2

				rankSeq.Insert(115*delta, rpPosition.DOLocalMoveX(originalLocalPosX, 25*delta));
			}
		}

		public void HandleOnClose(){
			MainController.instance.TapToContinue ();
		}

		public virtual void OnClickNextLevel(){
			var animator = GetComponent<Animator> ();
			animator.SetTrigger ("Close");
		}

		public virtual void OnClickNextChapter(){
			// The guard stops repeated taps during the close animation from granting gold twice.
			if (rewarded) {
				return;
			}
			rewarded = true;
			var animator = GetComponent<Animator> ();
			animator.SetTrigger ("Close");

			coin = 25;
			PlayerManager.GetInstance().RewardGold(coin, EventEarnSource.CHAPTER, string.Empty, false);
		}

		public virtual void OnClickNextChapterWithAds(){
			if (rewarded) {
				return;
			}
			// rewarded is set only in the success callback, so a failed ad leaves the buttons
			// usable and shows an alert instead; the ad path grants 50 gold against 25 without it.
			AdMobController.instance.ShowAd (() => {
                rewarded = true;
                var animator = GetComponent<Animator>();
                animator.SetTrigger("Close");

                coin = 50;
                PlayerManager.GetInstance().RewardGold(coin, EventEarnSource.AD_CHAPTER, string.Empty, false);
			}, ()=>{
				// 广告加载报错
				AlertController.instance.Show(AlertController.instance.AdMobDisableAlert);
			});
		}

		public void AnimRewardCoin(){
			Debug.Log ("AnimRewardCoin:" + this.rewarded);
			// Announces the stored coin amount as a single coin reward.
			PlayerManager.OnRewardEvent.Invoke (new RewardItem[]{
				RewardItem.ValueOf (RewardType.COIN, coin)
			});

		}
	}
}
