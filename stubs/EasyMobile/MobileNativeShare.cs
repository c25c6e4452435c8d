// Stand-in for Easy Mobile's native sharing (EasyMobile.MobileNativeShare): logs what would be shared; no share sheet.
namespace EasyMobile
{
    /// <summary>
    /// No screenshot is captured or saved here, while Easy Mobile captures the screen before
    /// sharing it.
    /// </summary>
    public static class MobileNativeShare
    {
        public static void ShareText(string text, string subject = "") =>
            UnityEngine.Debug.Log("[Share] text '" + text + "' subject '" + subject + "'");

        public static void ShareScreenshot(string filename, string subject, string message) =>
            UnityEngine.Debug.Log("[Share] screenshot " + filename + " '" + subject + "' '" + message + "'");

        public static void ShareScreenshot(float startX, float startY, float width, float height, string filename, string subject, string message) =>
            UnityEngine.Debug.Log("[Share] screenshot " + filename + " of " + width + "x" + height + " at " + startX + "," + startY + " '" + subject + "' '" + message + "'");
    }
}
