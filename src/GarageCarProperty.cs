/*
 * Loads, holds and saves one car's upgrade record, which is a single string. The unlocked layout
 * is "ur", then wheel lock digits, "c", paint lock digits, "h" health, "g" gear ratio, "p" paint
 * id and "w" wheel value. LoadCarData parses that string into the public fields and syncs them
 * with the car's settings object. Each setter changes one field and rewrites the whole string
 * through SaveCarData. The SetHealthValue overload that takes a car id edits another car's stored
 * string without touching these fields.
 */
using System.Text;
using UnityEngine;

public class GarageCarProperty : MonoBehaviour
{
    /// <summary>
    /// Singleton read by the lock button handlers, which treat null lock arrays as "all locked".
    /// </summary>
    public static GarageCarProperty instance;
    public int[] wheelsLockedID;
    public int[] paintLockedID;

    public float healthValue;

    public float gearValue;

    public int currentPaintID;
    public float currentWheelID;
    private int carID;
    public int[] starsNeeded;

    private void Awake()
    {
        instance = this;
       
    }
    /// <summary>
    /// Records whose first character is not 'u' belong to cars not yet unlocked. Those are either
    /// unlocked now from the star total or left locked with the lock button shown.
    /// </summary>
    internal void LoadCarData(int carIndex, string car)
    {
        // The lock button is hidden first; it is shown again only on the locked path below.
        if (GarageScreenScript.instance)
        {
            GarageScreenScript.instance.DisableLockButton();
        }
        carID = carIndex;


        VelriNorCarSettings.VelriNorCarSetting currentCarObject = Game.GetCurrentCarObject(carID);

        if (car[0] != 'u')
        {
            // Cleared so the button handlers show every option locked if this method returns
            // early.
            wheelsLockedID = null;
            paintLockedID = null;
            if (Game.totalStars >= currentCarObject.starToUnlock && currentCarObject.starToUnlock > 0)
            {
                // Enough stars, with a positive requirement: the car is saved as unlocked and the
                // unlocked template string is parsed below instead.
                Game.SaveCarData(carID, Game.unlockedCarString);
                car = Game.unlockedCarString;
   
                // Car index 7 also sets isMonster1Unlocked, once, and runs the achievement check.
                if (carID == 7 && !Game.isMonster1Unlocked)
                {
                    Game.isMonster1Unlocked = true;
                    Game.checkAndUnlockAcheivements(true);
                }
            }
            else
            {
 
                //locked = true
                if (GarageScreenScript.instance)
                {
                    GarageScreenScript.instance.EnableLockButton();
                }
                // Returns with the lock arrays null and the other fields still holding the
                // previous car's values.
                return;
            }
        }

        
		// A negative star requirement caps maxCarUnlockedIndex at 12. Otherwise the index rises to
		// this car's id if that is higher.
		if(currentCarObject.starToUnlock < 0)
		{
		    Game.maxCarUnlockedIndex = Mathf.Min(Game.maxCarUnlockedIndex, 12);
		}
        else
        {
            Game.maxCarUnlockedIndex = Mathf.Max(carID, Game.maxCarUnlockedIndex);
        }
        Game.SaveMaxUnlockedCarIndex();

        // Each marker's first position bounds a field. The values are digits, '.' or '-', so they
        // cannot collide with these letters. Example: in "ur1100c100h75g2p1w0", r is at 1, c at 6
        // and h at 10.
        int lockedValueStartIndex = car.IndexOf("r");
        int paintLockedValueStartIndex = car.IndexOf("c");
        int healthDataIndex = car.IndexOf("h");
        int gearDataIndex = car.IndexOf("g");
        int paintDataIndex = car.IndexOf("p");
        int wheelDataIndex = car.IndexOf("w");


        int carLocalDataEndIndex = car.Length;

        // Count of characters between 'r' and 'c'. In the example that is 6-1-1 = 4, giving wheel
        // flags [1,1,0,0].
        int wheelRecordLength = paintLockedValueStartIndex - lockedValueStartIndex - 1;
        wheelsLockedID = new int[wheelRecordLength];

        int i;

        for (i = 0; i < wheelRecordLength; i++)
        {
            // Each flag is one digit, so a flag can only be 0 to 9.
            wheelsLockedID[i] = int.Parse((car[i + lockedValueStartIndex + 1]).ToString());
        }

        // In the example that is 10-6-1 = 3 paint flags, [1,0,0].
        int paintRecordLength = healthDataIndex - paintLockedValueStartIndex - 1;
        paintLockedID = new int[paintRecordLength];

        for (i = 0; i < paintRecordLength; i++)
        {
            paintLockedID[i] = int.Parse((car[i + paintLockedValueStartIndex + 1]).ToString());
        }

        // Health is the text between 'h' and 'g'. In the example that is positions 11 and 12,
        // "75".
        int healthValueStringLength = gearDataIndex - healthDataIndex - 1;
        string healthValueString = null;
        for (i = 0; i < healthValueStringLength; i++)
        {
            healthValueString += car[i + healthDataIndex + 1];
        }
        healthValue = float.Parse(healthValueString);

        int gearValueStringLength = paintDataIndex - gearDataIndex - 1;
        string gearValueString = null;
        for (i = 0; i < gearValueStringLength; i++)
        {
            gearValueString += car[i + gearDataIndex + 1];
        }
        gearValue = float.Parse(gearValueString);

        int paintValueStringLength = wheelDataIndex - paintDataIndex - 1;
        string paintValueString = null;
        for (i = 0; i < paintValueStringLength; i++)
        {
            paintValueString += car[i + paintDataIndex + 1];
        }
        currentPaintID = (int.Parse(paintValueString));

        // The wheel value is the last field and runs to the end of the string.
        int wheelValueStringLength = car.Length - wheelDataIndex - 1;
        string wheelValueString = null;
        for (i = 0; i < wheelValueStringLength; i++)
        {
            wheelValueString += car[i + wheelDataIndex + 1];
        }
        currentWheelID = (float.Parse(wheelValueString));

        // A stored health of 0 means no values were saved yet. The car's configured defaults are
        // used and written back. Otherwise the stored values override the settings object.
        if (healthValue == 0f)
        {
            healthValue = currentCarObject.currentHealth;
            gearValue = currentCarObject.currentGearRatio;
            currentPaintID = currentCarObject.currentColor;
            currentWheelID = currentCarObject.alloyWheelOffset;
            SaveCarData();
        }
        else
        {
            currentCarObject.currentHealth = healthValue;
            currentCarObject.currentGearRatio = gearValue;
            currentCarObject.currentColor = currentPaintID;
            currentCarObject.alloyWheelOffset = currentWheelID;
        }
    }
    /// <summary>
    /// Rebuilds the record in the unlocked layout starting with "ur", so the next LoadCarData skips
    /// the locked branch. Both lock arrays must be non-null, which holds only after LoadCarData got
    /// past the locked path.
    /// </summary>
    internal void SaveCarData()
    {
        StringBuilder carData = new StringBuilder();
        carData.Append("ur");
        for (int i = 0; i < wheelsLockedID.Length; i++)
        {
            carData.Append(wheelsLockedID[i]);
        }
        carData.Append("c");
        for (int i = 0; i < paintLockedID.Length; i++)
        {
            carData.Append(paintLockedID[i]);
        }
        carData.Append("h");
        carData.Append(healthValue);
        carData.Append("g");
        carData.Append(gearValue);
        carData.Append("p");
        carData.Append(currentPaintID);
        carData.Append("w");
        carData.Append(currentWheelID);

        Game.SaveCarData(carID, carData.ToString());
        carData.Length = 0;
        carData = null;
    }
    /// <summary>
    /// Each setter persists immediately, so every change rewrites the full record.
    /// </summary>
    internal void SetHealthValue(float mHealth)
    {
        healthValue = mHealth;
        SaveCarData();
    }
    internal void SetGearRatioValue(float mGear)
    {
        gearValue = mGear;
        SaveCarData();
    }
    internal void SaveCurrentColorValue(int cID)
    {
        currentPaintID = cID;
        SaveCarData();
    }
    internal void SaveCurrentWheelValue(float wID)
    {
        currentWheelID = wID;
        SaveCarData();
    }
    private void OnDestroy()
    {
        
    }
    /// <summary>
    /// Changes only the stored health of car carID. The instance fields and the current car are
    /// left as they are.
    /// </summary>
    internal void SetHealthValue(float currentValue, int carID)
    {
        UpdateCarDataLocal(carID, Game.LoadCarData(carID), currentValue);
    }
    /// <summary>
    /// Same parsing as LoadCarData, but the stored health is discarded in favour of mHealth. The
    /// 'u' prefix is not checked, so car is expected to be a record in the unlocked layout.
    /// </summary>
    private void UpdateCarDataLocal(int carIndex, string car, float mHealth)
    {
        VelriNorCarSettings.VelriNorCarSetting currentCarObject = Game.GetCurrentCarObject(carIndex);
        int lockedValueStartIndex = car.IndexOf("r");
        int paintLockedValueStartIndex = car.IndexOf("c");
        int healthDataIndex = car.IndexOf("h");
        int gearDataIndex = car.IndexOf("g");
        int paintDataIndex = car.IndexOf("p");
        int wheelDataIndex = car.IndexOf("w");
        int carLocalDataEndIndex = car.Length;

        int wheelRecordLength = paintLockedValueStartIndex - lockedValueStartIndex - 1;
        int[] mWheelsLocked = new int[wheelRecordLength];
        int i;
        for (i = 0; i < wheelRecordLength; i++)
        {
            mWheelsLocked[i] = int.Parse((car[i + lockedValueStartIndex + 1]).ToString());
        }

        int paintRecordLength = healthDataIndex - paintLockedValueStartIndex - 1;
        int[] mPaintsLocked = new int[paintRecordLength];

        for (i = 0; i < paintRecordLength; i++)
        {
            mPaintsLocked[i] = int.Parse((car[i + paintLockedValueStartIndex + 1]).ToString());
        }

        int gearValueStringLength = paintDataIndex - gearDataIndex - 1;
        string gearValueString = null;
        for (i = 0; i < gearValueStringLength; i++)
        {
            gearValueString += car[i + gearDataIndex + 1];
        }

        int paintValueStringLength = wheelDataIndex - paintDataIndex - 1;
        string paintValueString = null;
        for (i = 0; i < paintValueStringLength; i++)
        {
            paintValueString += car[i + paintDataIndex + 1];
        }

        int wheelValueStringLength = carLocalDataEndIndex - wheelDataIndex - 1;
        string wheelValueString = null;
        for (i = 0; i < wheelValueStringLength; i++)
        {
            wheelValueString += car[i + wheelDataIndex + 1];
        }

        SaveUpgradedCarData(carIndex, mWheelsLocked, mPaintsLocked, mHealth, float.Parse(gearValueString), int.Parse(paintValueString), float.Parse(wheelValueString));
    }
    /// <summary>
    /// Writes the same layout as SaveCarData from explicit values instead of the instance fields.
    /// </summary>
    private void SaveUpgradedCarData(int carIndex,int[] mWheelsLocked, int[] mPaintsLocked, float mHealth, float mGear, int mPaint, float mWheel)
    {
        StringBuilder carData = new StringBuilder();
        carData.Append("ur");
        for (int i = 0; i < mWheelsLocked.Length; i++)
        {
            carData.Append(mWheelsLocked[i]);
        }
        carData.Append("c");
        for (int i = 0; i < mPaintsLocked.Length; i++)
        {
            carData.Append(mPaintsLocked[i]);
        }
        carData.Append("h");
        carData.Append(mHealth);
        carData.Append("g");
        carData.Append(mGear);
        carData.Append("p");
        carData.Append(mPaint);
        carData.Append("w");
        carData.Append(mWheel);

        Game.SaveCarData(carIndex, carData.ToString());
        carData.Length = 0;
        carData = null;
    }
}
