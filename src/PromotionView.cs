/*
 * Renders one promotion offer inside PromotionDialog and reports whether its time limit is still
 * running. Reload stores the purchase id and writes the prices. It then hides every optional
 * element and turns elements on by reward type: coin and hint counts, a no-ads marker, and a theme
 * description for skins. A positive times value adds a percentage badge and copies one of the
 * giftImages templates under the gift holder, chosen by promotion type and percentage.
 * UpdateLefttime, polled by the dialog, refreshes the countdown and returns false at the deadline.
 * Buy forwards the stored id to PurchaseController.
 */
using System;
using System.Collections.Generic;
using Toybox.Commons;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Model;

public class PromotionView : MonoBehaviour
{
    public long showtime = 0;

    public Text timeText;
    public GameObject lefttime;

    public Sprite[] sprites;

    public Text originalPrice;
    public Text discountPrice;
    public GameObject times;
    public GameObject noAds;
    public GameObject coin;
    public GameObject hint;
    public Transform gift;
    public Text title;

    /// <summary>
    /// Templates at indices 0 to 3. Index 3 is used only for non-LEVEL offers above 2000 percent.
    /// </summary>
    public Image[] giftImages;

    public Text descForTheme;

    private bool limit = false;
    private DateTime overtime;
    private string purchaseId;

    public void Reload(PurchaseItem purchase)
    {
        purchaseId = purchase.id;
        overtime = DateTime.UtcNow.AddSeconds(showtime);
        discountPrice.text = string.Format("$ {0:N2}", purchase.discountPrice);
        originalPrice.text = string.Format("$ {0:N2}", purchase.originalPrice);

        // Everything optional is hidden first, so the reward loop alone decides what shows.
        coin.SetActive(false);
        hint.SetActive(false);
        noAds.SetActive(false);
        times.SetActive(false);
        lefttime.SetActive(false);
        descForTheme.gameObject.SetActive(false);
        foreach (RewardItem item in purchase.rewards)
        {
            switch (item.type)
            {
                case RewardType.COIN:
                    SetCoinComponent(item.data);
                    break;
                case RewardType.HINT_FREE_COUNT:
                    SetHintComponent(item.data);
                    break;
                case RewardType.NO_ADS:
                    SetNoAdsComponent();
                    break;
                case RewardType.SKIN:
                    SetSkinComponent(item.data);
                    break;
                default:
                    Debug.LogWarning("未处理奖励：" + item.type + "--" + item.data);
                    break;
            }
        }

        // title changes only when times is positive; otherwise it keeps its previous text.
        if (purchase.times > 0)
        {
            this.title.text = purchase.title;
            SetTimesComponent(purchase.promotionType, purchase.times);
        }

        // A limittime of zero or more becomes the deadline and shows the countdown. A negative
        // value turns the limit off, so UpdateLefttime always returns true.
        if (purchase.limittime >= 0)
        {
            limit = true;
            overtime = TimeUtil.ParseDateTime(purchase.limittime);
            lefttime.SetActive(true);
        }
        else
        {
            limit = false;
        }
    }

    private void SetNoAdsComponent()
    {
        noAds.SetActive(true);
    }

    /// <summary>
    /// LEVEL offers use image 0 below 200, image 1 from 200 to 249, and image 2 from 250 up. Other
    /// types use image 0 below 150, image 1 from 150 to 199, image 2 from 200 to 2000, and image 3
    /// above 2000, with the percentage badge hidden again. Example: a BANK offer with 175 shows
    /// image 1 and "175% more".
    /// </summary>
    private void SetTimesComponent(PromotionType type, int value)
    {
        times.SetActive(true);
        times.GetComponentInChildren<Text>().text = string.Format("<size=34>{0}%</size>\n more", value);

        Image image = null;
        if (type == PromotionType.LEVEL)
        {
            if (value < 200)
            {
                image = giftImages[0];
            }
            else if (value < 250)
            {
                image = giftImages[1];
            }
            else if (value < 300)
            {
                image = giftImages[2];
            }
            else
            {
                image = giftImages[2];
            }
        }
        else
        {
            if (value < 150)
            {
                image = giftImages[0];
            }
            else if (value < 200)
            {
                image = giftImages[1];
            }
            else if(value <=2000)
            {
                image = giftImages[2];
            }
            else
            {
                times.SetActive(false);
                image = giftImages[3];
            }
        }

        if (image != null)
        {
            // A copy of the chosen image replaces the one under the gift holder, with reset scale
            // and position.
            for (int i = gift.childCount - 1; i >= 0; i--)
            {
                Destroy(gift.GetChild(i).gameObject);
            }
            Image temp = Instantiate(image);
            // Passing false to SetParent keeps local rather than world values. Scale and position
            // are then reset explicitly so the copy sits at the holder's origin.
            temp.transform.SetParent(gift, false);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
        }
    }

    private void SetSkinComponent(int amount)
    {
        descForTheme.gameObject.SetActive(true);
    }

    private void SetCoinComponent(int amount)
    {
        coin.SetActive(true);
        coin.GetComponentInChildren<Text>().text = "×" + amount;
    }

    private void SetHintComponent(int amount)
    {
        hint.SetActive(true);
        hint.GetComponentInChildren<Text>().text = "×" + amount;
    }

    /// <summary>
    /// Applies the same rule as PromotionPanel: the truncated remaining seconds must be above zero,
    /// so with under one second left it returns false.
    /// </summary>
    public bool UpdateLefttime()
    {
        if (!limit)
        {
            return true;
        }
        int secondsLeft = (int)(overtime.Subtract(DateTime.UtcNow).TotalSeconds);
        if (secondsLeft <= 0)
        {
            return false;
        }
        timeText.text = TimeUtil.ParseLefttimeWithSecond(secondsLeft);
        return true;
    }

    public void Buy()
    {
        PurchaseController.instance.Buy(purchaseId);
    }
}
