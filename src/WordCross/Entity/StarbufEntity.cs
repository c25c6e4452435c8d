/*
 * Tracks progress toward the next starbuf reward: the mission index it is due at, the stages
 * cleared so far and a count for each reward type.
 */
using System.Collections.Generic;
using WordCross.Model;
using WordCross.Common;
using Toybox.Commons;

namespace WordCross.Entity {

	[System.Serializable]
	public class StarbufEntity : IEntity
	{
		/// <summary>
		/// 次に得るスターバフのMissionIndex
		/// </summary>
		public int nextMissionIndex = Constants.INIT_STARBUF_MISSION_INDEX;
		/// <summary>
		/// 次のMissionIndexまでにクリアしたステージ数
		/// </summary>
		public int count;
		public int lastupdate;
		public Dictionary<RewardType, int> records = new Dictionary<RewardType, int>();

		public Module GetModule()
		{
			return Module.STARBUF;
		}

		/// <summary>
		/// Starts a new cycle. Unlike SetNextMissionIndex, this also zeroes count and clears the
		/// per-type reward counts.
		/// </summary>
		public void Reset(int nextMissionIndex)
		{
			this.nextMissionIndex = nextMissionIndex;
			count = 0;
			this.lastupdate = (int)TimeUtil.CurrentTimeSeconds();
			this.records.Clear();
		}

		public void SetNextMissionIndex(int count, int nextMissionIndex)
		{
			this.count = count;
			this.nextMissionIndex = nextMissionIndex;
			this.lastupdate = (int)TimeUtil.CurrentTimeSeconds();
		}

		public void AddRecord(RewardType type)
		{
			// A type seen for the first time starts from 0, so its first call stores 1.
			var val = ToyboxExternTools.GetValueOrDefault(this.records, type, 0);
			this.records [type] = val + 1;
		}
	}
}
