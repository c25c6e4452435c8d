/*
 * Keeps a player's purchase history and time-limited promotion offers as a serializable entity.
 * AddPromotion and GetLastPromotionItem first drop expired offers through RefreshPromotion. An
 * expired offer moves into shows, and so does one whose id is bought through AddRecord.
 * AddPromotion refuses any id that is already in shows or still active, so AddPromotion offers
 * each id at most once.
 */
using System.Collections.Generic;
using WordCross.Entity;
using Newtonsoft.Json;
using Toybox.Commons;

namespace WordCross.Entity
{
	[System.Serializable]
	public class PurchaseEntity : IEntity
	{
		/// <summary>
		/// Starts with empty collections so Add, Contains and Count work before any data is loaded.
		/// </summary>
		public PurchaseEntity ()
		{
			records = new List<PurchaseRecord>();
			promotions = new List<PromotionItem>();
			shows = new HashSet<string>();
		}

		[JsonProperty]
		public List<PurchaseRecord> records { get; private set;}
		[JsonProperty]
		public List<PromotionItem> promotions { get; private set;}
		[JsonProperty]
		public HashSet<string> shows { get; private set;}
		[JsonProperty]
		public long lastupdate { get; private set;}


		public Module GetModule()
		{
			return Module.PURCHASE;
		}

		public void AddRecord(string id)
		{
			records.Add(PurchaseRecord.ValueOf(id));
			// Walks backwards so removing an item does not shift the ones still to be checked. A
			// bought id leaves the active offers and is marked shown, so it cannot be offered
			// again.
			for (int i = promotions.Count - 1; i >= 0; --i)
			{
				var item = promotions[i];
				if(item.id.Equals(id))
				{
					promotions.Remove(item);
					shows.Add(item.id);
				}
			}
		}

		public bool HasPayment()
		{
			return records.Count > 0;
		}

		/// <summary>
		/// Returns false when the id was already shown or is still active; otherwise the offer is
		/// appended, so it becomes the last item.
		/// </summary>
		public bool AddPromotion(string purchaseId, PromotionType type, int limittime)
		{
			RefreshPromotion();
			if(shows.Contains(purchaseId))
				return false;
			foreach (var item in promotions)
			{
				if(item.id.Equals(purchaseId))
					return false;
			}
			promotions.Add(PromotionItem.ValueOf(purchaseId, type, limittime));
			return true;
		}

		public PromotionItem GetLastPromotionItem()
		{
			RefreshPromotion();
			if(promotions.Count == 0) return null;
			return promotions[promotions.Count - 1];
		}

		void RefreshPromotion()
		{
			// Expiry is compared in whole seconds: an item with limittime 100 is removed once the
			// clock reads 100 or later.
			var now = (int)TimeUtil.CurrentTimeSeconds();
			for (int i = promotions.Count - 1; i >= 0; --i)
			{
				var item = promotions[i];
				if(item.limittime <= now)
				{
					promotions.Remove(item);
					shows.Add(item.id);
				}
			}
		}
	}

	[System.Serializable]
	public class PurchaseRecord
	{
		/// <summary>
		/// 購入したスタック Product.definition.id
		/// </summary>
		public string id;
		public long createtime;

		public static PurchaseRecord ValueOf(string id)
		{
			return new PurchaseRecord {id = id, createtime = TimeUtil.CurrentTimeSeconds()};
		}
	}

	[System.Serializable]
	public class PromotionItem
	{
		public string id; //IAPコードのID、IAPのproductIdではない
		public PromotionType type;
		public int limittime;

		public static PromotionItem ValueOf(string id, PromotionType type, int limittime)
		{
			return new PromotionItem {id = id, type = type, limittime = limittime};
		}
	}
}
