/*
 * Plays a frame tween each time the screen is enabled and loads the main menu asynchronously,
 * filling an image with the load progress. It also offers a static sign-in call to Google Play
 * Games.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
public class LoadingScreen : MonoBehaviour
{
	public UITweenPosition frame;
	public Image img;
	private System.Action<bool> mAuthCallback;
	public  Image googlePlusButtonPosition;
	public bool isLoadingScene;
	void Start ()
	{
		if(isLoadingScene)
		{
		}
	}
	void OnEnable()
	{
		if(frame)
		{
			frame.PlayForwardDelayed ();
		}
	}

	public void loadmenu()
	{
		isLoadingScene = false;
		StartCoroutine(loadAsync("MainMenu"));
	}

	/// <summary>
	/// The load always targets "MainMenu". Each frame the fill amount is set to the load progress,
	/// between 0 and 1, until isDone turns true.
	/// </summary>
	IEnumerator loadAsync(string levelName)
	{
		AsyncOperation  operation = SceneManager.LoadSceneAsync("MainMenu");
		operation.allowSceneActivation = true;
		while(!operation.isDone)
		{
			Debug.Log("loading progress: " + operation.progress);
			img.fillAmount = operation.progress;
			yield return null;
		}
		Debug.Log("load done");
		operation.allowSceneActivation = true;
		
	}

	public static void AuthorizeOnStartForAndroid()
    {
        // The sign-in result arrives here as success, which is true when authentication worked.
        System.Action<bool> authenticationCallback = (success) =>
        {
            if (success)
            {
            }
        };
        PlayGamesPlatform.Instance.Authenticate(authenticationCallback, false);
    }
}
