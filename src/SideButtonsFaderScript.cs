/*
 * Fades out the side buttons' CanvasGroup after the level-start camera animation ends, then
 * deactivates the object. The buttons start fully transparent, jump to opaque when StartFading
 * runs, and ease toward zero.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class SideButtonsFaderScript : MonoBehaviour
{

    internal CanvasGroup cg;
    public float fadeSpeed = 0.5f;
    protected bool canFade;

    // Awake
    void Awake()
    {
        cg = gameObject.GetComponent<CanvasGroup>();
        canFade = false;
        // Starts invisible, so the buttons show only once StartFading sets alpha to 1.
        cg.alpha = 0;

    }
    void Update()
    {
        if (canFade)
        {
            // Lerp by fadeSpeed*deltaTime removes a fixed share each frame. With fadeSpeed 0.5 at
            // 60 fps that is about 0.8% per frame.
            cg.alpha = Mathf.Lerp(cg.alpha, 0, fadeSpeed * Time.deltaTime);
            // The exponential ease never reaches 0, so below 0.1 the alpha snaps to 0 and fading
            // stops.
            if (cg.alpha < 0.1f)
            {
                cg.alpha = 0;
                canFade = false;
                gameObject.SetActive(false);
            }
        }
    }
    private void OnDestroy()
    {
       
    }
    public void StartFading()
    {
        // On stage 0, mission 0 the fade is skipped and the buttons stay at alpha 0.
        if (LevelsMissionManager.instance.currentStage == 0 && LevelsMissionManager.instance.currentMission == 0)
        return;
      
        cg.alpha = 1;
        canFade = true;
    }
    private void OnEnable()
    {
        // The handler is subscribed only while enabled, so deactivating after the fade also
        // unsubscribes.
        GameplayCameraAnimation.OnLevelStartAnimationComplete += StartFading;
    }

    private void OnDisable()
    {
        GameplayCameraAnimation.OnLevelStartAnimationComplete -= StartFading;
    }
}
