/*
 * Builds the shop once, in Start: it reads product ids by reflection, asks the purchase manager
 * which ones are enabled and how to label them, then decides whether the promotion panel shows.
 */
using System.Reflection;
using EasyMobile;
using UnityEngine.UI;
using WordCross.Model;

namespace WordCross.Dialog
{
    /// <summary>
    /// Shop: one ProductButton per normal_ product of EM_IAPConstants that the purchase config
    /// holds, and the current promotion, if any, in its PromotionPanel.
    /// </summary>
    public class ShopDialog : Dialog
    {
        public ProductButton productButtonPrefeb;
        public UnityEngine.Transform productContainer;
        public PromotionPanel promotionPanel;

        protected override void Start()
        {
            base.Start();

            PurchaseManager purchaseManager = PurchaseManager.GetInstance();
            // GetValue(null) reads each field as a static member, and its value is taken as a
            // product id.
            foreach (FieldInfo field in typeof(EM_IAPConstants).GetFields())
            {
                string id = (string)field.GetValue(null);
                if (!id.StartsWith("normal_") || !purchaseManager.CheckProductEnable(id))
                {
                    continue;
                }
                var config = purchaseManager.GetPurchaseConfigItemById(id);
                ProductButton button = Instantiate(productButtonPrefeb);
                button.id = id;
                button.gameObject.name = id;
                button.transform.SetParent(productContainer, false);
                // N2 always gives two decimals; for example, a title of Coins with a price of 1.5
                // shows as "Coins $1.50".
                button.GetComponentInChildren<Text>().text = string.Format("{0} ${1:N2}", config.title, config.discountPrice);
                button.gameObject.SetActive(true);
            }

            PurchaseItem promotion = purchaseManager.GetCurrPromotionPurchaseItem();
            // With no current promotion, the panel is hidden and Reload is not called.
            promotionPanel.gameObject.SetActive(promotion != null);
            if (promotion != null)
            {
                promotionPanel.Reload(promotion);
            }
        }
    }
}
