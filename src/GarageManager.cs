/*
 * Shows the selected car on the garage podium with its saved paint and wheel look.
 * GenerateCarOnPodium refreshes the property panels, destroys the previous model, loads the garage
 * prefab for the current index from Resources, parents it to carPod and caches its body and wheel
 * materials. The Left and Right buttons step the index with wrap-around through
 * GameVariables.carSequence and regenerate the car. ChangeCarPaint and ChangeCarTyres edit those
 * cached materials and store the choice in GameVariables, so a car must have been generated first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GarageManager : MonoBehaviour
{

	public static GarageManager instance;
	public int currentCarIndex;
	public GameObject lastCar;
	public Transform carPod;
	public Material carBodyMtl;
	public Material wheelFLMtl;
	public Material wheelFRMtl;
	public Material wheelRRMtl;
	public Material wheelRLMtl;
    public GameObject carShadow;

	int[] carTempIndexes = new int[9] { 0, 1, 2, 4, 5, 6, 9, 13, 14 };

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        currentCarIndex = Game.currentCarIndex;
        GenerateCarOnPodium();
    }

    internal void GenerateCarOnPodium()
    {
        LoadCarProperties();

        if (lastCar != null)
            Destroy(lastCar);

		// indexValue is used only in the rims check near the end, where indexValue + 1 is the raw
		// carSequenceIndex entry.
		int indexValue = GameVariables.carSequenceIndex[currentCarIndex] - 1;

		VelriNorCarSettings.VelriNorCarSetting settingsObj = Game.GetCurrentCarObject(currentCarIndex);

		// The car's saved colour and wheel offset go into GameVariables first, so the material
		// setup below and later edits share the same values.
		GameVariables.gvCarColor = settingsObj.carColors[settingsObj.currentColor];
		GameVariables.gvWheelOffset = settingsObj.alloyWheelOffset;

		string carName = "Garage Cars/N" + GameVariables.carSequence[currentCarIndex];

        GameObject carPrefab = Resources.Load(carName) as GameObject;
        
        GameObject car = Instantiate(carPrefab);
        // Parenting and then resetting local position, rotation and scale puts the model exactly
        // on carPod.
        car.transform.parent = carPod;
        car.transform.localPosition = new Vector3(0, 0, 0);
        car.transform.localRotation = Quaternion.identity;
        car.transform.localScale = Vector3.one;

        MeshRenderer[] _rendererComps = car.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer mr in _rendererComps)
        {
            mr.gameObject.layer = 11;
        }

        // Sequence entry 17 gets no body paint and hides the shadow; any other car is painted and
        // shows the shadow. Find gives null for a missing child, so those prefabs need a Car_Body
        // child with a MeshRenderer.
        switch (GameVariables.carSequenceIndex[currentCarIndex])
        {
            case 17:

                if (carShadow)
                {
                    carShadow.gameObject.SetActive(false);
                }
                break;
            default:
                // sharedMaterial edits the material asset itself, so the colour shows on every
                // renderer that shares it, not just on this instance.
                carBodyMtl = car.transform.Find("Car_Body").GetComponent<MeshRenderer>().sharedMaterial;
                carBodyMtl.SetColor("_DiffuseColor", GameVariables.gvCarColor);
                if (carShadow)
                {
                    carShadow.gameObject.SetActive(true);
                }
                break;
        }

        // Entries 15, 16 and 17 skip the wheel setup, so the wheel material fields keep whatever
        // they held before.
        switch (GameVariables.carSequenceIndex[currentCarIndex])
        {
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            default:
                // The other prefabs must have children named Wheel_FL, Wheel_FR, Wheel_RR and
                // Wheel_RL, each with a MeshRenderer.
                wheelFLMtl = car.transform.Find("Wheel_FL").GetComponent<MeshRenderer>().sharedMaterial;
                wheelFRMtl = car.transform.Find("Wheel_FR").GetComponent<MeshRenderer>().sharedMaterial;
                wheelRRMtl = car.transform.Find("Wheel_RR").GetComponent<MeshRenderer>().sharedMaterial;
                wheelRLMtl = car.transform.Find("Wheel_RL").GetComponent<MeshRenderer>().sharedMaterial;

                // Every wheel shows the saved offset, as ChangeCarTyres sets it.
                car.transform.Find("Wheel_FL").GetComponent<MeshRenderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(GameVariables.gvWheelOffset, 0));
                wheelFRMtl.SetTextureOffset("_MainTex", new Vector2(GameVariables.gvWheelOffset, 0));
                wheelRRMtl.SetTextureOffset("_MainTex", new Vector2(GameVariables.gvWheelOffset, 0));
                wheelRLMtl.SetTextureOffset("_MainTex", new Vector2(GameVariables.gvWheelOffset, 0));

                break;
        }

        lastCar = car;

        // Entries above 14 hide the rims holder and the alloy label, and lower entries show them;
        // both are touched only when GarageScreenScript and its rimsHolder exist.
        if ((indexValue + 1) > 14)
        {
            if (GarageScreenScript.instance && GarageScreenScript.instance.rimsHolder)
            {
                GarageScreenScript.instance.rimsHolder.gameObject.SetActive(false);
                GarageScreenScript.instance.alloyText.SetActive(false);
            }
        }
        else
        {
            if (GarageScreenScript.instance && GarageScreenScript.instance.rimsHolder)
            {
                GarageScreenScript.instance.rimsHolder.gameObject.SetActive(true);
                GarageScreenScript.instance.alloyText.SetActive(true);
            }
        }
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void RightButton()
    {
        // Wraps around: stepping past the last car goes to 0, so with 10 cars index 9 becomes 0;
        // LeftButton does the reverse from 0 to the last index.
        if (currentCarIndex < GameVariables.carSequence.Length - 1)
        {
            currentCarIndex += 1;
            GenerateCarOnPodium();
            // Game.currentCarIndex is set after generation, keeping the global choice in step with
            // the podium.
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
        else
        {
            currentCarIndex = 0;
            GenerateCarOnPodium();
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
    }

    public void LeftButton()
    {
        if (currentCarIndex > 0)
        {
            currentCarIndex -= 1;
            GenerateCarOnPodium();
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
        else
        {
            currentCarIndex = GameVariables.carSequence.Length - 1;
            GenerateCarOnPodium();
            Game.currentCarIndex = currentCarIndex;
            AudioManager.instance.buttonClickSound.Play();
        }
    }

    internal void DisableGarageObject()
    {
        this.gameObject.SetActive(false);
    }

    internal void ChangeCarPaint(Color mColor)
    {
        carBodyMtl.SetColor("_DiffuseColor", mColor);
        GameVariables.gvCarColor = mColor;
    }

    internal void ChangeCarTyres(float offsetValue)
    {
        // Works through the static instance, and all four wheels get the same horizontal texture
        // offset.
        instance.wheelFLMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelFRMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelRLMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        instance.wheelRRMtl.SetTextureOffset("_MainTex", new Vector2(offsetValue, 0));
        GameVariables.gvWheelOffset = offsetValue;
    }

    /// <summary>
    /// Raises _ScaleCar by 0.04 on each pass, waiting at least 0.01 s between passes, until it
    /// passes 1.01 (26 steps reach 1.04). It then writes the stored colour into _Color and resets
    /// _ScaleCar to 0.
    /// </summary>
    IEnumerator IterateCarColor()
    {
        float colorSteps = 0.04f;

        float scaleValue = 0;
        while (scaleValue < 1.01f)
        {
            scaleValue += colorSteps;
            carBodyMtl.SetFloat("_ScaleCar", scaleValue);
            yield return new WaitForSeconds(0.01f);
        }

        if (scaleValue >= 1)
        {
            carBodyMtl.SetColor("_Color", GameVariables.gvCarColor);
            carBodyMtl.SetFloat("_ScaleCar", 0);
        }
    }

    internal void LoadCarProperties()
    {
        if (GarageCarProperty.instance)
        {
            // Each panel is refreshed only if its singleton exists, so the podium still works when
            // some garage screens are absent.
            GarageCarProperty.instance.LoadCarData(currentCarIndex, Game.LoadCarData(currentCarIndex));
        }

        if (GarageScreenScript.instance)
        {
            GarageScreenScript.instance.RefreshCarProperties(currentCarIndex);
        }

        if (ButtonLockHandlerPaint.instance)
        {
            ButtonLockHandlerPaint.instance.RefreshPaintButtons(currentCarIndex);
        }

        if (ButtonLockHandlerAlloys.instance)
        {
            ButtonLockHandlerAlloys.instance.RefreshAlloyButtons(currentCarIndex);
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    internal void ManageLabels(DateTimeCalculator dateTimeCalculator)
    {
        // Only when the calculator refers to the car now on the podium does notifyLabel show its
        // time text while the other label hides; for any other car the reverse holds.
        if (dateTimeCalculator.carToUnlock == instance.currentCarIndex)
        {
            if (dateTimeCalculator.notifyLabel)
            {
                dateTimeCalculator.notifyLabel.text = dateTimeCalculator.timeString;
                dateTimeCalculator.notifyLabel.gameObject.SetActive(true);
            }

            if (dateTimeCalculator.labelToDeactivate)
            {
                dateTimeCalculator.labelToDeactivate.gameObject.SetActive(false);
            }
        }
        else
        {
            if (dateTimeCalculator.notifyLabel)
            {
                dateTimeCalculator.notifyLabel.gameObject.SetActive(false);
            }

            if (dateTimeCalculator.labelToDeactivate)
            {
                dateTimeCalculator.labelToDeactivate.gameObject.SetActive(true);
            }
        }
    }
}
