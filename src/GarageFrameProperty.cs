/*
 * Moves UI navigation focus to a chosen object while this frame is active and gives focus back to
 * the previous selection when it closes. It also sets a text label, which the gameplay screen uses
 * for loading hints.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GarageFrameProperty : MonoBehaviour
{
    public Text economomyValue;
    public GameObject selectedObject;
    public GameObject lastObjectselected;
    void Start()
    {
    }

    public void ActivateObject()
    {
        gameObject.SetActive(true);
    }
    public void DeactivateObject()
    {
        gameObject.SetActive(false);
    }
    public void SetTextValue(string mText)
    {
        economomyValue.text = mText;
    }
    void OnEnable()
    {
        // Without an EventSystem nothing is remembered, so OnDisable has nothing to restore.
        if (!EventSystem.current)
        {
            return;
        }
        lastObjectselected = EventSystem.current.currentSelectedGameObject;
        // With no selectedObject set, the current selection is left as it is but is still
        // remembered.
        if (selectedObject)
        {
            EventSystem.current.SetSelectedGameObject(selectedObject);
        }
	}
    void OnDisable()
    {
        // Restores focus only if the remembered object still exists.
        if (lastObjectselected && EventSystem.current)
        {
            EventSystem.current.SetSelectedGameObject(lastObjectselected);
        }
    }
}
