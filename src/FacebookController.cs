using System;
using System.Collections;
using Firebase.Auth;
using UnityEngine;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;
using WordCross.Storage;

/// <summary>
/// Facebook sign-in from the home and game screens: Facebook login, Firebase sign-in, data sync;
/// once the data is settled the account is bound and the friends are loaded.
/// </summary>
public class FacebookController : MonoBehaviour {

    public static FacebookController instance;

    private bool processing;

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
    }

    void OnDisable() {
        StorageManager.OnStorageReloadEvent -= HandleOnStorageReloadEvent;
    }

    /// <summary>
    /// A sign-in restored at start has its friends loaded once the data is.
    /// </summary>
    void HandleOnStorageReloadEvent(DataSet dataset) {
        if (AccountManager.GetInstance().Logined()
            && !string.IsNullOrEmpty(FacebookPlugin.GetInstance().GetFacebookId())
            && !PlayerRelationManager.GetInstance().IsFacebookFriendLoaded) {
            PlayerRelationManager.GetInstance().PreloadPlayerFriendsData(null);
        }
    }

    public void LoginWithFacebook() {
        if (processing) {
            Debug.Log("==Facebook login already running");
            return;
        }
        processing = true;
        FacebookPlugin.GetInstance().Login(token => {
            if (token == null) {
                processing = false;
                return;
            }
            StartCoroutine(ConnectAndSync());
        });
    }

    IEnumerator ConnectAndSync() {
        ConnectWithFacebookCoroutine connect = new ConnectWithFacebookCoroutine();
        yield return connect.Execute();
        if (connect.Code != 0) {
            processing = false;
            AlertController.instance.Show("login with facebook error:" + connect.Code);
            yield break;
        }

        // With no progress to choose, HandleOnSynced runs inside Execute; otherwise it runs when
        // the player confirms a choice.
        SyncDataCoroutine sync = new SyncDataCoroutine(HandleOnSynced);
        yield return sync.Execute();
        if (sync.Code != 0) {
            AlertController.instance.Show("sync data error:" + sync.Code);
        }
        processing = false;
    }

    void HandleOnSynced() {
        User user = new User {
            facebookId = FacebookPlugin.GetInstance().GetFacebookId(),
            firebaseId = FirebasePlugin.GetInstance().GetFirebaseId(),
            name = FirebaseAuth.DefaultInstance.CurrentUser.DisplayName
        };
        if (AccountManager.OnBindFirebaseUserEvent != null) {
            AccountManager.OnBindFirebaseUserEvent(user);
        }
        if (AccountManager.OnFacebookLoginCompleteEvent != null) {
            AccountManager.OnFacebookLoginCompleteEvent();
        }
        PlayerRelationManager.GetInstance().PreloadPlayerFriendsData(null);
    }

    /// <summary>
    /// Pictures are not downloaded in this build, so after a frame the callback gets null and
    /// the caller shows its placeholder.
    /// </summary>
    public IEnumerator LoadAndCacheHeadImage(int width, int height, string url, Action<Sprite> callback) {
        yield return null;
        Debug.Log(string.Format("==No head image {0}x{1} for {2}", width, height, url));
        callback(null);
    }
}
