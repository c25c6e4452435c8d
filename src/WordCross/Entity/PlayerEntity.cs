/*
 * Holds the player's persistent profile and inventory: currency, bank, item counts and buff times,
 * login and reward tracking, owned themes, finished guide steps, ad and rating flags, and social
 * identity. Properties marked JsonProperty are written and read by Newtonsoft despite their
 * internal setters. GetModule tags the object as PLAYER, the key DataSet stores it under.
 */
using System.Collections.Generic;

namespace WordCross.Entity
{
    [System.Serializable]
    public class PlayerEntity : IEntity
    {
        /// <summary>
        /// A new player starts with zero currency and items, the Ligh item locked, no guide steps
        /// done, and theme 0 already owned.
        /// </summary>
        public PlayerEntity()
        {
            Gold = 0;
            DailyRewardDays = new List<string>();

            Hint = 0;
            Ligh = 0;
            Dict = 0;
            Score = 0;
            LighLocked = true;

            guideRecords = new HashSet<int>();

            Themes = new HashSet<int>();
            Themes.Add(0);
        }

        /// <summary>
        /// These two ids are serialized under their lower-case property names as written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string firebaseId { get; internal set; }
        [Newtonsoft.Json.JsonProperty]
        public string facebookId { get; internal set; }

        /// <summary>
        /// 用户持有的金币
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Gold { get; internal set; }

        /// <summary>
        /// 每个月，每日1次的砍砖签到
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<string> DailyRewardDays { get; internal set; }

        /// <summary>
        /// 最后更新本集对象的时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long Lastupdate { get; internal set; }

        /// <summary>
        /// 标记玩家登陆的天数，首次登陆从0计数，超过一定天数的玩家开启特权（使用道具，开启自动升级） 
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int LoginDays { get; internal set; }

        /// <summary>
        /// 玩家击败的关卡数 
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Score { get; internal set; }

        /// <summary>
        /// 玩家名字
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Nickname { get; internal set; }

        /// <summary>
        /// 头像
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HeadImgUrl { get; internal set; }

        /// <summary>
        /// 已经领取FB奖励
        /// </summary>
		[Newtonsoft.Json.JsonProperty]
		public bool IsDrawFbReward { get; internal set; }

        /// <summary>
        /// 玩家储蓄
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Bank { get; internal set; }

        /// <summary>
        /// 用户通过最后一个关卡的时间
        /// </summary>
        public long LastPassMissionTime { get; internal set; }

        /// <summary>
        /// 玩家持有的 显示解析 道具
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Hint { get; internal set; }

        /// <summary>
        /// 玩家持有的 小灯泡 道具
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Ligh { get; internal set; }

        /// <summary>
        /// 玩家持有的 添加字池 道具
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Dict { get; internal set; }

        /// <summary>
        /// Starts as true in the constructor.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool LighLocked { get; internal set; }

        [Newtonsoft.Json.JsonProperty]
        public long HintBuffTime { get; internal set; }

        [Newtonsoft.Json.JsonProperty]
        public long LighBuffTime { get; internal set; }

        [Newtonsoft.Json.JsonProperty]
        public long DictBuffTime { get; internal set; }

        /// <summary>
        /// 教学标记
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public HashSet<int> guideRecords { get; internal set; }

        /// <summary>
        /// 是否移除广告
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool NoAds { get; internal set; }

        /// <summary>
        /// 玩家拥有的主题
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public HashSet<int> Themes { get; internal set; }

        [Newtonsoft.Json.JsonProperty]
        public bool rate { get; internal set; }

        /// <summary>
        /// Only gold is set; all other fields keep the constructor defaults.
        /// </summary>
        public static PlayerEntity ValueOf(int gold)
        {
            return new PlayerEntity { Gold = gold };
        }

        public Module GetModule()
        {
            return Module.PLAYER;
        }
    }
}
