/*
 * Shows a coin reward as "x" plus its amount, and passes that stored amount to the main
 * controller's coin animation on close.
 */
using UnityEngine;
using UnityEngine.UI;
using Toybox;
using WordCross.Model;

public class StarbufCoinView : StarbufView
{
    public Text coinText;
    private int coin;

    public void SetCoin(int coin)
    {
        this.coin = coin;
        coinText.text = "x" + coin;
    }

	public void OnClose()
	{
		WordCross.Controller.MainController.instance.AnimRewardCoin(coin);
	}
}
