/*
 * Animates the bank progress track shown after a mission by moving a sprite mask from the previous
 * bank value to the new one. OnEnable shows the container and reads lastBank and currBank from
 * MainController's mission result. It then snaps to the old value and tweens an integer to the new
 * value over one second, calling movePosition on every step. OnDisable hides the container.
 * movePosition uses the same piecewise mapping onto min, mid and max as BankPanel, but it moves
 * the mask's local x position instead of resizing it.
 */
using DG.Tweening;
using UnityEngine;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Common;

public class ProgressTrack : MonoBehaviour {
    public Transform container;
    public Sprite empty;
    public Sprite full;
    public SpriteMask mask;
    public SpriteRenderer progress1;
    public SpriteRenderer progress2;
    public SpriteRenderer progress3;

    public float min;
    public float mid;
    public float max;

    int currScore;
    int nextScore;

    private void OnEnable()
    {
        container.gameObject.SetActive(true);
        var missionResult = WordCross.Controller.MainController.instance.GetMissionResult();
        var player = PlayerManager.GetInstance().GetPlayer();

        currScore = missionResult.lastBank;
        nextScore = missionResult.currBank;
        // Positioning first makes the track start at the old value before the tween's first
        // update.
        movePosition(currScore);
        DOTween.To(() => currScore, x => movePosition(x), nextScore, 1.0f);
    }

    private void OnDisable()
    {
        container.gameObject.SetActive(false);
    }

    private float movePosition(int score)
    {
        float target = 0;
        if (score == 0)
        {
            target = min;
            progress2.sprite = empty;
            progress3.sprite = empty;
        }
        else if (score == Constants.BANK_LIMIT_MIN)
        {
            target = mid;
            progress2.sprite = full;
            progress3.sprite = empty;
        }
        else if (score < Constants.BANK_LIMIT_MIN)
        {
            target = min + (mid - min) / Constants.BANK_LIMIT_MIN * score;
            progress2.sprite = empty;
            progress3.sprite = empty;
        }
        else if (score < Constants.BANK_LIMIT_MAX)
        {
            // Above 250 the offset runs from mid to max. Example: mid 100, max 300, score 400
            // gives 100 + 200 / 250 * 150 = 220.
            target = mid + (max - mid) / (Constants.BANK_LIMIT_MAX - Constants.BANK_LIMIT_MIN) * (score - Constants.BANK_LIMIT_MIN);
            progress2.sprite = full;
            progress3.sprite = empty;
        }
        else if (score == Constants.BANK_LIMIT_MAX)
        {
            target = max;
            progress2.sprite = full;
            progress3.sprite = full;
        }
        // Only x carries the result; y and z are set to 0 on every step.
        mask.transform.localPosition = new Vector3(target, 0);

        return target;

    }

}
