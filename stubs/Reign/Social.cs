// Stand-in for Reign's social sharing and ReignServices' screenshot capture (no share sheet or
// screen here): Share prints what would be shared; CaptureScreenShot answers an empty image.
using UnityEngine;

namespace Reign
{
    public class SocialDesc { }

    public enum SocialShareDataTypes { Image_PNG }

    public static class SocialManager
    {
        public static void Init(SocialDesc desc) { }

        public static void Share(byte[] data, string dataFilename, string text, string title, string desc, SocialShareDataTypes type)
        {
            Debug.Log("Share: " + title + " | " + desc + " | " + text + (data == null ? "" : " | " + dataFilename + " (" + data.Length + " bytes)"));
        }
    }
}

public class ReignServices : MonoBehaviour
{
    public delegate void CaptureScreenShotCallbackMethod(byte[] data);

    public static void CaptureScreenShot(CaptureScreenShotCallbackMethod callback)
    {
        if (callback != null) callback(new byte[0]);
    }
}
