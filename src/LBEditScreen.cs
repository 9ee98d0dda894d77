/*
 * Submits a leaderboard name and email through VelrinorBoard.instance, or hides the form; each
 * time the form is enabled, focus moves to the name field.
 */
using UnityEngine;
using UnityEngine.UI;

public class LBEditScreen : MonoBehaviour {
    public InputField nameInput;
    public InputField emailInput;

	// Use this for initialization
	void Start () {
		
	}

    public void ButtonLogin()
    {
        VelrinorBoard.instance.updateNameEmailId(nameInput.text, emailInput.text);
    }
    public void ButtonCancel()
    {
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(nameInput.gameObject);
    }
}
