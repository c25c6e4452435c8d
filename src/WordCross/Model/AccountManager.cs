using System;
using Firebase.Auth;
using Toybox.Commons;
using UnityEngine;
using WordCross.Common;

namespace WordCross.Model
{
    /// <summary>
    /// The device account kept in Prefs "account" and the Firebase sign-in on top of it. The
    /// account is saved once the device's data is created, so a saved account means saved data.
    /// </summary>
    public class AccountManager
    {
        public static Action<User> OnBindFirebaseUserEvent;
        public static Action OnFacebookLoginCompleteEvent;

        // The Firebase token is refreshed when this many seconds have passed.
        private const int EXPIRE_SECONDS = 30 * 60;

        private static AccountManager instance = null;
        private Account account;

        private AccountManager()
        {
        }

        public static AccountManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AccountManager();
            }
            return instance;
        }

        /// <summary>
        /// The saved account, or null on a device without data.
        /// </summary>
        public Account LoadAccount()
        {
            account = Prefs.Load<Account>("account");
            return account;
        }

        /// <summary>
        /// A new account for this device, kept in memory until the device's data is created.
        /// </summary>
        public Account CreateAccount()
        {
            account = Account.ValueOf(SystemInfo.deviceUniqueIdentifier);
            return account;
        }

        /// <summary>
        /// The device of the saved account, or null when none is saved.
        /// </summary>
        public static string GetDeviceId()
        {
            Account saved = Prefs.Load<Account>("account");
            return saved == null ? null : saved.device;
        }

        public bool Logined()
        {
            return FirebaseAuth.DefaultInstance.CurrentUser != null;
        }

        public void SignOut()
        {
            Debug.LogWarning("==Firebase SignOut");
            FirebaseAuth.DefaultInstance.SignOut();
        }

        public void UpdateExpireTime()
        {
            account.expire = TimeUtil.CurrentTimeSeconds() + EXPIRE_SECONDS;
            Prefs.Save("account", account);
        }
    }
}
