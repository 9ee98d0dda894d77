/*
 * Tutorial overlay with a message box, side boxes and arrows. It also lets the player pick between
 * two control schemes and invert controls. The accelerometer and invert flags are stored as 1 or
 * -1 and saved at once. CheckControlScheme then updates the check marks and background mirroring.
 * Picking a scheme starts the game, hides the overlay and records that the tutorial was shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : MonoBehaviour {

    public Text message;

    public GameObject leftMessageBox, rightMessageBox;
    public RectTransform leftArrow, rightArrow;
    public GameObject controlCheck1;
    public GameObject controlCheck2;
    public RectTransform bgControl1;
    public RectTransform bgControl2;
    public Toggle invertButton;

	void Start ()
    {
        CheckControlScheme();
        // The toggle reflects the saved invert flag, which is on when it equals 1.
        invertButton.isOn = Game.isControlInverted == 1;
        
	}

    

    public void UpdateMessage(string mValue, bool leftEnable = false, bool rightEnable= false)
    {
        message.text = mValue;
       
        // An empty message hides its parent box, so only the side boxes can remain visible.
        if(mValue != System.String.Empty)
        {
            message.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            message.transform.parent.gameObject.SetActive(false);
        }
        leftMessageBox.SetActive(leftEnable);
        rightMessageBox.SetActive(rightEnable);
        gameObject.SetActive(true);
    }
    public void DeactivateObject()
    {
        gameObject.SetActive(false);
    }
    public void DeactivateCustomObjects(bool leftEnable = false, bool rightEnable= false)
    {
        leftMessageBox.SetActive(leftEnable);
        rightMessageBox.SetActive(rightEnable);
        // The message text is cleared but its parent box is left as it is.
        message.text = System.String.Empty;
    }
    public void UseArrows(bool useLeft =false, bool useRight= false)
    {
        leftArrow.gameObject.SetActive(useLeft);
        rightArrow.gameObject.SetActive(useRight);
    }
    public void ControlSceme1()
    {
        // Scheme 1 turns the accelerometer on and sets controls to not inverted.
        Game.useAccelerometer = 1;
        Game.SaveuseAccelerometerStatus();
        Game.isControlInverted = -1;
        Game.SaveControlInvertStatus();
        CheckControlScheme();
        if (AudioManager.instance)
        {
            AudioManager.instance.buttonClickSound.Play();
        }
        ProceedToGameplay();
    }
    public void ControlSceme2()
    {
        // Scheme 2 turns the accelerometer off and sets controls to inverted.
        Game.useAccelerometer = -1;
        Game.SaveuseAccelerometerStatus();
        Game.isControlInverted = 1;
        Game.SaveControlInvertStatus();
        CheckControlScheme();
        if (AudioManager.instance)
        {
            AudioManager.instance.buttonClickSound.Play();
        }
        ProceedToGameplay();
    }
    public void BtnInvertControls()
    {
        // Because the flag is 1 or -1, multiplying by -1 flips it.
        Game.isControlInverted *= -1;
        Game.SaveControlInvertStatus();
        CheckControlScheme();
    }

    /// <summary>
    /// The check mark follows the accelerometer flag. When controls are inverted, the active
    /// scheme's background is mirrored with an x scale of -1 and the other is reset to 1.
    /// </summary>
    void CheckControlScheme()
    {
        //Use Accelermoter
        if (Game.useAccelerometer == 1)
        {
            controlCheck1.SetActive(true);
            controlCheck2.SetActive(false);
            if (Game.isControlInverted == 1)
            {
                bgControl1.localScale = new Vector3(-1f,1f,1f);
                bgControl2.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                // In the non-inverted branch only the active background is reset; the other keeps
                // its current scale.
                bgControl1.localScale = new Vector3(1f, 1f, 1f);
            }
           
        }
        else
        {
            controlCheck1.SetActive(false);
            controlCheck2.SetActive(true);
            if (Game.isControlInverted == 1)
            {
                bgControl2.localScale = new Vector3(-1f, 1f, 1f);
                bgControl1.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                bgControl2.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    public void ProceedToGameplay()
    {
        // The game is started before the overlay hides, and the shown flag is saved afterwards.
        GameManager.instance.StartGame();
        OnBackButtonPressed();
        Game.tutorialAlertDisplayed = 1;
        Game.SaveTutorialDisplayedState();
    }

    void OnBackButtonPressed()
    {
        gameObject.SetActive(false);
    }
}
