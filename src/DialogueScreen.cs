/*
 * Runs the level-start dialogue panel. Start loads the sentence for the current mission into the
 * typewriter effect, and uses the second-stage table when currentStage is 1. The panel's tween is
 * enabled when the camera's level-start animation reports completion. Awake sets the static
 * instance and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogueScreen : MonoBehaviour {
  public static DialogueScreen instance;
  public UITypewriterEffect typeWriterDialogue;
  public UITweenPosition panelTweenScript;

	int tapCount;
	bool isLevelEndDialogue;
        Rect topLeftRect;

  public GameObject skipText;

        void Awake()
        {
                instance = this;
        }

	void Start () {
    // Both dialogue tables are indexed by currentMission, so each needs an entry for every
    // mission. LevelsMissionManager.instance must exist before Start runs.
    string mySentence = GameVariables.levelStartDialogue[LevelsMissionManager.instance.currentMission];
    if (LevelsMissionManager.instance.currentStage == 1)
    {
      mySentence = GameVariables.levelTwoStartDialogue[LevelsMissionManager.instance.currentMission];
    }


    typeWriterDialogue.sentence = mySentence;

    // Starts at 75% of the width and 50% of the height, and spans the remaining quarter of the
    // width and half of the height.
    topLeftRect = new Rect(Screen.width * 0.75f, Screen.height * 0.5f, Screen.width * 0.25f, Screen.height * 0.5f);
	}


	void OnEnable() {
		// Paired with the removal in OnDisable, so a disabled panel does not respond to the
		// animation event.
		GameplayCameraAnimation.OnLevelStartAnimationComplete += DeactivatePanel;
	}

	void OnDisable() {
    GameplayCameraAnimation.OnLevelStartAnimationComplete -= DeactivatePanel;
  }

  /// <summary>
  /// Only enables panelTweenScript; the movement itself is configured on that component.
  /// </summary>
  void DeactivatePanel() {      
        panelTweenScript.enabled = true;
  }



  internal void StartLevelEndDialogue() {
  
  }

  internal void StartTutorialDialogue(string dialogue)
  {

  }

  void OnDestroy() {
    instance = null;
  }
}
