/*
 * Shows or hides a lock sprite over each alloy wheel button, using the wheel lock flags that
 * GarageCarProperty holds for the car loaded in the garage. The static instance is set on Awake
 * and cleared on destroy.
 */
using UnityEngine;

public class ButtonLockHandlerAlloys : MonoBehaviour
{
    public static ButtonLockHandlerAlloys instance;
    public GameObject[] lockSprite;
    public GameObject leftButton, rightButton;
    public RectTransform frameTransform;
    private int currentIndex;
    private Vector3 target;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }
    internal void RefreshAlloyButtons(int selectedCar)
    {
        for (int i = 0; i < lockSprite.Length; i++)
        {
            bool locked;
            // A null array means the loaded car is still locked, so every wheel shows as locked.
            if (GarageCarProperty.instance.wheelsLockedID == null)
            {
                locked = true;
            }
            else
            {
                // A flag of 1 means locked. Each sprite index reads wheelsLockedID[i], so that
                // array needs at least as many entries as lockSprite.
                locked = GarageCarProperty.instance.wheelsLockedID[i] == 1;
            }

            lockSprite[i].SetActive(locked);
        }
    }
    public void BtnDownPressed()
    {
    }
    public void BtnUpPressed()
    {
    }

    private void MoveFrame(float mOffSet)
    {
        target.y += mOffSet;
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
