/*
 * Keeps the player's sound, music, notification and theme settings in the SETTING storage module.
 * Reload runs once: it fetches the storage manager and subscribes to its reload and create events,
 * so a missing entry is filled with SettingEntity defaults. Every getter and update depends on
 * Reload having run first. Each update reads the entity, changes one field, hands it back to
 * storage and then calls Persist(true).
 */
using WordCross.Entity;
using WordCross.Storage;
using UnityEngine;
using WordCross.Theme;


namespace WordCross.Model
{
    public class SettingManager
    {
        //event
        public static event SettingEvent OnReloadSettingEvent;

        public delegate void SettingEvent(SettingEntity setting);

        //single
        private static SettingManager instance = null;
        private const string SETTING_ENTITY_KEY = "setting";
        /// <summary>
        /// Guards Reload so the storage event handlers are subscribed only once.
        /// </summary>
        private bool isInit = false;

        private SettingManager()
        {
        }

        /// <summary>
        /// Null until Reload assigns it; Get and every update go through it.
        /// </summary>
        public StorageManager storage { get; set; }

        public static SettingManager GetInstance()
        {
            if (instance == null)
            {
                instance = new SettingManager();
            }
            return instance;
        }

        public void Reload()
        {
            if (isInit == true)
            {
                return;
            }
            storage = StorageManager.GetInstance();

            StorageManager.OnStorageReloadEvent += HandleOnStorageReloadEvent;
            StorageManager.OnStorageCreateEvent += HandleOnStorageCreateEvent;
            isInit = true;
        }

        private void HandleOnStorageReloadEvent(DataSet dataset)
        {
            // CreateSettingEntity is passed as the factory for a fresh SETTING entity filled with
            // default values.
            storage.ReloadModuleData(Module.SETTING, () =>
            {
                return CreateSettingEntity();
            });
        }

        private void HandleOnStorageCreateEvent(DataSet dataset)
        {
            storage.CreateModuleData(() =>
            {
                return CreateSettingEntity();
            });
        }

        private SettingEntity CreateSettingEntity()
        {
            return SettingEntity.ValueOfDefault();
        }

        public SettingEntity Get()
        {
            return storage.Get<SettingEntity>(Module.SETTING);
        }

        public bool UpdateMusicSetting(bool enable)
        {
            SettingEntity setting = Get();
            // Returns false without touching storage when the value is unchanged. The sound and
            // notification updates follow the same pattern.
            if (setting.Music == enable)
            {
                return false;
            }
            setting.Music = enable;
            storage.Update(setting, false);
            // Update is followed by an explicit Persist, so each changed setting is saved at once.
            storage.Persist(true);
            return true;
        }

        public bool IsSoundEnable()
        {
            SettingEntity setting = Get();
            return setting.Sound;
        }

        public bool IsMusicEnable()
        {
            SettingEntity setting = Get();
            return setting.Music;
        }

        public bool UpdateThemeType(ThemeType type)
        {
            SettingEntity setting = Get();
            // Unlike the toggles, the theme is written and persisted even when unchanged, so this
            // always returns true. It is stored as the enum's integer value.
            setting.Theme = (int)type;
            storage.Update(setting, false);
            storage.Persist(true);
            return true;
        }

        public int GetThemeType()
        {
            SettingEntity setting = Get();
            return setting.Theme;
        }


        public bool UpdateSoundSetting(bool enable)
        {
            SettingEntity setting = Get();
            if (setting.Sound == enable)
            {
                return false;
            }
            setting.Sound = enable;
            storage.Update(setting, false);
            storage.Persist(true);
            return true;
        }

        public bool IsNotificationEnable()
        {
            SettingEntity setting = Get();
            return setting.Notification;
        }

        public bool UpdateNotificationSetting(bool enable)
        {
            SettingEntity setting = Get();
            if (setting.Notification == enable)
            {
                return false;
            }
            setting.Notification = enable;
            storage.Update(setting, false);
            storage.Persist(true);
            return true;
        }
    }
}
