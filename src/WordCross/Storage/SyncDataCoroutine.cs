using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using Toybox.Commons;
using UnityEngine;
using WordCross.Dialog;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;

namespace WordCross.Storage
{
    /// <summary>
    /// After a Facebook sign-in, joins this device's data with the account's data on the server.
    /// No account data: the local data is uploaded. Account data: it is kept in Stash and the
    /// player chooses in FB_SELECT_PROGRESS; the choice calls OverwriteWithRemote or
    /// OverwriteWithLocal. onSynced runs once the data is settled.
    /// </summary>
    public class SyncDataCoroutine
    {
        public static int ERR_READ_ACCOUNT = -1;

        private Action onSynced;

        public int Code { get; private set; }
        public DataSet Stash { get; private set; }

        public SyncDataCoroutine(Action onSynced)
        {
            this.onSynced = onSynced;
        }

        public IEnumerator Execute()
        {
            Debug.LogWarning("====[Start]同步账号数据");

            Task<DataSnapshot> taskRead = FirebasePlugin.GetInstance().AsyncReadFirebaseUsers(FirebasePlugin.GetInstance().GetFirebaseId());
            yield return ActionUtils.WaitTask(taskRead, "AsyncReadFirebaseUsers");
            if (!ActionUtils.LogTaskCompletion(taskRead, "AsyncReadFirebaseUsers"))
            {
                Code = ERR_READ_ACCOUNT;
                yield break;
            }

            DataSnapshot snapshot = taskRead.Result;
            if (snapshot == null || snapshot.Value == null || snapshot.Child("modules").Value == null)
            {
                Debug.LogWarning("====账号没有数据，上传本地数据");
                OverwriteWithLocal(true);
            }
            else
            {
                Debug.LogWarning("====账号已有数据，由玩家选择");
                Stash = DataSet.ConvertFromFirebase(snapshot);
                DialogController.instance.ShowDialog(DialogType.FB_SELECT_PROGRESS, DialogShow.REPLACE_CURRENT);
                ((FBSelectProgressDialog)DialogController.instance.current).LoadData(this);
            }
            Debug.LogWarning("====[Close]同步账号数据");
        }

        /// <summary>
        /// The account's data replaces the local data, kept under this device's data set id.
        /// </summary>
        public void OverwriteWithRemote()
        {
            Dictionary<string, IEntity> entities = new Dictionary<string, IEntity>();
            foreach (var pair in Stash.Entities)
            {
                entities[pair.Key.ToString()] = pair.Value;
            }
            StorageManager.GetInstance().OverwriteWithRemote(DataSet.ValueOf(AccountManager.GetDeviceId(), entities, Stash.Updatetime));
            Stash = null;
            onSynced();
        }

        /// <summary>
        /// The local data replaces the account's data on the server. firstBind: the account had
        /// no data, rather than the player choosing this device's progress.
        /// </summary>
        public void OverwriteWithLocal(bool firstBind)
        {
            Debug.Log(firstBind ? "==账号首次绑定，上传本地数据" : "==玩家选择本地数据，覆盖账号数据");
            StorageManager.GetInstance().OverwriteWithLocal();
            Stash = null;
            onSynced();
        }
    }
}
