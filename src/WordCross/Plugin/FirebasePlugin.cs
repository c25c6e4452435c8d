using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;
using WordCross.Controller;

namespace WordCross.Plugin
{
    /// <summary>
    /// Firebase sign-in and the server tree: users/{id} holds a player's data set (header fields
    /// plus modules/{module}), userIds/{facebookId} the Firebase id of a Facebook user.
    /// </summary>
    public class FirebasePlugin : InitComponent
    {
        private static FirebasePlugin instance = null;
        private bool isInit;

        private FirebasePlugin()
        {
        }

        public static FirebasePlugin GetInstance()
        {
            if (instance == null)
            {
                instance = new FirebasePlugin();
            }
            return instance;
        }

        public bool Inited()
        {
            return isInit;
        }

        public void Reload()
        {
            if (Inited())
            {
                return;
            }
            // The SDK starts on first use of its default instances.
            Debug.Log("==Firebase ready, signed in:" + (FirebaseAuth.DefaultInstance.CurrentUser != null));
            isInit = true;
        }

        /// <summary>
        /// Signs in with the Facebook token and records userIds/{facebookId} = Firebase id, so
        /// friends can be found.
        /// </summary>
        public Task<FirebaseUser> SignInFirebaseWithFacebook(string accessToken)
        {
            string facebookId = AccessToken.CurrentAccessToken.UserId;
            return FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(FacebookAuthProvider.GetCredential(accessToken)).ContinueWith(task =>
            {
                FirebaseUser user = task.Result;
                Debug.Log("==Firebase signed in:" + user.UserId);
                FirebaseDatabase.DefaultInstance.RootReference.Child("userIds/" + facebookId).SetRawJsonValueAsync(JsonConvert.SerializeObject(user.UserId));
                return user;
            });
        }

        /// <summary>
        /// Signs in again with a fresh Facebook token; it fails when the token belongs to another
        /// user than the one signed in.
        /// </summary>
        public Task RefreshFirebaseWithFacebook(FirebaseUser user, string accessToken)
        {
            return FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(FacebookAuthProvider.GetCredential(accessToken)).ContinueWith(task =>
            {
                if (task.Result.UserId != user.UserId)
                {
                    throw new InvalidOperationException("Facebook token of another user:" + task.Result.UserId);
                }
            });
        }

        /// <summary>
        /// Null while no one is signed in.
        /// </summary>
        public string GetFirebaseId()
        {
            FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
            return user == null ? null : user.UserId;
        }

        /// <summary>
        /// Writes obj at users/{Firebase id, else datasetId}{path}. An empty path is the data set
        /// header, merged so the modules under it stay.
        /// </summary>
        public Task AsyncUpdateDatasetModule(string datasetId, string path, object obj)
        {
            string id = GetFirebaseId() ?? datasetId;
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference.Child("users/" + id + path);
            string json = JsonConvert.SerializeObject(obj);
            if (string.IsNullOrEmpty(path))
            {
                return reference.UpdateChildrenAsync(JsonConvert.DeserializeObject<Dictionary<string, object>>(json));
            }
            return reference.SetRawJsonValueAsync(json);
        }

        public Task<DataSnapshot> AsyncReadFirebaseUsers(string firebaseId)
        {
            return FirebaseDatabase.DefaultInstance.RootReference.Child("users/" + firebaseId).GetValueAsync();
        }

        public Task<DataSnapshot> AsyncGetFirebaseIdWithFacebookId(string facebookId)
        {
            return FirebaseDatabase.DefaultInstance.RootReference.Child("userIds/" + facebookId).GetValueAsync();
        }
    }
}
