/*
 * Holds a purchasable offer. It is built either from an id with one reward, or from a purchase
 * config entry whose promotion length in seconds becomes an absolute expiry time.
 */
using Toybox.Commons;
namespace WordCross.Model
{
    public class PurchaseItem
    {
        public string id;
        public RewardItem[] rewards;
        public int limittime;
        public float originalPrice;
        public float discountPrice;
        public int times;
        public PromotionType promotionType;
        public string title;

        public int level;
        
        
        /// <summary>
        /// Only id and rewards are set here; every other field keeps its default of zero or null.
        /// </summary>
        public PurchaseItem (string id,RewardItem item)
        {
            this.id = id;
            rewards = new RewardItem[]{item};
        }
        public PurchaseItem(PurchaseConfigItem item){
            id = item.id;
            rewards = new RewardItem[item.rewards.Length];
            for(int i = 0;i< item.rewards.Length; i++){
                rewards[i] = item.rewards[i];
            }
            // After this line, rewards refers to the config's own array rather than the copy
            // filled just above.
            rewards = item.rewards;
            originalPrice = item.originalPrice;
            discountPrice = item.discountPrice;
            times = item.times;
            promotionType = item.promotion.type;
            // For example, at a current time of 1000 s and a promotion sec of 3600, limittime is
            // 4600.
            limittime = (int)TimeUtil.CurrentTimeSeconds() + item.promotion.sec;

            title = item.title;
            level =  item.level;
        }
    }
}
