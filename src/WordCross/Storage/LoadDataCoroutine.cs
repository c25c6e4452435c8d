using System.Collections;
using System.Threading.Tasks;
using Firebase.Database;
using Toybox.Commons;
using UnityEngine;
using WordCross.Model;

namespace WordCross.Storage
{
    /// <summary>
    /// Loads the saved data set after sign-in, or creates it on a device without data, then
    /// applies a temp copy the server holds for this device. Processing stays true until it ends.
    /// </summary>
    public class LoadDataCoroutine
    {
        public static int ERR_CREATE_DATA = -1;

        private int code;
        public bool Processing { get; private set; }

        public int GetErrorCode()
        {
            return code;
        }

        public IEnumerator Execute()
        {
            Processing = true;
            Debug.LogWarning("====[Start]加载数据");
            StorageManager storage = StorageManager.GetInstance();

            string deviceId = AccountManager.GetDeviceId();
            if (string.IsNullOrEmpty(deviceId))
            {
                Debug.LogWarning("====1、本地没有数据，创建数据");
                Task<bool> taskCreate = storage.CreateLocalDataSet(storage.GetDeviceId());
                yield return ActionUtils.WaitTask(taskCreate, "CreateLocalDataSet");
                if (!ActionUtils.LogTaskCompletion(taskCreate, "CreateLocalDataSet") || !taskCreate.Result)
                {
                    code = ERR_CREATE_DATA;
                }
                // The account saved with the data is the one later sign-ins update.
                AccountManager.GetInstance().LoadAccount();
            }
            else
            {
                Debug.LogWarning("====2、加载本地数据");
                storage.ReloadLocalDataSet(AccountManager.GetInstance().LoadAccount());

                // A copy the server keeps for this device replaces the local data and is then
                // uploaded, which clears it; without one, or offline, the local data stays.
                Task<DataSnapshot> taskTemp = storage.ReloadWithFirebase(deviceId);
                yield return ActionUtils.WaitTask(taskTemp, "ReloadWithFirebase");
                if (ActionUtils.LogTaskCompletion(taskTemp, "ReloadWithFirebase") && storage.ReloadDataWithDataSnapshot(deviceId, taskTemp.Result))
                {
                    Task<bool> taskUpload = storage.OverwriteWithLocal();
                    yield return ActionUtils.WaitTask(taskUpload, "OverwriteWithLocal");
                }
            }
            Debug.LogWarning("====[Close]加载数据, code:" + code);
            Processing = false;
        }
    }
}
