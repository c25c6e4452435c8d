/*
 * Keeps a device-based local account with a loaded flag and an expiry compared against TimeUtil's
 * current seconds, plus a plain record of a user's social ids and name.
 */
using UnityEngine;
using Toybox.Commons;

namespace WordCross.Model
{
    public class Account
    {
        public string device;
        public bool loaded;
        public long expire;

        public static Account ValueOf(string device)
        {
            return new Account { device = device, loaded = false, expire = 0};
        }

        /// <summary>
        /// An account from ValueOf has expire 0, so it reports expired until the expiry is updated.
        /// </summary>
        public bool IsExpire()
        {
            return expire < TimeUtil.CurrentTimeSeconds();
        }
    }

    public class User
    {
        public string facebookId;
        public string firebaseId;
        public string name;
    }
}
