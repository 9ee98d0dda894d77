/*
 * Shows lock sprites over paint buttons from GarageCarProperty's paint lock flags, and tints each
 * paint swatch with the selected car's configured colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLockHandlerPaint : MonoBehaviour
{
    public static ButtonLockHandlerPaint instance;
    public GameObject[] lockSprite;
    public Image[] paintImages;

    private void Awake()
    {
        instance = this;
    }

    internal void RefreshPaintButtons(int selectedCar)
    {
        for (int i = 0; i < lockSprite.Length; i++)
        {
            bool locked;
            // A null array means the car itself is locked, so every paint option shows as locked.
            if (GarageCarProperty.instance.paintLockedID == null)
            {
                locked = true;
            }
            else
            {
                locked = GarageCarProperty.instance.paintLockedID[i] == 1;
            }
            lockSprite[i].SetActive(locked);
        }

        for (int i = 0; i < paintImages.Length; i++)
        {
            // carSequenceIndex holds a 1-based position into velriNorCars. For example, a stored 3
            // selects velriNorCars[2].
            int id = GameVariables.carSequenceIndex[selectedCar] - 1;
            // Swatch i takes colour i, so carColors needs at least paintImages.Length entries.
            paintImages[i].color = VelriNorCarSettings.instance.velriNorCars[id].carColors[i];
        }
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
