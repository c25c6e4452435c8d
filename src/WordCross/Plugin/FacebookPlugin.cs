using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using WordCross.Controller;

namespace WordCross.Plugin
{
    /// <summary>
    /// Facebook sign-in, the friends list, invites and shares.
    /// </summary>
    public class FacebookPlugin : InitComponent
    {
        private const int FRIENDS_PAGE_SIZE = 25;

        private static FacebookPlugin instance = null;
        private bool isInit;

        private FacebookPlugin()
        {
        }

        public static FacebookPlugin GetInstance()
        {
            if (instance == null)
            {
                instance = new FacebookPlugin();
            }
            return instance;
        }

        public bool Inited()
        {
            return isInit;
        }

        /// <summary>
        /// Inited turns true when the SDK reports its start.
        /// </summary>
        public void Reload()
        {
            if (FB.IsInitialized)
            {
                isInit = true;
                return;
            }
            FB.Init(() =>
            {
                Debug.Log("==Facebook initialized");
                isInit = true;
            });
        }

        /// <summary>
        /// Hands the new access token to callback, or null when the login failed or was cancelled.
        /// </summary>
        public void Login(Action<AccessToken> callback)
        {
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, result =>
            {
                if (result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error))
                {
                    Debug.LogWarning("==Facebook login not completed:" + (result == null ? "no result" : result.Error));
                    callback(null);
                    return;
                }
                callback(AccessToken.CurrentAccessToken);
            });
        }

        /// <summary>
        /// Null while no one is signed in.
        /// </summary>
        public string GetFacebookId()
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            return token == null ? null : token.UserId;
        }

        /// <summary>
        /// Reads one page of friends; page is the "after" cursor of the previous page, empty for
        /// the first.
        /// </summary>
        public void GetFacebookFriends(string page, Action<IDictionary<string, object>> success, Action failure)
        {
            string query = "/me/friends?fields=id,name&limit=" + FRIENDS_PAGE_SIZE;
            if (!string.IsNullOrEmpty(page))
            {
                query += "&after=" + page;
            }
            FB.API(query, HttpMethod.GET, result =>
            {
                if (result == null || !string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null)
                {
                    Debug.LogWarning("==Facebook friends failed:" + (result == null ? "no result" : result.Error));
                    failure();
                    return;
                }
                success(result.ResultDictionary);
            });
        }

        public void Invite()
        {
            FB.AppRequest("Come and solve word puzzles with me!", title: "Invite friends", callback: result =>
            {
                Debug.Log("==Facebook invite:" + (result == null ? "no result" : result.RawResult));
            });
        }

        public void Share()
        {
            string package = string.Format("com.{0}.{1}", Application.companyName, Application.productName);
            FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + package), "Word puzzles", "Swipe letters, find the words.", null, result =>
            {
                Debug.Log("==Facebook share:" + (result == null ? "no result" : result.RawResult));
            });
        }

        /// <summary>
        /// The Graph picture address of a Facebook user, or null without an id.
        /// </summary>
        public static string GetHeadImageUrl(string facebookId, int width, int height)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return null;
            }
            return string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", facebookId, width, height);
        }
    }
}
