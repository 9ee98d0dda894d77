/*
 * Runs the step-by-step tutorial for levels 1–3. TutorialProperty trigger blocks call
 * SetStateTime, which pauses time and records when the popup opened. It also sets which half of
 * the screen accepts a tap and reopens input. Each frame, InputHandler waits at least one
 * real-time second, then on a matching tap resumes time, hides the tutorial screen and advances
 * GameManager.instance.tutorialState. Level 2 also chains minimap effects: the map grows then
 * shrinks, the destination blip pulses and the destination target blinks. Each effect is a flag
 * polled every frame.
 */
using UnityEngine;
using System.Collections;

public class GameTutorial : MonoBehaviour
{

    bool blink;
    float startTime;
    /// <summary>
    /// Real-time stamp of the latest popup. It uses realtimeSinceStartup because Time.timeScale is
    /// usually 0 while a step is open.
    /// </summary>
    internal float popupTime;
    bool canAnimate;
    /// <summary>
    /// When true, taps are ignored. It starts true, so no step advances until a trigger opens one,
    /// and each handled tap sets it again.
    /// </summary>
    bool stopInput;
    /// <summary>
    /// Step count; InputHandler stops advancing once tutorialState reaches it. Each
    /// TutorialProperty block adds one in its Start.
    /// </summary>
    public int states;
    public int TUTORIAL_LEVEL;
    /// <summary>
    /// Which tap closes the current step: -1 is the left half, 1 the right half, 0 anywhere;
    /// SetStateTime sets it.
    /// </summary>
    int axisEnabled;
    /// <summary>
    /// Screen halves in pixels, matching touch positions measured from the bottom-left corner.
    /// </summary>
    Rect leftRect, rightRect;
    float delay = .5f;
    #region【 Level 2】
    private Transform checkeredBlip;
    private RectTransform miniMapRect;
    /// <summary>
    /// Offset added to the blip's base scale of 1.8; it swings between about -0.1 and 0.9.
    /// </summary>
    private float countValue;
    int direction = 1;
    /// <summary>
    /// Per-frame step, so effects depend on frame rate; blip and map changes multiply it by 3,
    /// giving 0.03 per frame.
    /// </summary>
    float scaleSpeed = .01f;
    bool scaleBlip, scaleMap;
    float startMapScale;
    bool blinkDestination;
    bool isDestinationActive = true;
    /// <summary>
    /// Frames counted since the destination last toggled; it toggles every 20 frames.
    /// </summary>
    int blinkCount;
    #endregion
    // Use this for initialization
    void Start()
    {
        leftRect = new Rect(0, 0, Screen.width * 0.5f, Screen.height);
        rightRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.5f, Screen.height);
        // Stamped here too, so the one-second wait also applies to the first step.
        popupTime = Time.realtimeSinceStartup;
        stopInput = true;

        // Level 2 is fixed at 5 steps and level 3 at 2; other levels keep their inspector value.
        if (TUTORIAL_LEVEL == 2)
        {
            states = 5;
        }
        else if (TUTORIAL_LEVEL == 3)
        {
            states = 2;
        }

        // Cached once; ScaleBlip and StopScaleBlipPingPong resize this transform.
        checkeredBlip = MiniMapScript.instance.transform.parent.Find("Blips/DestinationBlip").transform;
        miniMapRect = HudScreen.instance.transform.Find("Anchor - Top Left").GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        InputHandler();
        ScaleBlip();
        MapScaleDown();
        AnimateFinalDestination();
    }

    void InputHandler()
    {
        // A step must be open, steps must remain, and more than one real second must have passed
        // since the popup so a tap already in progress can't close it instantly.
        if (!stopInput && GameManager.instance.tutorialState < states && Time.realtimeSinceStartup - popupTime > 1f)
        {
            if (TUTORIAL_LEVEL == 1 && GetInputEventFromUser())
            {
                // Undoes the freeze from SetStateTime's default timeScale of 0.
                Time.timeScale = 1;
                if (GameManager.instance.tutorialState == 0)
                {
                    // The first level-1 step closes through DeactivateCustomObjects; later ones
                    // use DeactivateObject.
                    ScreenHandlerGameplay.instance.tutorialScreen.DeactivateCustomObjects(true,false);
                }
                else
                {
                    ScreenHandlerGameplay.instance.tutorialScreen.DeactivateObject();
                    if (GameManager.instance.tutorialState == 1)
                    {
                        // Closing the level-1 step at state 1 also plays the drift text.
                        HudScreen.instance.greatDriftText.Play();
                    }
                }
                // Advancing and closing input together means the next step waits for another
                // trigger or SetStateTime call.
                GameManager.instance.tutorialState += 1;
                stopInput = true;
                // Cleared here; SetStateTime sets it when a step opens.
                LevelProperty.instance.isTutorialStepTriggered = false;
            }

            else if (TUTORIAL_LEVEL == 2 && GetInputEventFromUser())
            {
                Time.timeScale = 1;
                ScreenHandlerGameplay.instance.tutorialScreen.DeactivateObject();
                GameManager.instance.tutorialState++;
                stopInput = true;
                LevelProperty.instance.isTutorialStepTriggered = false;

                // Branches on the new state. Example: a tap on the checkpoint popup moves 1→2,
                // which at once opens a map popup and stops the destination blinking. 2→3 waits
                // one second before the checkpoint popup. 3→4 and 4→5 reset the blip.
                if (GameManager.instance.tutorialState == 2)
                {
                    // Runs after stopInput was set, so input reopens immediately and time freezes
                    // again for the map popup.
                    SetStateTime(0);
                    DisplayMap();
                    StopDestinationBlink();
                }
                else if (GameManager.instance.tutorialState == 3)
                {
                    // Time stays at 1 for the one-second Invoke delay, letting the car move before
                    // StopAndShowUser freezes it again.
                    AnimateCheckpoint();
                }
                else
                {
                    // Restores the blip to its base size after the pulse started by
                    // DisplayCheckpoint or by block 3.
                    StopScaleBlipPingPong();
                }

            }
            else if (TUTORIAL_LEVEL == 3 && GetInputEventFromUser())
            {
                Time.timeScale = 1;
                ScreenHandlerGameplay.instance.tutorialScreen.DeactivateObject();
                GameManager.instance.tutorialState += 1;
                stopInput = true;
                LevelProperty.instance.isTutorialStepTriggered = false;
            }
        }
    }

    bool GetInputEventFromUser()
    {
        return GetTouchFromUser();
    }

    bool GetKeyeventFromUser()
    {
        if (axisEnabled == -1)
            return Input.GetKeyDown(KeyCode.LeftArrow);
        else if (axisEnabled == 1)
            return Input.GetKeyDown(KeyCode.RightArrow);
        else if (Input.anyKeyDown)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Returns on the first touch that began this frame, whether or not it hit the required half.
    /// An axisEnabled value outside -1, 0 or 1 never accepts a touch.
    /// </summary>
    bool GetTouchFromUser()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                if (axisEnabled == -1)
                {
                    return leftRect.Contains(touch.position);
                }
                else if (axisEnabled == 1)
                {
                    return rightRect.Contains(touch.position);
                }
                else if (axisEnabled == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Opens a step. Time scale defaults to 0, which freezes play. The popup time is reset,
    /// restarting the one-second wait. Input is enabled and controlType picks the accepted screen
    /// half.
    /// </summary>
    public void SetStateTime(int controlType, int timeScale = 0)
    {
        Time.timeScale = timeScale;
        popupTime = Time.realtimeSinceStartup;
        stopInput = false;
        axisEnabled = controlType;
        LevelProperty.instance.isTutorialStepTriggered = true;
    }

    /// <summary>
    /// Reopens input without changing time scale. Two scaled seconds later, ResetBraking releases
    /// the brake and reverses the dialogue panel.
    /// </summary>
    public void AnimateButtons()
    {
        canAnimate = true;
        startTime = Time.realtimeSinceStartup;
        stopInput = false;
        Invoke("ResetBraking", 2f);
    }

    /// <summary>
    /// Staggers the HUD helpers: minimap at 1.5 s, timer at 3.5 s, cash at 4.5 s, then clears them
    /// at 6 s. Invoke counts scaled time, so these stall while timeScale is 0.
    /// </summary>
    public void AnimateHUDElements()
    {
        canAnimate = false;
        HudScreen.instance.arrowRect.gameObject.SetActive(true);
        stopInput = false;

        Invoke("AnimateMinimap", 1.5f);
        Invoke("AnimateTimeHelper", 3.5f);
        Invoke("AnimateMoneyHelper", 4.5f);
        Invoke("ResetBrakingAndClearHUD", 6f);
    }

    void AnimateTimeHelper()
    {
        // Zeroing the scale before activating stops the helper flashing at full size before it
        // grows.
        HudScreen.instance.timerHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.timerHelp.SetActive(true);
        iTween.ScaleTo(HudScreen.instance.timerHelp, Vector3.one, 1f);
    }

    void AnimateMoneyHelper()
    {
        HudScreen.instance.cashHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.cashHelp.SetActive(true);
        iTween.ScaleTo(HudScreen.instance.cashHelp, Vector3.one, 1f);
    }

    void AnimateMinimap()
    {
        HudScreen.instance.minimapHelp.transform.localScale = Vector3.zero;
        HudScreen.instance.minimapHelp.gameObject.SetActive(true);
        // The destination blip scales down from 20 times its current size over 2 s.
        iTween.ScaleFrom(MiniMapScript.instance.transform.parent.Find("Blips/DestinationBlip").gameObject, Vector3.one * 20f, 2f);
        iTween.ScaleTo(HudScreen.instance.minimapHelp.gameObject, Vector3.one, 1f);
    }

    void ResetBrakingAndClearHUD()
    {
        // Clears all three helpers shown by the earlier Invokes and releases the brake.
        HeroCarProperty.instance.vp.SetBrake(0f);
        DialogueScreen.instance.panelTweenScript.PlayReverse();
        HudScreen.instance.minimapHelp.gameObject.SetActive(false);
        HudScreen.instance.cashHelp.SetActive(false);
        HudScreen.instance.timerHelp.SetActive(false);
    }

    void ResetBraking()
    {
        HeroCarProperty.instance.vp.SetBrake(0);
        DialogueScreen.instance.panelTweenScript.PlayReverse();
    }

    IEnumerator CalculateTime()
    {

        yield return null;
    }

    #region  【 Level 3】


    void DisplayMap()
    {
        //make minimap big and then start scale
        ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("This is your map.", false,false);
        // Moves the minimap to a fixed on-screen spot; StartScaleDownMap then shows it at 2x and
        // shrinks it.
        miniMapRect.anchoredPosition = new Vector3(120, -88.5f, 0);
        ScreenHandlerGameplay.instance.tutorialScreen.UseArrows(true, false);
        // Places the left arrow beside the enlarged map.
        ScreenHandlerGameplay.instance.tutorialScreen.leftArrow.anchoredPosition = new Vector3(-202, 15, 0);

        StartScaleDownMap();
    }

    void DisplayCheckpoint()
    {
        ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("This is your checkpoint on map.", false,false);
        StartScaleBlipPingPong();
    }

    void AnimateCheckpoint()
    {
        Invoke("StopAndShowUser", 1f);
    }

    void StopAndShowUser()
    {
        // Freezes time and reopens input for the checkpoint popup.
        SetStateTime(0);
        DisplayCheckpoint();
    }

    #endregion

    #region 【Blip bounce and scale】
    internal void StartScaleBlipPingPong()
    {
        // Restarts the pulse from the base size, growing first.
        scaleBlip = true;
        countValue = 0;
        direction = 1;
    }

    internal void StopScaleBlipPingPong()
    {
        scaleBlip = false;
        countValue = 0;
        // Puts the blip back to the base scale that ScaleBlip adds to.
        checkeredBlip.transform.localScale = Vector3.one * 1.8f;
    }

    void ScaleBlip()
    {
        if (scaleBlip)
        {
            // Example: countValue rises 0.03 per frame from 0 and reaches about 0.9 after 30
            // frames, then falls to about -0.1. The scale swings between about 1.7 and 2.7.
            countValue += scaleSpeed * direction * 3;
            if (countValue >= .9f || countValue <= -.1f)
            {
                direction *= -1;
            }
            checkeredBlip.transform.localScale = Vector3.one * 1.8f + Vector3.one * countValue;
        }
    }
    #endregion

    #region 【Smooth map scale down】
    internal void StartScaleDownMap()
    {
        scaleMap = true;
        // The map starts at twice its size.
        startMapScale = 2f;
        miniMapRect.localScale = Vector3.one * startMapScale;
    }

    void MapScaleDown()
    {
        if (scaleMap)
        {
            // Falling 0.03 per frame, 2.0 reaches 1.0 in about 34 frames. It is then clamped to
            // exactly 1 and the effect stops.
            startMapScale -= scaleSpeed * 3;

            if(startMapScale <= 1f)
            {
                startMapScale = 1f;
                miniMapRect.transform.localScale = Vector3.one;
                scaleMap = false;
            }
            else
            {
                miniMapRect.transform.localScale = Vector3.one * startMapScale;
            }
            
        }
    }
    #endregion

    #region 【Animate final destination when pause】

    internal void AnimateFinalDestination()
    {
        if (blinkDestination)
        {
            // Counts frames, not seconds: at 60 fps the target toggles about three times a second.
            blinkCount++;
            if(blinkCount >= 20)
            {
                blinkCount = 0;
                isDestinationActive = !isDestinationActive;
                // Only the target's first child is shown or hidden.
                LevelProperty.instance.destinationTarget.transform.GetChild(0).gameObject.SetActive(isDestinationActive);
            }
        }
    }

    internal void StartDestinationBlink()
    {
        // Shows the target at once and restarts the frame count.
        isDestinationActive = true;
        blinkCount = 0;
        blinkDestination = true;
        LevelProperty.instance.destinationTarget.transform.GetChild(0).gameObject.SetActive(isDestinationActive);
    }

    internal void StopDestinationBlink()
    {
        // Leaves the target visible, so stopping mid-blink never leaves it hidden.
        isDestinationActive = true;
        LevelProperty.instance.destinationTarget.transform.GetChild(0).gameObject.SetActive(isDestinationActive);
        blinkDestination = false;
    }
    #endregion
}
