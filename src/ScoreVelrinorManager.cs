/*
 * Tracks one run's money, checkpoints and stars, and saves record-based progress through Game.
 * Awake reads the current car's multiplier and decides whether a star can still be shown.
 * AddCheckpoint advances the count, pays money and hands off to a per-mission routine that raises
 * the saved record, awards stars and may announce a car unlock. The speed, drift and jump methods
 * keep only the highest value passed in. MaxCheckPointInGameCount records checkpoint counts across
 * calls and, after checkpointHackValue entries, stores the highest of them in
 * Game.patchPointFailInGame.
 */
using UnityEngine;

public class ScoreVelrinorManager : MonoBehaviour {

  public static ScoreVelrinorManager instance;
public int moneyEarned;
internal int chkPointCount;                 // stores the Checkpoint Count.
public float multiplierValue =1.0f;
internal bool showStar;
public int starsCollectedInCurrentLevel = 0;

public float maxCarSpeed = 0.0f;
public int maxCarDrift = 0;
public int maxCarJump = 0;

/// <summary>
/// Stars required by each car, in carSequence order; filled by InitStarsList.
/// </summary>
internal int[] carUnlockStarCount;

/// <summary>
/// Depends on LevelsMissionManager.instance and, through InitStarsList, HudScreen.instance already
/// existing.
/// </summary>
void Awake() {
    instance = this;

    chkPointCount = 0;
    starsCollectedInCurrentLevel = 0;
    VelriNorCarSettings.VelriNorCarSetting carObject = GetCurrentCarObject(Game.currentCarIndex);
    multiplierValue = carObject.multiplier;
    showStar = false;
    // Mission 0 compares against the endless record and any other mission against the pursuit
    // record; a star shows when there is no record yet or totalStars is below it.
    if (LevelsMissionManager.instance.currentMission == 0) {
      if (Game.maxEndlessLaps == 0 || Game.totalStars < Game.maxEndlessLaps) {
        showStar = true;
      }
    } else {
      if (Game.maxPursuitLaps == 0 || Game.totalStars < Game.maxPursuitLaps) {
        showStar = true;
      }
    }
    InitStarsList();
  }

  internal void InitStarsList() {
    carUnlockStarCount = new int[GameVariables.carSequence.Length];
    for (int i = 0; i < carUnlockStarCount.Length; i++) {
      carUnlockStarCount[i] = Game.GetCurrentCarObject(i).starToUnlock;
    }

    VelriNorCarSettings.VelriNorCarSetting carObject = GetCurrentCarObject(Game.currentCarIndex);
    int headStart = carObject.headStart;
    // The HUD starts at the car's head start even though chkPointCount is still 0 here.
    HudScreen.instance.UpdateCheckPointLabel(headStart);

  }

  //Check if the Player has achieved a face which makes an unlocked car available;
  internal int EvaluateCarUnlockIndex() {
    // Returns the first car whose star requirement equals totalStars exactly and whose saved data
    // does not start with 'u', or -1. Because equality is exact, a requirement of 10 matches only
    // when totalStars is 10, not 11.
    for (int i = 0; i < carUnlockStarCount.Length; i++) {
      
      if (carUnlockStarCount[i] > 0 && Game.totalStars == carUnlockStarCount[i]) {
        if (Game.LoadCarData(i)[0]!= 'u')
          return i;
      }
    }
    return -1;
  }

internal void AddNearMissMoney(int mMoney)
{
    moneyEarned += mMoney;
    HudScreen.instance.AnimateBonusMoneyStubb(mMoney);
  HudScreen.instance.UpdateCashLabel (moneyEarned);
}

internal void AddCheckpoint() {
  VelriNorCarSettings.VelriNorCarSetting carObject = GetCurrentCarObject(Game.currentCarIndex);   
  // A count of 0 means this is the first checkpoint, which jumps past the head start: headStart 2
  // makes it 3.
  if (chkPointCount == 0)
    chkPointCount = carObject.headStart + 1;
  else
    chkPointCount++;

  // A blip is activated for each checkpoint up to 4, then only on multiples of 3 (6, 9, 12 and so
  // on).
  if (chkPointCount <= 4)
    ChaseLevelManager.instance.activateNextBlip();
  else if (chkPointCount % 3 == 0)
    ChaseLevelManager.instance.activateNextBlip();

  // Game.achFour keeps the highest checkpoint count reached.
  if (chkPointCount > Game.achFour)
    Game.achFour = chkPointCount;

    //Reached more than 2 checkpoints, then turn of the Arrow - tutorial visited pages
    if (chkPointCount >= 3 && ScreenHandlerGameplay.instance.compassTextAndImage.activeSelf)
    {
        ScreenHandlerGameplay.instance.compassTextAndImage.SetActive(false);
    }
    int maxStarOfLevel = 0;
    // Mission 0 runs the endless routine, 1 the pursuit routine and any other the stage-3 routine.
    // The record is read after the routine has updated it, so the HUD shows the new value.
    if (LevelsMissionManager.instance) {
      if (LevelsMissionManager.instance.currentMission == 0) {
        IncrementChkpointEndless();
        maxStarOfLevel = Game.maxEndlessLaps;
      } else if (LevelsMissionManager.instance.currentMission == 1) {
        IncrementChkpointPursuit();
        maxStarOfLevel = Game.maxPursuitLaps;
      } else {
        IncrementChkpointWorldThree();
        maxStarOfLevel = Game.maxLapsStage3;
      }
    }


  HudScreen.instance.UpdateCheckPointLabel(chkPointCount);
    HudScreen.instance.UpdateTotalStarsLabel(maxStarOfLevel);
    // (count - 1) × 100 plus currentTime × 5 on the first checkpoint, or × 10 after that, rounded.
    // Example: count 3 at time 12.4 gives 200 + 124 = 324; count 1 at time 30 gives 0 + 150.
    int money = ((chkPointCount - 1) * 100) + Mathf.RoundToInt(GameTimer.instance.currentTime * ((chkPointCount != 1) ? 10 : 5));

    AddCheckpointMoney(money);

    if (AnalyticsDemo.instance)
        AnalyticsDemo.instance.CheckpointAnalytic(chkPointCount);
}

public void AddCheckpointMoney(int checkpointMoney)
{
    moneyEarned += checkpointMoney;
    HudScreen.instance.AnimateBonusMoneyStubb(checkpointMoney);
    HudScreen.instance.UpdateCashLabel (moneyEarned);
}

void OnDestroy() {
  instance = null;
}

VelriNorCarSettings.VelriNorCarSetting GetCurrentCarObject(int carID) {
  return Game.GetCurrentCarObject(carID);

}

/// <summary>
/// Works only while the count is below maxStarCountInEachLevel. When the count beats the record,
/// both the record and totalStars rise by the gap (record 2, count 5 adds 3 stars) and are saved,
/// while starsCollectedInCurrentLevel rises by one.
/// </summary>
void IncrementChkpointEndless() {

  showStar = false;
  if (chkPointCount == Game.maxEndlessLaps)
    showStar = true;


  if (chkPointCount < Game.maxStarCountInEachLevel) {
    if (chkPointCount >Game.maxEndlessLaps ) {
      Game.totalStars+= (chkPointCount - Game.maxEndlessLaps);
      Game.maxEndlessLaps+=(chkPointCount - Game.maxEndlessLaps);
      showStar = true;
      Game.SaveStarsInGame();
      Game.SaveEndlessLapCount();
      starsCollectedInCurrentLevel++;

        if (EvaluateCarUnlockIndex() > 0)
          if (HudScreen.instance)
            HudScreen.instance.DisplayNotificationUI("New Car Unlocked", 22);
        
    } else {
        // With record 5 and count 3, mDiff is 2 and the label reads "Next intel at 3 checkpoint";
        // an equal count shows "Intel Collected".
        int mDiff = Game.maxEndlessLaps - chkPointCount;

        if (mDiff > 0) {
            HudScreen.instance.dropMadeLabel.text = string.Format("Next intel at {0} checkpoint", ((Game.maxEndlessLaps - chkPointCount) + 1));
        } else {
            HudScreen.instance.dropMadeLabel.text = "Intel Collected";

        }
    }
}

  }

/// <summary>
/// Like the endless routine, but the record and totalStars each rise by exactly one when the count
/// passes the record.
/// </summary>
void IncrementChkpointPursuit() {
  showStar = false;
  if (chkPointCount == Game.maxPursuitLaps)
    showStar = true;

  if (chkPointCount < Game.maxStarCountInEachLevel) {
    if (chkPointCount > Game.maxPursuitLaps) {
      Game.maxPursuitLaps++;
      Game.totalStars ++;
      showStar = true;
      Game.SaveStarsInGame();
      Game.SavePursuitLapCount();
      starsCollectedInCurrentLevel++;

        if (EvaluateCarUnlockIndex() > 0)
          if (HudScreen.instance)
            HudScreen.instance.DisplayNotificationUI("New Car Unlocked", 22);
    } else 
    {
        int mDiff = Game.maxPursuitLaps - chkPointCount;

        if (mDiff > 0)
        {
            HudScreen.instance.dropMadeLabel.text = string.Format("Next star at {0} fuel", ((Game.maxPursuitLaps - chkPointCount) + 1));
        } else
        {
            HudScreen.instance.dropMadeLabel.text = "Intel Collected";

        }
    }
}

  }

/// <summary>
/// Same steps as the pursuit routine, using maxLapsStage3 and its own save call.
/// </summary>
void IncrementChkpointWorldThree() {
  showStar = false;
  if (chkPointCount == Game.maxLapsStage3)
    showStar = true;

  if (chkPointCount < Game.maxStarCountInEachLevel) {
    if (chkPointCount > Game.maxLapsStage3) {
      Game.maxLapsStage3++;
      Game.totalStars ++;
      showStar = true;
      Game.SaveStarsInGame();
      Game.SaveWorld3LapCount();
      starsCollectedInCurrentLevel++;

        if (EvaluateCarUnlockIndex() > 0)
          if (HudScreen.instance)
            HudScreen.instance.DisplayNotificationUI("New Car Unlocked", 22);
    } else 
    {

        int mDiff = Game.maxLapsStage3 - chkPointCount;

        if (mDiff > 0)
        {
            HudScreen.instance.dropMadeLabel.text = string.Format("Next star at {0} fuel", (Game.maxLapsStage3 - chkPointCount) + 1 );
        } else
        {
            HudScreen.instance.dropMadeLabel.text = "Intel Collected";

        }
    }
}

  }

internal void ComputeCarSpeed(float speed) {
    if (speed > maxCarSpeed)
        maxCarSpeed = speed;
}

internal void ComputeCarDrift(int driftDistance) {
    if (driftDistance > maxCarDrift)
        maxCarDrift = driftDistance;
}

internal void ComputeCarJump(int carJump) {
    if (carJump > maxCarJump)
        maxCarJump = carJump;
}
/// <summary>
/// A count above the stored maximum becomes the new maximum, and the fail count resets to 1; both
/// are saved. Otherwise the fail count is incremented but not saved here. The count is then stored
/// in slot failCount - 1. Example with checkpointHackValue 3: counts 5, 4, 3 fill slots 0, 1, 2,
/// then the counters reset and ApplyCheckpointPatch stores 5.
/// </summary>
internal void MaxCheckPointInGameCount()
{
    if (chkPointCount > Game.maxCPointFail)
    {
        Game.maxCPointFail = chkPointCount;
        Game.checkPointFailCount = 1;
        Game.SaveCheckPointFailCount();
        Game.SaveMaxCheckPointFail();
    } else
    {
        Game.checkPointFailCount++;
    }

    Game.SetPointsHolder(Game.checkPointFailCount - 1, chkPointCount) ;

    if(Game.checkPointFailCount >= GameVariables.checkpointHackValue)
    {   
        Game.checkPointFailCount = 1;
        Game.maxCPointFail = 0;
        Game.SaveCheckPointFailCount();
        Game.SaveMaxCheckPointFail();
        ApplyCheckpointPatch();
    }

}

/// <summary>
/// Picks the largest value in slots 0 to checkpointHackValue - 1, stores it as
/// Game.patchPointFailInGame, zeroes every slot and saves.
/// </summary>
void ApplyCheckpointPatch()
{
    int checkpointValue = Game.GetPointsHolder(0);

    for (int i = 0; i < GameVariables.checkpointHackValue; i++)
    {
        if (Game.GetPointsHolder(i) >= checkpointValue)
        {
            checkpointValue = Game.GetPointsHolder(i);
        }
    }

    Game.patchPointFailInGame = checkpointValue;


    for (int i=0;i<GameVariables.checkpointHackValue;i++)
        Game.SetPointsHolder(i, 0);


    Game.SavePatchStatus();
}

}
