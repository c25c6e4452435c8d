// Stand-in for Easy Mobile's billing (EasyMobile.IAPManager): every purchase answers unpaid (PurchaseFailed); only a test's own call of CompletePurchaseForTest completes one; no store.
using System;

namespace EasyMobile
{
    public class IAPProduct
    {
        public IAPProduct(string name) { Name = name; }
        public string Name { get; }
    }

    public static class IAPManager
    {
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct, string> PurchaseFailed;

        public static void Purchase(string productName)
        {
            UnityEngine.Debug.Log("[IAP] purchase " + productName + ": unpaid");
            PurchaseFailed?.Invoke(new IAPProduct(productName), "unpaid");
        }

        /// <summary>For tests only: the store reports the product as paid.</summary>
        public static void CompletePurchaseForTest(string productName)
        {
            UnityEngine.Debug.Log("[IAP] purchase " + productName + ": completed by a test");
            PurchaseCompleted?.Invoke(new IAPProduct(productName));
        }
    }
}
