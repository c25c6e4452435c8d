/*
 * Fills an on-screen promotion offer from a PurchaseItem and hides itself once its time limit
 * passes. Reload picks one of two layouts: any SKIN reward selects themeItem with a coin count;
 * otherwise oneTimeItem shows prices, coin and hint rewards and, when times is positive, a bonus
 * badge whose art depends on promotion type and level. Both layouts set limit and overtime from
 * limittime. Update calls UpdateLefttime every frame, which writes the countdown into the active
 * layout and deactivates the panel once it returns false. Buy sends the stored purchase id to
 * PurchaseController.
 */
using EasyMobile;
using System;
using System.Collections.Generic;
using Toybox.Commons;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Model;

public class PromotionPanel : MonoBehaviour
{
    public long showtime = 0;

    public Text timeText;
    public GameObject lefttime;

    public GameObject oneTimeItem;
    public GameObject themeItem;

    /// <summary>
    /// SetTimesComponent indexes both arrays with levels 0, 1 and 2, so each array needs at least
    /// three entries.
    /// </summary>
    public Sprite[] giftSprites;
    public Sprite[] backSprites;

    public Text originalPrice;
    public Text discountPrice;
    public GameObject times;
    public GameObject noAds;
    public GameObject coin;
    public GameObject hint;

    public Text giftName;
    public Image gift;
    public Image back;

    public Text coinForTheme;
    public Text originalPriceForTheme;
    public Text discountPriceForTheme;
    public GameObject lefttimeForTheme;
    public Text timeTextForTheme;

    private string purchaseId;
    /// <summary>
    /// When false, UpdateLefttime skips the countdown and the panel never hides itself.
    /// </summary>
    private bool limit = false;
    /// <summary>
    /// UTC deadline, compared against DateTime.UtcNow.
    /// </summary>
    private DateTime overtime;
    /// <summary>
    /// Selects which countdown text UpdateLefttime writes to.
    /// </summary>
    private bool isThemePanel = false;

    /// <summary>
    /// Once the panel is deactivated, Unity stops calling Update until something reactivates it.
    /// </summary>
    public void Update()
    {
        var hasTime = UpdateLefttime();
        if (!hasTime)
        {
            gameObject.SetActive(false);
        }
    }

    public void Reload(PurchaseItem purchase)
    {
        purchaseId = purchase.id;
        overtime = DateTime.UtcNow.AddSeconds(showtime);

        // Both layouts are hidden first, so switching between theme and one-time offers never
        // leaves both active.
        themeItem.SetActive(false);
        oneTimeItem.SetActive(false);

        // One SKIN reward anywhere in the list makes this a theme offer. Coins are the only reward
        // type filled in here; every other type is logged as a warning.
        if (IsThemeReward(purchase.rewards))
        {
            isThemePanel = true;
            themeItem.SetActive(true);
            foreach (RewardItem item in purchase.rewards)
            {
                switch (item.type)
                {
                    case RewardType.COIN:
                        // A coin reward with data 500 shows ×500.
                        coinForTheme.text = "×" + item.data;
                        break;
                    default:
                        Debug.LogWarning("未处理奖励：" + item.type + "--" + item.data);
                        break;
                }
            }

            // A limittime of zero or more is parsed by TimeUtil.ParseDateTime into the deadline. A
            // negative value means no limit.
            if (purchase.limittime >= 0)
            {
                limit = true;
                overtime = TimeUtil.ParseDateTime(purchase.limittime);
                lefttimeForTheme.SetActive(true);
            }
            else
            {
                limit = false;
                lefttimeForTheme.SetActive(false);
            }
        }
        else
        {
            isThemePanel = false;
            oneTimeItem.SetActive(true);
            // Prices use two decimals after a dollar sign, so 4.99 shows $4.99.
            discountPrice.text = string.Format("${0:N2}", purchase.discountPrice);
            originalPrice.text = string.Format("${0:N2}", purchase.originalPrice);
            // Every optional badge is hidden before the reward loop turns on the ones this offer
            // needs, so nothing from a previous offer stays visible.
            coin.SetActive(false);
            hint.SetActive(false);
            noAds.SetActive(false);
            times.SetActive(false);
            lefttime.SetActive(false);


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
                    default:
                        Debug.LogWarning("未处理奖励：" + item.type + "--" + item.data);
                        break;
                }
            }

            // The bonus badge and its art change only when times is positive. Otherwise giftName,
            // gift and back keep what they showed last.
            if (purchase.times > 0)
            {
                SetTimesComponent(purchase.promotionType, purchase.times, purchase.title, purchase.level);
            }

            if (purchase.limittime >= 0)
            {
                limit = true;
                overtime = TimeUtil.ParseDateTime(purchase.limittime);
                lefttime.SetActive(true);
            }
            else
            {
                // lefttime stays hidden from the reset above, so no countdown shows.
                limit = false;
            }
        }
    }

    /// <summary>
    /// Returns true at the first SKIN reward. An empty array returns false, which selects the
    /// one-time layout.
    /// </summary>
    private bool IsThemeReward(RewardItem[] items)
    {
        foreach (RewardItem item in items)
        {
            if (item.type == RewardType.SKIN)
            {
                return true;
            }
        }
        return false;
    }

    private void SetTimesComponent()
    {
        noAds.SetActive(true);
    }

    /// <summary>
    /// value is shown as a percentage, so 150 reads "150%" at size 34 followed by "more". LEVEL
    /// offers map levels 0 to 2 to the matching sprites and fall back to index 2 for any other
    /// level. BANK offers change sprites only for levels 0 to 2 and keep the previous sprites
    /// otherwise. Any other type leaves sprites and colors alone.
    /// </summary>
    private void SetTimesComponent(PromotionType type, int value, string title, int level)
    {
        times.SetActive(true);
        times.GetComponentInChildren<Text>().text = string.Format("<size=34>{0}%</size>\n more", value);
        giftName.text = title;

        switch (type)
        {
            case PromotionType.LEVEL:
                {
                    // White is set first so that a black color from an earlier level-1 reload does
                    // not carry over.
                    SetTextColor(Color.white);
                    switch (level)
                    {
                        case 0:
                            gift.sprite = giftSprites[0];
                            back.sprite = backSprites[0];
                            break;
                        case 1:
                            gift.sprite = giftSprites[1];
                            back.sprite = backSprites[1];
                            SetTextColor(Color.black);
                            break;
                        case 2:
                            gift.sprite = giftSprites[2];
                            back.sprite = backSprites[2];
                            break;
                        default:
                            gift.sprite = giftSprites[2];
                            back.sprite = backSprites[2];
                            break;
                    }
                }
                break;
            case PromotionType.BANK:
                {
                    SetTextColor(Color.white);
                    switch (level)
                    {
                        case 0:
                            gift.sprite = giftSprites[0];
                            back.sprite = backSprites[0];
                            break;
                        case 1:
                            gift.sprite = giftSprites[1];
                            back.sprite = backSprites[1];
                            SetTextColor(Color.black);
                            break;
                        case 2:
                            gift.sprite = giftSprites[2];
                            back.sprite = backSprites[2];
                            break;
                    }
                }
                break;
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Applies the same color to the coin and hint labels, whether or not they are active.
    /// </summary>
    void SetTextColor(Color color)
    {
        coin.GetComponentInChildren<Text>().color = color;
        hint.GetComponentInChildren<Text>().color = color;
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

    public void Buy()
    {
        PurchaseController.instance.Buy(purchaseId);
    }

    /// <summary>
    /// Returns true when there is no limit or when time remains, and false once the remaining whole
    /// seconds reach zero or below. The cast truncates toward zero, so 0.9 s left already counts as
    /// expired.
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
        if (isThemePanel)
        {
            timeTextForTheme.text = TimeUtil.ParseLefttimeWithSecond(secondsLeft);
        }
        else
        {
            timeText.text = TimeUtil.ParseLefttimeWithSecond(secondsLeft);
        }

        return true;
    }
}
