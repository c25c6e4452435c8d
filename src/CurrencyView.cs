using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WordCross.Model;

/// <summary>
/// The coin counter. The shown count follows the player's gold: deductions show at once, rewards
/// count up, and never past the real balance.
/// </summary>
public class CurrencyView : MonoBehaviour
{
    public Text coinText;
    // Where flying coins land.
    public Transform coinTransform;

    private int gold;

    void Start()
    {
        RefreshView();
    }

    void OnEnable()
    {
        PlayerManager.OnRewardEvent += HandleOnRewardEvent;
        PlayerManager.OnDeductEvent += HandleOnDeductEvent;
    }

    void OnDisable()
    {
        PlayerManager.OnRewardEvent -= HandleOnRewardEvent;
        PlayerManager.OnDeductEvent -= HandleOnDeductEvent;
    }

    void HandleOnRewardEvent(params RewardItem[] rewards)
    {
        int coin = 0;
        foreach (RewardItem item in rewards)
        {
            if (item.type == RewardType.COIN)
            {
                coin += item.data;
            }
        }
        if (coin > 0)
        {
            AnimRewardCoin(coin);
        }
    }

    void HandleOnDeductEvent(params DeductItem[] deducts)
    {
        RefreshView();
    }

    public void RefreshView()
    {
        SetGold(PlayerManager.GetInstance().GetPlayer().Gold);
    }

    /// <summary>
    /// Counts up by coin over 0.5s; the gold was already granted, so the count stops at the
    /// balance.
    /// </summary>
    public void AnimRewardCoin(int coin)
    {
        int target = Mathf.Min(gold + coin, PlayerManager.GetInstance().GetPlayer().Gold);
        DOTween.To(() => gold, x => SetGold(x), target, 0.5f);
    }

    /// <summary>
    /// One flying coin landed.
    /// </summary>
    public void AddGoldWithAnim(int coin)
    {
        SetGold(Mathf.Min(gold + coin, PlayerManager.GetInstance().GetPlayer().Gold));
    }

    void SetGold(int value)
    {
        gold = value;
        coinText.text = gold.ToString();
    }
}
