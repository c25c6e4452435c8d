// Stand-in for Firebase Authentication (Firebase.Auth): signs a Facebook credential in as a stable uid, the signed-in user kept in the device folder; not the real service.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Firebase.Auth
{
    public class Credential
    {
        internal string Token;
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) => new Credential { Token = accessToken };
    }

    public class FirebaseUser
    {
        public string UserId { get; set; }
        public string DisplayName { get; set; }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        static string File => StandIns.Settings.DeviceFile("firebase-auth.json");

        public FirebaseUser CurrentUser =>
            System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<FirebaseUser>(System.IO.File.ReadAllText(File)) : null;

        // The uid is derived from the Facebook user the token was issued to, so it is the same on every device.
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string facebookId = Facebook.Unity.AccessToken.UserIdOfToken(credential?.Token);
            if (facebookId == null)
            {
                UnityEngine.Debug.Log("[FirebaseAuth] sign-in refused: invalid Facebook token");
                return Task.FromException<FirebaseUser>(new InvalidOperationException("invalid Facebook token"));
            }
            var user = new FirebaseUser { UserId = "uid-" + facebookId, DisplayName = Facebook.Unity.FB.NameOf(facebookId) };
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(user));
            UnityEngine.Debug.Log("[FirebaseAuth] signed in " + user.UserId);
            return Task.FromResult(user);
        }

        public void SignOut()
        {
            System.IO.File.Delete(File);
            UnityEngine.Debug.Log("[FirebaseAuth] signed out");
        }
    }
}
