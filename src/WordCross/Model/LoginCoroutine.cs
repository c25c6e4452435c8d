/*
 * Coroutine that makes sure a local account exists and keeps its Firebase session in step with
 * Facebook. With no stored account it creates one. With a stored account, a signed-in Firebase
 * user and an expired account, it refreshes Firebase with the Facebook token. When there is no
 * token or the refresh fails, it signs out. Processing stays true until every branch finishes.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using Firebase.Auth;
using System.Threading.Tasks;
using Toybox.Commons;
using WordCross.Plugin;

namespace WordCross.Model
{
    public class LoginCoroutine
    {
        public int Code { get; private set; }
        public bool Processing { get; private set; }

        public IEnumerator Execute()
        {
            Processing = true;

            Debug.LogWarning("====[Start]账号登录");

            Account account = AccountManager.GetInstance().LoadAccount();
            if (account == null)
            {
                Debug.LogWarning("====1、创建账号");
                // A new account goes through no Firebase step on this path.
                account = AccountManager.GetInstance().CreateAccount();
            }
            else
            {
                Debug.LogWarning("====2、存在本地账号");
                FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
                if (user != null)
                {
                    // An unexpired account keeps its current Firebase session with no network
                    // call.
                    if (account.IsExpire())
                    {
                        Debug.LogWarning("====距离上次Token认证超过30分钟，刷新下Firebase的Token");

                        // Without a Facebook token the Firebase session cannot be refreshed, so
                        // the player is signed out.
                        if (Facebook.Unity.AccessToken.CurrentAccessToken == null)
                        {
                            Debug.LogWarning("Facebook账号不存在，SignOut     ");
                            // 退出Firebase账户
                            AccountManager.GetInstance().SignOut();
                        }
                        else
                        {
                            Task taskRefreshFirebaseWithFacebook = FirebasePlugin.GetInstance().RefreshFirebaseWithFacebook(user, Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);
                            yield return ActionUtils.WaitTask(taskRefreshFirebaseWithFacebook, "RefreshFirebaseWithFacebook");
                            // On failure the player is signed out and continues without the
                            // Facebook-linked login.
                            if (!ActionUtils.LogTaskCompletion(taskRefreshFirebaseWithFacebook, "RefreshFirebaseWithFacebook"))
                            {
                                Debug.LogWarning("刷新FirebaseWithFacebook账号数据失败, 采用匿名账号");
                                // 退出Firebase账户
                                AccountManager.GetInstance().SignOut();
                            }
                            else
                            {
                                Debug.LogWarning("刷新FirebaseWithFacebook账号数据成功！登录完成！");
                                // Only a successful refresh renews the expiry.
                                AccountManager.GetInstance().UpdateExpireTime();
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("不存在Firebase账号，匿名登录成功");
                }
            }
            Debug.LogWarning("====[Close]账号登录");
            Processing = false;
        }
    }
}
