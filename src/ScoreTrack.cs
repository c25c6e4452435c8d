/*
 * Runs the post-mission score count in three stages and advances one stage each time the object is
 * enabled. The first enable loads the mission score into the star counter and zeroes gold. The
 * second tweens stars down to zero while gold rises by the same amount. The third tweens gold back
 * to zero, and the fourth enable starts the cycle over.
 */
using UnityEngine;
using DG.Tweening;
using WordCross.Entity;
using WordCross.Controller;

 public class ScoreTrack : MonoBehaviour
{
    /// <summary>
    /// Time unit for the tweens. The two stages last 75 and 161 units, which is about 1.25 s and
    /// 2.69 s at the default.
    /// </summary>
    public float f = 0.0167f;

	public TextMesh goldText;
	public TextMesh starText;

	private int baseGold;
	private int currGold;
	private int initScore;
	private int currScore;
	private int step;
    private Tween tween;

    // Use this for initialization
    public void Start () {
		Debug.Log("==Start the ScoreTrack");
	}
	
    public void OnEnable()
    {
		step++;
		int phase = step % 3;
		if(phase == 1)
        {
            InitData();
		}else if(phase == 2)
        {
			tween = Star2Gold();
		}else if(phase == 0)
        {
			tween = Gold2Bank();
		}
	}

	private void InitData(){
		var missionResult = MainController.instance.GetMissionResult();
		Debug.Log("==InitData()");
		currGold = 0;
		initScore = missionResult.lastMission.Score;
		currScore = missionResult.lastMission.Score;
		goldText.text = string.Empty + currGold;
		starText.text = string.Empty + currScore;
	}

	private Tween Star2Gold(){
		 return DOTween.To(() => currScore, x =>
		{  
			currScore = x;
			currGold = initScore - currScore;
			goldText.text = string.Empty + currGold;
			starText.text = string.Empty + currScore;
		}, 0, 75 * f);
	}

	private Tween Gold2Bank(){
		baseGold = currGold;
		return DOTween.To(() => currGold, x =>
		{
			currGold = x;
			goldText.text =  string.Empty + currGold;

		}, 0, 161 * f);
	}

	public void OnDisable(){
	}

}
