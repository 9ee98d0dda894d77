/*
 * A social-sharing helper built on Reign, created on first use and kept across scene loads. Create
 * builds the object once and initialises Reign's social manager. shareAndSendPic captures a
 * screenshot and shares it with a promotional message in the capture callback. shareGameText
 * shares a similar message without an image.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Ext;

public class SocialDemo : MonoBehaviour
{

    public static SocialDemo singleton;


    /// <summary>
    /// Call before sharing so Reign.SocialManager.Init has run; later calls return the existing
    /// singleton without initialising again.
    /// </summary>
    public static SocialDemo Create()
    {
        if(singleton == null){
			GameObject instance = new GameObject();
			singleton = instance.AddComponent<SocialDemo>();
			singleton.name = "SocialDemo";
			Reign.SocialManager.Init(new Reign.SocialDesc());
			GameObject.DontDestroyOnLoad(singleton);
		}

        return singleton;
    }

    void Start()
    {
    }

    /// <summary>
    /// Holds the capture callback delegate, so the same delegate instance is passed on every
    /// capture.
    /// </summary>
    private static ReignServices.CaptureScreenShotCallbackMethod screenShotCallback;

    public static void shareAndSendPic()
    {
        if (screenShotCallback == null)
        {
            screenShotCallback = captureScreenShotCallback;
        }
        ReignServices.CaptureScreenShot(screenShotCallback);
    }

    /// <summary>
    /// Receives the screenshot bytes from ReignServices and passes them straight through as the
    /// share data.
    /// </summary>
    public static void captureScreenShotCallback(byte[] data)
    {
        string downloadUrl = string.Empty;
        downloadUrl = "https://play.google.com/store/apps/details?id=com.velrinor.speedcar";
        Reign.SocialManager.Share(data, "SpeedCarSC", "Playing this awesome car game,Speed Car:WW WarZone. Try it: " + downloadUrl, "Speed Car:WW WarZone", "Awesome Game", default(Reign.SocialShareDataTypes));
    }

    void backClicked()
    {
        // Loads the scene by name, so that scene must be in the build.
        Application.LoadLevel("MainDemo");
    }

    public static void shareGameText()
    {
        string downloadUrl = string.Empty;
        downloadUrl = "https://play.google.com/store/apps/details?id=com.velrinor.speedcar";
        // No image bytes are passed, so only the text, title and description are shared.
        byte[] data = null;

        Reign.SocialManager.Share(data, "SpeedCarSC", " Playing this awesome car game, Speed Car:WW WarZone. Try it: " + downloadUrl, "Speed Car:WW WarZone", "Awesome Game", default(Reign.SocialShareDataTypes));
    }
}
