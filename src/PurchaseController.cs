using EasyMobile;
using UnityEngine;
using WordCross.Dialog;
using WordCross.Model;

/// <summary>
/// Buys products through IAPManager and grants them once the store reports the purchase paid.
/// </summary>
public class PurchaseController : MonoBehaviour
{
    public static PurchaseController instance;

    void Awake()
    {
        instance = this;
        IAPManager.PurchaseCompleted += HandlePurchaseCompleted;
        IAPManager.PurchaseFailed += HandlePurchaseFailed;
    }

    void OnDestroy()
    {
        IAPManager.PurchaseCompleted -= HandlePurchaseCompleted;
        IAPManager.PurchaseFailed -= HandlePurchaseFailed;
    }

    /// <summary>
    /// pig_01 and pig_03 are paid out of the bank and have no config row, so they skip the check.
    /// </summary>
    public void Buy(string id)
    {
        bool pig = EM_IAPConstants.Product_pig_01.Equals(id) || EM_IAPConstants.Product_pig_03.Equals(id);
        if (!pig && !PurchaseManager.GetInstance().CheckProductEnable(id))
        {
            Debug.LogWarning("product not enabled: " + id);
            return;
        }
        Debug.Log("Buy " + id);
        IAPManager.Purchase(id);
    }

    void HandlePurchaseCompleted(IAPProduct product)
    {
        Debug.Log("Purchase completed: " + product.Name);
        PurchaseManager.GetInstance().DrawReward(product.Name);
        // An open bank dialog shows the emptied bank after a pig purchase.
        BankPanel bank = DialogController.instance.current == null ? null : DialogController.instance.current.GetComponentInChildren<BankPanel>();
        if (bank != null)
        {
            bank.ReloadData(PlayerManager.GetInstance().GetPlayer().Bank);
        }
    }

    void HandlePurchaseFailed(IAPProduct product, string reason)
    {
        Debug.Log("Purchase failed: " + product.Name + ", " + reason);
        AlertController.instance.Show("Purchase failed: " + reason);
    }
}
