/*
 * Dialog wrapper around a PromotionView. It spins a light image every frame and closes itself once
 * the view reports that its time limit has run out. It also closes on any completed IAP purchase
 * while it is enabled. Reload passes the purchase item through to the view.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Dialog;
using WordCross.Model;

public class PromotionDialog : WordCross.Dialog.Dialog
{
    public PromotionView promotionView;
    public Image lightObject;

    protected override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        IAPManager.PurchaseCompleted += IAPManager_PurchaseCompleted;
    }

    void OnDisable()
    {
        IAPManager.PurchaseCompleted -= IAPManager_PurchaseCompleted;
    }

    void IAPManager_PurchaseCompleted(IAPProduct product)
    {
        Close();
    }

    public void Update()
    {
        // Turns 80 degrees per second about z, scaled by frame time so the speed does not depend
        // on frame rate.
        lightObject.transform.Rotate(0, 0, 80 * Time.deltaTime);

        if (promotionView == null)
        {
            return;
        }

        bool hasLefttime = promotionView.UpdateLefttime();
        if (!hasLefttime)
        {
            Close();
        }
    }

    public void Reload(PurchaseItem purchaseItem)
    {
        var res = PurchaseManager.GetPromotionTemplate(purchaseItem.promotionType, purchaseItem.times);
        promotionView.Reload(purchaseItem);
    }
}
