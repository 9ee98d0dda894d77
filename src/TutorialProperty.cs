/*
 * Each trigger block is named by an integer and counts itself as one tutorial step on the parent
 * GameTutorial. When a "GateTrigger" collider enters, it opens the step matching both the current
 * tutorialState and its own ID, then destroys itself. A block whose state hasn't come up yet stays
 * and can fire on a later pass. GameTutorial advances tutorialState once the player taps.
 */
using UnityEngine;

public class TutorialProperty : MonoBehaviour
{

    public GameTutorial tutorialObject;
    int blockID = -1;
    private void Awake()
    {
        // The object name must be an integer; int.Parse throws FormatException otherwise.
        blockID = int.Parse(gameObject.name);
    }
    // Use this for initialization
    void Start()
    {
        tutorialObject = transform.parent.GetComponent<GameTutorial>();
        tutorialObject.states++;
    }

	void OnTriggerEnter(Collider mCollider){
		if (mCollider.gameObject.CompareTag ("GateTrigger")) {
			if (tutorialObject.TUTORIAL_LEVEL == 1) {
				// eulerAngles.y runs 0–360, so a root heading of 45 passes true and 270 passes
				// false.
				ExecuteLevelOneTutorial (mCollider.transform.root.transform.eulerAngles.y <= 90f);
			}
			else if (tutorialObject.TUTORIAL_LEVEL == 2) {
				ExecuteLevelTwoTutorial ();
			}
			else if (tutorialObject.TUTORIAL_LEVEL == 3) {
				ExecuteLevelThreeTutorial ();
			}
        }
    }

	void ExecuteLevelOneTutorial(bool showOrNot = false){
		if (GameManager.instance.tutorialState == 0 && blockID == 1) {
			// -1 means only a left-half tap closes this step.
			tutorialObject.SetStateTime(-1);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage (string.Empty, true, false);
			Destroy(gameObject);
		}
		else if (GameManager.instance.tutorialState == 1 && blockID == 2) {
			if (showOrNot) {
				// This branch accepts a right-half tap; the other accepts only the left half.
				tutorialObject.SetStateTime (1);
				ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage(string.Empty,false,true);
			} else {
				tutorialObject.SetStateTime (-1);
				ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage ("Tap Left to keep car straight", false, false);
			}                   
			Destroy(gameObject);
		}
		else if (GameManager.instance.tutorialState == 2 && blockID == 3) {
			// 0 accepts a tap anywhere.
			tutorialObject.SetStateTime (0);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage ("Complete one more round.",false,false);
			Destroy(gameObject);
		}
	}

	void ExecuteLevelTwoTutorial(){
		if(GameManager.instance.tutorialState == 0 && blockID == 1){
			// GameTutorial itself opens states 2 and 3, so block 3 waits for state 4.
			tutorialObject.SetStateTime(0);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("Follow the car.",false,false);
			Destroy(gameObject);
		}
		else if(GameManager.instance.tutorialState == 1 && blockID == 2){
			tutorialObject.SetStateTime(0);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("This is your checkpoint.",false,false);
			ScreenHandlerGameplay.instance.tutorialScreen.UseArrows(true, false);
			ScreenHandlerGameplay.instance.tutorialScreen.leftArrow.anchoredPosition = new Vector3(130,15,0);
			// The blinking stops when the tap on this popup moves the state to 2.
			tutorialObject.StartDestinationBlink();
			Destroy(gameObject);
		}
		else if(GameManager.instance.tutorialState == 4 && blockID == 3){
			tutorialObject.SetStateTime(0);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("Reach the last check point.",false,false);
			// The pulse stops when the tap on this popup moves the state to 5.
			tutorialObject.StartScaleBlipPingPong();
			Destroy(gameObject);
		}
	}

	void ExecuteLevelThreeTutorial(){
		if(GameManager.instance.tutorialState == 0 && blockID == 1){
			tutorialObject.SetStateTime(0);
			ScreenHandlerGameplay.instance.tutorialScreen.UpdateMessage("Reach final checkpoint before timer ends.",false,false);
			// Starts the timer and shows the HUD rivet. The pause and timer pieces are placed at
			// fixed positions, and the position tweens on those pieces and the money stub are
			// disabled.
			GameTimer.instance.StartTimer();
			HudScreen.instance.arrowRect.gameObject.SetActive(true);
			HudScreen.instance.hudRivet.SetActive(true);
			HudScreen.instance.hudRivet.transform.Find("Btn - Pause").GetComponent<RectTransform>().anchoredPosition = new Vector3(-39 , -140, 0);
			HudScreen.instance.hudRivet.transform.Find("Btn - Pause").GetComponent<UITweenPosition>().enabled = false;
			HudScreen.instance.hudRivet.transform.Find("Money Stub").GetComponent<UITweenPosition>().enabled = false;
			HudScreen.instance.hudRivet.transform.Find("Timer Stub").GetComponent<RectTransform>().anchoredPosition = new Vector3(-90 , 160, 0);
			HudScreen.instance.hudRivet.transform.Find("Timer Stub").GetComponent<UITweenPosition>().enabled = false;
			ScreenHandlerGameplay.instance.tutorialScreen.UseArrows(false, true);
			Destroy(gameObject);
		}
		else if(GameManager.instance.tutorialState == 1 && blockID == 2){
			// Block 2 opens no popup; it only re-enables the tween on the top-left anchor.
			HudScreen.instance.transform.Find("Anchor - Top Left").GetComponent<UITweenPosition>().enabled = true;
			Destroy(gameObject);
		}
	}
}
