/*
 * Holds one player's saved data: id, social ids, create and update times in Unix seconds, a
 * login-day counter, and entities keyed by their module number. Flags marks which modules have
 * been filled. Entities and Flags are excluded from JSON. For that reason, ConvertFromFirebase
 * deserializes the header fields and then rebuilds each entity from the snapshot's "modules"
 * child. Set stores an entity and, when time has moved on, advances Updatetime and LoginDays.
 */
using System;
using System.Collections.Generic;
using WordCross.Model;
using Firebase.Database;
using Toybox.Commons;
using Newtonsoft.Json;

namespace WordCross.Entity
{
    public class DataSet
    {
        /// <summary>
        /// Newtonsoft also uses this constructor, so deserialized instances start with empty,
        /// non-null Entities and Flags.
        /// </summary>
        public DataSet()
        {
            Entities = new Dictionary<int, IEntity>();
            Flags = new Dictionary<int, bool>();
        }

        [JsonProperty]
        public string Id { get; private set; }
        /// <summary>
        /// Private getters make these two ids write-only from outside, but JsonProperty still
        /// includes them in JSON.
        /// </summary>
        [JsonProperty]
        public string FacebookId { private get; set; }
        [JsonProperty]
        public string FirebaseId { private get; set; }
        [JsonProperty]
        public int Createtime { get; private set; }
        [JsonProperty]
        public int Updatetime { get; private set; }

        [JsonProperty]
        public int LoginDays { get; private set; }

        [JsonIgnore]
        public Dictionary<int, IEntity> Entities { get; private set; }
        [JsonIgnore]
        public Dictionary<int, bool> Flags { get; private set; }


        /// <summary>
        /// The account's device string becomes the id, and the current Unix second is used as both
        /// create and update time.
        /// </summary>
        public static DataSet ValueOf(Account account)
        {
            return ValueOf(account.device, (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        }

        public static DataSet ValueOf(string id, int createtime)
        {
            return ValueOf(id, createtime, createtime);
        }

        public static DataSet ValueOf(string id, int createtime, int updatetime)
        {
            return new DataSet { Id = id, Entities = new Dictionary<int, IEntity>(), Flags = new Dictionary<int, bool>(), Updatetime = updatetime, Createtime = createtime };
        }

        /// <summary>
        /// Createtime stays 0 on this path. Two entities with the same module overwrite each other,
        /// the later one winning, and every stored module gets a true flag.
        /// </summary>
        public static DataSet ValueOf(string id, Dictionary<string, IEntity> entities, int lastupdate)
        {
            DataSet dataset = new DataSet();
            dataset.Id = id;
            dataset.Entities = new Dictionary<int, IEntity>();
            dataset.Flags = new Dictionary<int, bool>();
            foreach (IEntity entity in entities.Values)
            {
                int module = (int)entity.GetModule();
                dataset.Entities[module] = entity;
                dataset.Flags[module] = true;
            }
            dataset.Updatetime = lastupdate;
            return dataset;
        }

        /// <summary>
        /// Entities are keyed by module, so storing a second entity of the same module replaces the
        /// first.
        /// </summary>
        public void Set(IEntity entity)
        {
            int module = (int)entity.GetModule();
            Entities[module] = entity;
            Flags[module] = true;

            DateTime current = DateTime.UtcNow;
            long timestamp = (int)current.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            // Both counters move only when the stored update time is older than now. If the date
            // parsed from Updatetime differs from today's UTC date, LoginDays rises by one. For
            // example, an update at 23:00 followed by a Set at 01:00 the next day adds one login
            // day.
            if (Updatetime < timestamp)
            {
                var updateTime = TimeUtil.ParseDateTime(Updatetime);
                if(updateTime.Date != current.Date)
                {
                    LoginDays += 1;
                }
                Updatetime = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            }
        }

        public T Get<T>(Module module) where T : IEntity
        {
            // default(T) is passed as the fallback for an absent module. A stored entity of
            // another type makes the cast throw InvalidCastException.
            return (T)Entities.GetValueOrDefault((int)module, default(T));
        }

        public static DataSet ConvertFromFirebase(DataSnapshot snapshot)
        {
            string json = snapshot.GetRawJsonValue();
            DataSet dataset = JsonConvert.DeserializeObject<DataSet>(json);

            // Each child key is upper-cased and parsed as a Module name, so "player" maps to
            // PLAYER. An unknown name makes Enum.Parse throw. Modules without a case are skipped,
            // and Flags is not touched here.
            DataSnapshot modulesSnapShot = snapshot.Child("modules");
            foreach(DataSnapshot child in modulesSnapShot.Children)
            {
                Module module = (Module)Enum.Parse(typeof(Module), child.Key.ToUpper());
                switch (module)
                {
                    case Module.PLAYER:
                        dataset.Entities[(int)module] = JsonConvert.DeserializeObject<PlayerEntity>(child.GetRawJsonValue());
                        break;
                    case Module.MISSION:
                        dataset.Entities[(int)module] = JsonConvert.DeserializeObject<MissionEntity>(child.GetRawJsonValue());
                        break;
                    case Module.SETTING:
                        dataset.Entities[(int)module] = JsonConvert.DeserializeObject<SettingEntity>(child.GetRawJsonValue());
                        break;
                    case Module.PURCHASE:
                        dataset.Entities[(int)module] = JsonConvert.DeserializeObject<PurchaseEntity>(child.GetRawJsonValue());
                        break;
                    case Module.STARBUF:
                        dataset.Entities[(int)module] = JsonConvert.DeserializeObject<StarbufEntity>(child.GetRawJsonValue());
                        break;
                }
            }
            return dataset;
        }
    }
}
