/*
 * Coroutine that signs into Firebase with the current Facebook access token. Callers wait while
 * Processing is true and then read Code. Code is set to ERR_FIREBASE_LOGIN on failure and keeps
 * its default 0 on success, and on success AccountManager also renews the expiry time.
 */
using Facebook.Unity;
using Firebase.Auth;
using System.Collections;
using System.Threading.Tasks;
using Toybox.Commons;
using UnityEngine;
using WordCross.Plugin;

namespace WordCross.Model
{
    public class ConnectWithFacebookCoroutine
    {
        public static int ERR_FACEBOOK_LOGIN = -1;
        public static int ERR_FIREBASE_LOGIN = -2;

        public int Code { get; private set; }
        public bool Processing { get; private set; }

        public IEnumerator Execute()
        {
            Processing = true;

            // 【Firebase登录】
            Debug.LogWarning("====[Start]Firebase登录");
            // Requires a current Facebook access token; a null CurrentAccessToken throws here
            // before any Firebase work.
            Task<FirebaseUser> taskSignInFirebaseWithFacebook = FirebasePlugin.GetInstance().SignInFirebaseWithFacebook(AccessToken.CurrentAccessToken.TokenString);
            yield return ActionUtils.WaitTask(taskSignInFirebaseWithFacebook, "SignInFirebaseWithFacebook");
            if (!ActionUtils.LogTaskCompletion(taskSignInFirebaseWithFacebook, "SignInFirebaseWithFacebook"))
            {
                Debug.LogWarning("====[Close]Firebase登录失败，退出");

                // Processing is cleared on this early exit too, so waiting callers always stop.
                Code = ERR_FIREBASE_LOGIN;
                Processing = false;
                yield break;
            }
            Debug.LogWarning("====[Close]Firebase登录成功");

            AccountManager.GetInstance().UpdateExpireTime();
            Processing = false;
        }
    }
}
