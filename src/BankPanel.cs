/*
 * Shows the piggy bank's balance as a progress bar, a pig graphic and price labels, and sends the
 * two pig purchase buttons to PurchaseController. ReloadData is the entry point. It stores the
 * balance in currScore and nextScore, calls MovePosition to size the mask and pick the two marker
 * sprites, then calls SetPigState to pick the pig object and its animator state, and finally fills
 * the coin labels. MovePosition maps the balance piecewise onto the serialized min, mid and max
 * widths, with BANK_LIMIT_MIN and BANK_LIMIT_MAX as the breakpoints.
 */
using DG.Tweening;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Dialog;
using WordCross.Common;

public class BankPanel : MonoBehaviour
{
    /// <summary>
    /// Marker sprites for progress2 and progress3. A marker shows empty until the balance reaches
    /// its limit and full from then on.
    /// </summary>
    public Sprite empty;
    public Sprite full;
    public Image progress2;
    public Image progress3;
    /// <summary>
    /// MovePosition sets its width so that it reveals the filled part of the bar.
    /// </summary>
    public RectTransform mask;

    int currScore;
    int nextScore;

    public Text coin0;
    public Text coin1;   
    public Text coin2;
    /// <summary>
    /// Mask widths for a balance of zero, BANK_LIMIT_MIN and BANK_LIMIT_MAX. Widths for balances in
    /// between are interpolated linearly.
    /// </summary>
    public float min;
    public float mid;
    public float max;

    public GameObject pig01;
    public GameObject pig02;

    public Animator pigAnimatorController;

    public void BuyPig1()
    {
        PurchaseController.instance.Buy(EM_IAPConstants.Product_pig_01);
    }

    public void BuyPig3()
    {
        PurchaseController.instance.Buy(EM_IAPConstants.Product_pig_03);
    }

    public void ReloadData(int bank)
    {
        currScore = bank;
        nextScore = bank;

        if (currScore == nextScore)
        {
            MovePosition(nextScore);
            SetPigState();
        }
        else
        {
            DOTween.To(() => currScore, x =>
            {
                MovePosition(x);
            }, nextScore, 0.4f).OnComplete(SetPigState);
        }

        // pig02 stands for an empty bank and pig01 for any nonzero balance. SetPigState makes the
        // same choice from currScore.
        if (nextScore == 0)
        {
            pig01.SetActive(false);
            pig02.SetActive(true);
        }
        else
        {
            pig01.SetActive(true);
            pig02.SetActive(false);
        }

        coin0.text = string.Format("{0}", bank);
        coin1.text = string.Format("=     {0}", bank);
        // coin2 shows three times the balance, so a bank of 120 reads "=     360".
        coin2.text = string.Format("=     {0}", bank * 3);
    }

    /// <summary>
    /// Returns the width it applied. Zero maps to min, BANK_LIMIT_MIN to mid and BANK_LIMIT_MAX to
    /// max. Balances below BANK_LIMIT_MIN interpolate between min and mid, and balances between the
    /// two limits interpolate between mid and max.
    /// </summary>
    private float MovePosition(int score)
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
            // Example with min 0, mid 100 and a BANK_LIMIT_MIN of 200: a score of 50 gives 0 + 100
            // / 200 * 50 = 25. The float subtraction comes first, so the division is done in
            // floating point.
            target = min + (mid - min) / Constants.BANK_LIMIT_MIN * score;
            progress2.sprite = empty;
            progress3.sprite = empty;
        }
        else if (score < Constants.BANK_LIMIT_MAX)
        {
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

        // Only the width changes; the height is copied from the current sizeDelta.
        mask.sizeDelta = new Vector3(target, mask.sizeDelta.y);

        return target;
    }

    /// <summary>
    /// Driven by currScore. At exactly BANK_LIMIT_MAX the animator gets full = true and plays
    /// FullState. Any other nonzero balance plays IdleState, and a zero balance leaves the animator
    /// untouched.
    /// </summary>
    private void SetPigState()
    {

        if (currScore == 0)
        {
            pig01.SetActive(false);
            pig02.SetActive(true);
        }
        else
        {
            pig01.SetActive(true);
            pig02.SetActive(false);
            if (currScore == Constants.BANK_LIMIT_MAX)
            {
                pigAnimatorController.SetBool("full", true);
                pigAnimatorController.Play("FullState");
            }
            else
            {
                pigAnimatorController.SetBool("full", false);
                pigAnimatorController.Play("IdleState");
            }
        }
    }
}
