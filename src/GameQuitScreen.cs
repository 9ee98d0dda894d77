/*
 * Quit confirmation panel: showing it gives the select button focus, the quit button exits the
 * application and back just hides the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameQuitScreen : MonoBehaviour {

	public GameObject selectButton;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void BtnQuitGame()
    {
        // Has no effect when running in the editor.
        Application.Quit();
    }

    public void OnBackbuttonPressed()
    {
        gameObject.SetActive(false);

    }
    private void OnEnable()
        {

        if (selectButton != null)
        {
            EventSystem.current.SetSelectedGameObject(selectButton);
        }

    }
}
