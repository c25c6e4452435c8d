// Stand-in settings for the Unity engine and service stand-ins: where device, server and Facebook user files live.
using System;
using System.IO;

namespace StandIns
{
    public static class Settings
    {
        static string deviceFolder, serverFile, facebookUsersFile;

        static string FromEnv(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v);
        }

        // Holds prefs.json, the device id file and signed-in sessions.
        public static string DeviceFolder
        {
            get { return deviceFolder ?? (deviceFolder = FromEnv("WORDCROSS_DEVICE", "device")); }
            set { deviceFolder = value == null ? null : Path.GetFullPath(value); }
        }

        // The Firebase stand-in's server JSON tree.
        public static string ServerFile
        {
            get { return serverFile ?? (serverFile = FromEnv("WORDCROSS_SERVER", "server.json")); }
            set { serverFile = value == null ? null : Path.GetFullPath(value); }
        }

        // Names the Facebook user to sign in as, and friends.
        public static string FacebookUsersFile
        {
            get { return facebookUsersFile ?? (facebookUsersFile = FromEnv("WORDCROSS_FB_USERS", "fb-users.json")); }
            set { facebookUsersFile = value == null ? null : Path.GetFullPath(value); }
        }

        // A file path inside the device folder; the folder is made when missing.
        public static string DeviceFile(string name)
        {
            Directory.CreateDirectory(DeviceFolder);
            return Path.Combine(DeviceFolder, name);
        }
    }
}
