/*
 * Builds the player's Facebook friend list and looks up each friend's mission progress in
 * Firebase, for a ranking and for neighbours around a given level. PreloadPlayerFriendsData pages
 * through Facebook friends into a dictionary keyed by Facebook id. After the last page it sets
 * IsFacebookFriendLoaded and starts a two-step Firebase lookup for each friend not yet loaded. A
 * PlayerFriend starts at currMissionIndex -1, meaning not loaded. Every lookup path sets the
 * index, using 0 on failure or a missing record, which lets IsPlayerFriendsLoadFinished report
 * completion.
 */
using System.Collections.Generic;
using Firebase.Database;
using Fendelix.Commons;
using Toybox.Commons;
using UnityEngine;
using WordCross.Controller;
using WordCross.Entity;
using WordCross.Plugin;
using WordCross.Storage;

namespace WordCross.Model
{

    /// <summary>
    /// Ranking entry; currMissionIndex stays -1 while the friend's progress is still being fetched.
    /// </summary>
    public class PlayerFriend
    {
        public string firebaseId;
        public string facebookId;
        public string nickname;
        public int currMissionIndex;

        public string headImgUrl;

        /// <summary>
        /// Entry built from Facebook data, marked not loaded (-1) until LoadFirebaseUserAsync fills
        /// in its progress.
        /// </summary>
        public static PlayerFriend ValueOf(string facebookId, string nickname)
        {
            return new PlayerFriend()
            {
                facebookId = facebookId,
                nickname = nickname,
                currMissionIndex = -1
            };
        }


        /// <summary>
        /// Entry with a known mission index and avatar URL; an index of 0 or more counts as loaded.
        /// </summary>
        public static PlayerFriend ValueOf(int currMissionIndex,string headImgUrl)
        {
            //用户查排行接口
            return new PlayerFriend()
            {
                currMissionIndex = currMissionIndex,
                headImgUrl = headImgUrl
            };
        }

        public bool DataLoaded()
        {
            return this.currMissionIndex >= 0;
        }
    }




    public class PlayerRelationManager : InitComponent
    {
        //singleton
        private static PlayerRelationManager instance = null;

        /// <summary>
        /// Friends keyed by Facebook user id; AddFriend keeps the first entry added for an id.
        /// </summary>
        private Dictionary<string, PlayerFriend> friends = new Dictionary<string, PlayerFriend>();

        private bool isInit;
        private StorageManager storage;

        public bool IsFacebookFriendLoaded
        {
            get;private set;
        }

        public bool Inited()
        {
            return isInit;
        }

        /// <summary>
        /// Setup that runs only once because of isInit; the first call clears the Facebook-loaded
        /// flag.
        /// </summary>
        public void Reload()
        {
            if (Inited())
            {
                return;
            }
             storage = StorageManager.GetInstance();

            IsFacebookFriendLoaded = false;
            isInit = true;
        }

        public static PlayerRelationManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PlayerRelationManager();
            }

            return instance;
        }

        public PlayerFriend GetNearestPlayerFriend(bool left)
        {
            return null;
        }

        /// <summary>
        /// True only after the last Facebook page has arrived and every friend has an index of 0 or
        /// more. A failed Facebook request never sets the flag, so this stays false.
        /// </summary>
        public bool IsPlayerFriendsLoadFinished()
        {
            if (!IsFacebookFriendLoaded)
            {
                return false;
            }

            foreach(var friend in this.friends.Values)
            {
                if (!friend.DataLoaded())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requests one page of friends, adds them, then calls itself with the next-page token
        /// until none is returned. Firebase lookups start only after the last page, so friends from
        /// every page are collected first. Friends already loaded are skipped, so a repeat call
        /// does not fetch them again.
        /// </summary>
        public void PreloadPlayerFriendsData(string page)
        {
            Logger.log("===开始获取玩家好友");
            FacebookPlugin.GetInstance().GetFacebookFriends(page, data =>
            {
                SuccessHandlerFacebookUser(data);

                //开始下一页执行
                string nextPage = FacebookFriendResultHelper.GetNextPage(data);
                if (!string.IsNullOrEmpty(nextPage))
                {
                    PreloadPlayerFriendsData(nextPage);
                }
                else
                {
                    IsFacebookFriendLoaded = true;
                    Debug.LogWarning("Get Facebook User Success");

                    //开始异步查找firebase数据
                    foreach (var player in this.friends.Values)
                    {
                        if (player.DataLoaded())
                        {
                            continue;
                        }
                        LoadFirebaseUserAsync(player);
                    }
                }
            }, FailureHandlerFacebookUser);
        }

        private void FailureHandlerFacebookUser()
        {
            Debug.LogWarning("Get Facebook User Failure");
        }


        private void SuccessHandlerFacebookUser(IDictionary<string, object> data)
        {
            List<FacebookUser> usersData = FacebookFriendResultHelper.GetData(data);
            foreach (FacebookUser user in usersData)
            {
                AddFriend(user);
            }
        }


        /// <summary>
        /// An id already present, from a repeated page or call, is ignored, keeping the existing
        /// entry and any progress it has loaded.
        /// </summary>
        private void AddFriend(FacebookUser user)
        {
            Debug.LogWarning("====Add the Facebook Friends:" + user.id + ",==" + user.nickname);
            var friend = friends.GetValueOrDefault(user.id, null);
            if (friend != null)
            {
                return;
            }
            friend = PlayerFriend.ValueOf(user.id, user.nickname);
            friends.Add(user.id, friend);
        }

        //异步加载firebase用户
        private void LoadFirebaseUserAsync(PlayerFriend friend)
        {
            //首先查询用用户ID/userIds/${firebaseId}
            FirebasePlugin.GetInstance().AsyncGetFirebaseIdWithFacebookId(friend.facebookId).ContinueWith(
            futureFirebaseId =>
            {
                //第一次查询成功
                if (!ActionUtils.LogTaskCompletion(futureFirebaseId, "AsyncGetFirebaseIdWithFacebookId")
                )
                {
                    // A failed id lookup still sets 0, so this friend counts as loaded and the
                    // load can finish.
                    friend.currMissionIndex = 0;
                    return;
                }
                Debug.Log("==获取好友数据firebaseId");

                //之前未登录过
                DataSnapshot firstSnapshot = futureFirebaseId.Result;
                // No Firebase id is mapped to this Facebook id, so the friend is treated as having
                // no progress.
                if (firstSnapshot == null || firstSnapshot.Value == null)
                {
                    friend.currMissionIndex = 0;
                    return;
                }

                string firebaseId = firstSnapshot.Value as string;
                Debug.Log("==获取好友数据firebaseId:" + firebaseId);

                // Second step: reads the full user record for the Firebase id that was found.
                FirebasePlugin.GetInstance().AsyncReadFirebaseUsers(firebaseId)
                .ContinueWith(futurePlayerFriend =>
                {
                    //查询用户数据成功
                    if (!ActionUtils.LogTaskCompletion(futurePlayerFriend, "AsyncReadFirebaseUsers"))
                    {
                        friend.currMissionIndex = 0;
                        return;
                    }

                    //之前未登录过
                    DataSnapshot loadPlayerSnapshot = futurePlayerFriend.Result;
                    if (loadPlayerSnapshot == null || loadPlayerSnapshot.Value == null)
                    {
                        friend.currMissionIndex = 0;
                        return;
                    }

                    // Progress is read from the modules/mission/CurrMission child. A missing value
                    // becomes 0; otherwise the value's text is parsed as an int.
                    DataSnapshot dataSnapshot = loadPlayerSnapshot.Child("/modules/mission/CurrMission");
                    object currMissionIndexObject = dataSnapshot.GetValue(true);

                    Debug.Log("==获取Facebook好友,id[{}],nickname[{}]" + friend.facebookId + "___" + friend.nickname);
                    friend.currMissionIndex = currMissionIndexObject == null ? 0 : int.Parse(currMissionIndexObject.ToString());
                    friend.firebaseId = firebaseId;
                    Debug.Log("===获取玩家好友:" + friend.nickname);
                });
            });
        }

        /// <summary>
        /// Returns a new list, so callers can sort or edit it without changing the dictionary.
        /// </summary>
        public List<PlayerFriend> GetPlayerFriends()
        {
            List<PlayerFriend> result = new List<PlayerFriend>();
            result.AddRange(this.friends.Values);
            return result;
        }

        /// <summary>
        /// Adds a fresh self entry and sorts by mission index, highest first, by negating the
        /// comparison. List.Sort is not stable, so entries with equal indexes have no fixed order.
        /// </summary>
        public List<PlayerFriend> GetRankListWithSelf()
        {
            PlayerFriend selfuser = GetSelfPlayerFriend();
            List<PlayerFriend> result = new List<PlayerFriend>();
            result.AddRange(this.friends.Values);
            result.Add(selfuser);
            result.Sort((x, y) => { return -x.currMissionIndex.CompareTo(y.currMissionIndex); });

            return result;
        }

        public HashSet<string> GetSenedFirebaseIds()
        {
            HashSet<string> firebaseIds = new HashSet<string>();
            return firebaseIds;
        }

        /// <summary>
        /// Built on each call from the stored player and MissionManager's current index; it is
        /// never added to the friend dictionary.
        /// </summary>
        public PlayerFriend GetSelfPlayerFriend()
        {
            PlayerEntity playerEntity = PlayerManager.GetInstance().GetPlayer();
            int currMissionIndex = MissionManager.GetInstance().GetCurrMissionIndex();


            return new PlayerFriend() {
                firebaseId = playerEntity.firebaseId,
                facebookId = playerEntity.facebookId,
                nickname = playerEntity.Nickname,
                currMissionIndex = currMissionIndex
            };
        }




        /// <summary>
        /// Friends at or beyond `mission` go to the right slot and the rest to the left. Each slot
        /// keeps the nearest friend (the highest level below, the lowest at or above) and stays
        /// null when none match.
        /// </summary>
        public PlayerFriend[] GetLeftAndRightPlayerFriends(int score, int mission)
        {
            List<PlayerFriend> friends = GetInstance().GetPlayerFriends();
            
            // The sentinels let any loaded friend below mission fill the left slot and any friend
            // at or above it fill the right. A friend still at -1 never beats the left sentinel.
            int leftMission = -1;
            int rightMission = int.MaxValue;

            PlayerFriend leftFriend = null;
            PlayerFriend rightFriend = null;

            // With mission 10 and friends at 5, 8, 10 and 14, the left slot gets 8 and the right
            // gets 10. Equal values are skipped, so on a tie the first friend seen is kept.
            foreach (PlayerFriend friend in friends)
            {
                if (friend.currMissionIndex >= mission)
                {
                    if (friend.currMissionIndex >= rightMission)
                        continue;
                    rightMission = friend.currMissionIndex;
                    rightFriend = friend;
                }
                else
                {
                    if (friend.currMissionIndex <= leftMission)
                        continue;
                    leftMission = friend.currMissionIndex;
                    leftFriend = friend;
                }
            }

            return new PlayerFriend[] { leftFriend, rightFriend };
        }
    }
}
