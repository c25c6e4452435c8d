/*
 * Keeps one in-memory DataSet of per-module entities for the player and mirrors it to local Prefs
 * and to a Firebase database. Startup either builds a fresh dataset (CreateLocalDataSet), reloads
 * one from an Account, or replaces it with a server snapshot under /temps/{id}, which is fetched
 * by ReloadWithFirebase and applied by ReloadDataWithDataSnapshot. Game code then reads modules
 * through Get and ReloadModuleData and changes them through Update, while Persist writes flagged
 * modules to Prefs and, optionally, to Firebase. Every instance method works on the shared
 * _LocalDataSet, so one of the load or create methods must run first.
 */
using System;
using System.Threading.Tasks;
using Firebase.Database;
using Toybox.Commons;
using UnityEngine;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;
using Prefs = WordCross.Common.Prefs;

namespace WordCross.Storage
{
    /// 持久化数据到本地或Firebase(网络)
    /// firebase 结构如下
    /// $did/modules/$module  各模块数据
    /// /temps/$did  临时数据
    public class StorageManager
    {
        /// <summary>
        /// Created on the first GetInstance call; the private constructor keeps callers from making
        /// other instances.
        /// </summary>
        private static StorageManager instance = null;
        public delegate void Event(DataSet account);
        public static StorageLoadEvent OnStorageReloadEvent;
        public static StorageLoadEvent OnStorageCreateEvent;
        public static Action OnExistFirebaseDataEvent;

        public delegate void StorageLoadEvent(DataSet account);

        /// <summary>
        /// Stays null until a load or create method assigns it, and Reset sets it back to null;
        /// Persist and Get throw while it is null.
        /// </summary>
        private DataSet _LocalDataSet; //本地存储管理器

        private StorageManager(){}

        public static StorageManager GetInstance()
        {
            if (instance == null) instance = new StorageManager();
            return instance;
        }

        /// 用本地数据重载内存DataSet
        public bool ReloadLocalDataSet(Account account)
        {
            // Listeners are notified before the local write, and the method returns true in every
            // case.
            _LocalDataSet = DataSet.ValueOf(account);
            OnStorageReloadEvent(_LocalDataSet);
            PersistLocal(_LocalDataSet);
            return true;
        }

        /// 重新生成数据集
        public Task<bool> CreateLocalDataSet(string deviceId)
        {
            // The account is built from the Unity device identifier returned by GetDeviceId, then
            // saved under the "account" Prefs key after the modules are written.
            Account account = Account.ValueOf(GetDeviceId());
            _LocalDataSet = DataSet.ValueOf(account);
            OnStorageCreateEvent(_LocalDataSet);
            PersistLocal(_LocalDataSet);
            Prefs.Save("account", account);
            // The remote write is started but not awaited, so the returned task is already
            // complete with true whatever Firebase does.
            PersistRemoteDatabase(_LocalDataSet);
            return Task.FromResult(true);
        }

        /// 读取Firebase临时数据(返回 Datasnapshot)
        public Task<DataSnapshot> ReloadWithFirebase(string deviceId)
        {
            // The returned snapshot is meant to be handed to ReloadDataWithDataSnapshot, which
            // decides whether to apply it.
            return FirebaseDatabase.DefaultInstance.RootReference.Child("/temps/" + deviceId).GetValueAsync();
        }

        /// 检查临时数据是否存在 ,存在则覆盖当前
        public bool ReloadDataWithDataSnapshot(string deviceId, DataSnapshot snapshot)
        {
            Account account = Account.ValueOf(deviceId);
            // A null snapshot, or one whose node holds no value, returns false and leaves the
            // current dataset untouched.
            if (snapshot != null && snapshot.Value != null)
            {
                // 本地有数据集 ,并且firebase也有数据集 
                Debug.LogWarning("###009, Firebase上存在玩家的临时数据，下载到本地，覆盖本地数据");
                _LocalDataSet = DataSet.ConvertFromFirebase(snapshot);
                OnStorageReloadEvent(_LocalDataSet);
                PersistLocal(_LocalDataSet);
                Prefs.Save("account", account);
                return true;
            }
            return false;
        }

        /// 强制保存数据到Firebase
        public Task<bool> OverwriteWithLocal()
        {
            // The result reflects only the root dataset update that PersistRemoteDatabase returns,
            // not the per-module writes it starts alongside it.
            return PersistRemoteDatabase(_LocalDataSet).ContinueWith(task =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    Debug.Log("==更新Firebase数据成功");
                    // The temp node is removed only after the upload task has succeeded, so the
                    // server override stays until the local copy is uploaded.
                    DeleteRemoteTempData();
                    return true;
                }

                Debug.Log("==更新Firebase数据失败！");
                return false;
            });
        }

        /// 强制更新本地数据
        public void OverwriteWithRemote(DataSet stash)
        {
            // Unlike the reload paths, this replaces the dataset without raising any event and
            // writes it only to Prefs.
            _LocalDataSet = stash;
            PersistLocal(_LocalDataSet);
        }

        /// 清除临时数据
        private void DeleteRemoteTempData()
        {
            // The path is built from the current dataset's Id, so this needs _LocalDataSet to be
            // set.
            FirebaseDatabase.DefaultInstance.RootReference.Child("/temps/" + _LocalDataSet.Id).RemoveValueAsync();
        }

        /// 清除本地数据
        private void ClearLocalData()
        {
            // Removes every Prefs entry, including the saved "account" and all module keys, not
            // only this dataset's.
            Prefs.DeleteAll();
            _LocalDataSet = null;
        }

        /// 保存到本地
        private void PersistLocal(DataSet dataset)
        {
            // Entities is keyed by module index from 0 to the enum size minus one, and modules
            // with no entity are skipped.
            for (var i = 0; i < EnumUtil.Size<Module>(); i++)
            {
                var entity = dataset.Entities.GetValueOrDefault(i, null);
                // The local key is the dataset Id plus the module's int value, e.g. Id "abc" and
                // module 2 give "abc_2"; Persist and ReloadModuleData use the same format.
                if (entity != null) Prefs.Save(dataset.Id + "_" + (int) entity.GetModule(), entity);
            }
        }

        /// 保存到Firebase
        private Task PersistRemoteDatabase(DataSet dataset)
        {
            // The whole dataset is written with an empty sub-path, then each module is written to
            // /modules/ plus the lowercased enum name; for example, a member Foo goes to
            // /modules/foo. Only the first task is returned.
            Task saveUserInfo = FirebasePlugin.GetInstance().AsyncUpdateDatasetModule(dataset.Id, string.Empty, dataset);
            for (var i = 0; i < EnumUtil.Size<Module>(); i++)
            {
                var entity = dataset.Entities.GetValueOrDefault(i, null);
                if (entity != null)
                    FirebasePlugin.GetInstance().AsyncUpdateDatasetModule(dataset.Id,
                        "/modules/" + Enum.GetName(typeof(Module), entity.GetModule()).ToLower(), entity);
            }

            return saveUserInfo;
        }
        /// 保存数据到存储方 (非异步操作)
        public void Persist(bool sync=true)
        {
            if (_LocalDataSet == null) throw new ApplicationException("存储管理器未完成初始化");

            for (var i = 0; i < EnumUtil.Size<Module>(); i++)
            {
                // Only modules with an entry in Flags are written, so unchanged modules cost
                // nothing.
                if (!_LocalDataSet.Flags.ContainsKey(i)) continue; //如果模块变化没有同步到内存数据集，则跳过本次保存

                var entity = _LocalDataSet.Entities.GetValueOrDefault(i, null);
                if (entity != null)
                {
                    Prefs.Save(_LocalDataSet.Id + "_" + (int) entity.GetModule(), entity);
                    // With sync set to false, the module is saved to Prefs only.
                    if (sync)
                        FirebasePlugin.GetInstance().AsyncUpdateDatasetModule(_LocalDataSet.Id,
                            "/modules/" + Enum.GetName(typeof(Module), entity.GetModule()).ToLower(),
                            entity);
                }
            }
        }

        /// 更新内存数据集
        public void Update(IEntity entity, bool immediate = false)
        {
            // With immediate set, Persist runs with its default sync of true, so every flagged
            // module goes to both Prefs and Firebase.
            _LocalDataSet.Set(entity);
            if (immediate) Persist();
        }

        /// 读取数据
        public T Get<T>(Module module) where T : IEntity
        {
            // Throws both before initialisation and when the module is absent, so callers never
            // receive null.
            if (_LocalDataSet == null) throw new NullReferenceException();
            var res = _LocalDataSet.Get<T>(module);
            if (res == null)
            {
                Debug.LogError("模块数据不存在:" + module);
                throw new NullReferenceException();
            }

            return res;
        }

        /// <summary>
        /// Looks in memory first, then in Prefs under "{Id}_{module int}", and only then calls the
        /// factory; whatever it finds is stored through Update without being persisted.
        /// </summary>
        public T ReloadModuleData<T>(Module module, Func<T> create) where T : IEntity
        {
            var data = _LocalDataSet.Get<T>(module);
            if (data != null) return data; //内存数据

            data = Prefs.Load<T>(_LocalDataSet.Id + "_" + (int) module);
            if (data == null) data = create();

            Update(data);
            return data;
        }

        /// <summary>
        /// The factory result always replaces any existing data for its module.
        /// </summary>
        public T CreateModuleData<T>(Func<T> create) where T : IEntity
        {
            var data = create();
            Update(data);
            return data;
        }

        /// 清空存储
        public void Reset()
        {
            ClearLocalData();
        }

        /// 获取设备ID
        public string GetDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// 获取数据创建时间戳
        public long GetCreateTime()
        {
            // Requires an initialised dataset.
            return _LocalDataSet.Createtime;
        }
    }
}
