/*
 * Waits for the friend list, then makes one row per entry of the rank list, which includes the
 * player. The rows are destroyed on disable, so each enable starts from an empty container and
 * builds the ranking again from current data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WordCross.Model;
using WordCross.Plugin;

namespace WordCross.Controller
{
    /// <summary>
    /// Friends ranking with the player among them, built once the friends and their levels are
    /// loaded (after a Facebook sign-in), rebuilt on each enable and destroyed when disabled.
    /// </summary>
    public class RankPanel : MonoBehaviour
    {
        public RankItem rankItemPrefeb;
        public Transform container;

        public void OnEnable()
        {
            StartCoroutine(Reload());
        }

        public void OnDisable()
        {
            foreach (RankItem item in container.GetComponentsInChildren<RankItem>())
            {
                Destroy(item.gameObject);
            }
        }

        IEnumerator Reload()
        {
            while (!PlayerRelationManager.GetInstance().IsPlayerFriendsLoadFinished())
            {
                // Polls once per frame; no row is made until the friend load reports it has
                // finished.
                yield return null;
            }

            string selfFacebookId = PlayerManager.GetInstance().GetPlayer().facebookId;
            List<PlayerFriend> list = PlayerRelationManager.GetInstance().GetRankListWithSelf();
            for (int i = 0; i < list.Count; i++)
            {
                PlayerFriend friend = list[i];
                RankItem item = Instantiate(rankItemPrefeb);
                item.transform.SetParent(container, false);
                item.gameObject.SetActive(true);
                string url = FacebookPlugin.GetHeadImageUrl(friend.facebookId, 100, 100);
                // The rank shown is i, the zero-based list position, so the first row gets 0. The
                // row is flagged as the player's own when its Facebook id matches the player's.
                item.SetContent(i, friend.nickname, friend.currMissionIndex, url, friend.facebookId == selfFacebookId);
            }
        }
    }
}
