/*
 * Lazily created singleton that holds the level list, the daily reward config and a
 * word-explanation map. Reload is a coroutine that loads the levels asset bundle and parses its
 * JSON on a worker task. It then loads the daily reward resource and sets that on a second task.
 * Initialization is only flagged once both tasks complete, and that can happen after the coroutine
 * has finished. Callers poll Inited() before reading Levels or DailyRewards.
 */
using UnityEngine;
using System.Collections.Generic;
using WordCross;
using WordCross.Model;
using System.Threading.Tasks;

namespace WordCross.Config
{
    public class ConfigManager
    {
        static private ConfigManager instance = null;
        private bool isInit;
        private ConfigManager() { }
        /// <summary>
        /// GetExplainMap hands out this same dictionary, so entries a caller adds there are what
        /// GetWordExplain later finds.
        /// </summary>
        private IDictionary<string, WordExplain> explains = new Dictionary<string, WordExplain>();
        
        public Levels Levels { get; set;}
        public DailyRewardConfig DailyRewards { get; set;}

        public static ConfigManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ConfigManager();
            }
            return instance;
        }

        public bool Inited()
        {
            return isInit;
        }

        public void SetDailyRewards(DailyRewardConfig dailyRewards)
        {
            DailyRewards = dailyRewards;
        }


        public void SetLevels(Levels levels)
        {
            // Levels get 1-based numbers in array order: items[0] becomes lvl 1 and items[4]
            // becomes lvl 5, assigned before Levels is published.
            int i = 1;
            foreach (LevelModel lv in levels.items)
            {
                lv.lvl = i;
                i++;
            }
            Levels = levels;
        }

        public LevelModel GetCurrLevelModel(int index)
        {
            if (Levels == null)
            {
                return null;
            }
            // The index is 0-based: with 10 items, index 9 returns the last level and index 10
            // returns null, as does any call before Levels is set.
            if (index < Levels.items.Length)
            {
                return Levels.items[index];   
            }
            return null;
        }

        private string GetPath()
        {
            Debug.Log("platform:android");
            return Application.dataPath + "!assets/levels.ab";
        }
        
        public System.Collections.IEnumerator Reload()
        {
            if (Inited())
            {
                yield break;
            }

            Debug.Log("==加载AssetBundle文件");

            string path = GetPath();
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(path);

            Debug.LogWarning("==[start]加载关卡配置文件1");
            // The coroutine yields one frame at a time until the bundle finishes loading.
            while (!bundleRequest.isDone)
            {
                yield return null;
            }

            TextAsset levelsAsset = bundleRequest.assetBundle.LoadAsset<TextAsset>("levels");
            string levelsText = levelsAsset.text;

            // The coroutine does not wait for this task; JSON parsing and numbering run on the
            // thread pool while the daily reward load below proceeds.
            Task levelsTask = Task.Run(() => {
                Debug.LogWarning("==[start]加载关卡配置文件1");
                Levels levels = JsonUtility.FromJson<Levels>(levelsText);
                SetLevels(levels);
                Debug.LogWarning("==[start]加载关卡配置文件2");
            });

            Debug.LogWarning("==[close]加载关卡配置文件");

            Debug.LogWarning("==[start]加载每日奖励文件");
            ResourceRequest request = Resources.LoadAsync("DailyRewardConfig");
            while (!request.isDone)
            {
                yield return null;
            }
            Debug.LogWarning("==[close]加载每日奖励文件");
            
            // The explicit cast throws InvalidCastException if the resource is some other type.
            DailyRewardConfig dailyRewardConfig = (DailyRewardConfig)request.asset;
            Task dailyRewardTask = Task.Run(() => {
                SetDailyRewards(dailyRewardConfig);
            });

            // isInit flips only after both tasks finish, so completing this coroutine does not
            // mean the data is ready.
            Task.WhenAll(levelsTask, dailyRewardTask).ContinueWith(a => {
                isInit = true;
            });
            yield break;
        }

        public IDictionary<string, WordExplain> GetExplainMap()
        {
            return explains;
        }

        public WordExplain GetWordExplain(string word) {
            // A null or empty word and a word missing from the map both return null.
            if (string.IsNullOrEmpty(word))
            {
                return null;
            }
            IDictionary<string, WordExplain> map = ConfigManager.GetInstance().GetExplainMap();
            WordExplain explain = null;
            bool found = map.TryGetValue(word, out explain);
            if (found == false) {
                return null;
            }
            return explain;
        }
    }
}
