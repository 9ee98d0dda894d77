/*
 * Keeps the player's progress, settings and achievement counters in static fields and mirrors them
 * into Unity PlayerPrefs. LoadGameSettings fills the fields from storage, using each field's
 * current value as the fallback, so it should run before the fields are read; it also needs
 * GameVariables and VelriNorCarSettings.instance to be ready, because it looks up car data. The
 * many small Save methods each write one or two keys, SaveGameSettings writes a larger set at
 * once, and ResetSettings wipes all of PlayerPrefs and then writes the defaults back. Per-car data
 * is stored as a string under the car's name. checkAndUnlockAcheivements compares the counters
 * with fixed thresholds and reports any that are met through ScoresDemo; the money methods call
 * it.
 */
using UnityEngine;

/// <summary>
/// Game flow states. Within this class only the initializer and SetState assign the current state.
/// The members have no explicit numbers, so each one's underlying int follows its position in the
/// list.
/// </summary>
public enum GameState
{
    Racing,
    LevelIntro,
    Finished,
    Paused,
    Failed,
    Scratched,
    Pursuit,
    Ready,
    PursuitFailed,
    BackToMap,
    Garage,
    MainMenu,
    NewHighScore,
    NotEnoughCash,
    CarPurchased,
    Loading,
    RacingMultiplayer,
    MultiPlayerResult,
    Bonus,
    Race,
    Spdp,
    Dp,
    HotLap,
    OpponentFinished,
    Running,
    GameOver,
    GameLoading
}

/// <summary>
/// Screen identifiers held in currentScreen and lastScreen; this class declares those fields but
/// never switches screens itself.
/// </summary>
public enum GameScreens
{
    Intro,
    Menu,
    Game,
    Garage,
    Missions,
    About,
    Highscores,
    TimeTrail,
    Continue,
    Scratch,
    Credits,
    Achievements,
    Loader1,
    Loader2,
    InGame,
    SelectCar,
    MenuStartPanel,
    Endless,
    LoadUR,
    PlayMenu,
    AchievementLocked,
    DownloadGame,
    ScratchLocked,
    MenuStartPanutLocked,
    contentURLocked,
    DownloadContent,
    StageSelect,
    Setting,
    Store
}

/// <summary>
/// Every member is static, so all callers share one copy of each value for the life of the process.
/// A value reaches storage only when one of the Save methods or a PlayerPrefs-backed property
/// writes it.
/// </summary>
public class Game
{
    /// <summary>
    /// SetState assigns this and copies the same value to GameManager.instance, so change it
    /// through SetState to keep the two in step.
    /// </summary>
    public static GameState gameState = GameState.Ready;
    public static GameScreens currentScreen = GameScreens.Menu;
    public static GameScreens lastScreen = GameScreens.Menu;
    /// <summary>
    /// SetState assigns this right after gameState, so after any SetState call it holds the state
    /// that was just set.
    /// </summary>
    public static GameState lastState;

    public static int currentCarIndex = 0;
    public static int highScore = 0;
    public static int ratedGame = 0;

    public static float timeScaleInGame = 1f;
    public static int currentUnlockedMap = 0;
    public static int currentUnlockedMission = 0;
    public static int missionChaseUnlocked = 0;
    public static int missionPursuitUnlocked = 0;
    public static int selectedMission = 0;
    public static int selectedStage = 0;
    /// <summary>
    /// -1 stands for no mission played yet, since mission numbers used elsewhere in this class
    /// start at 0.
    /// </summary>
    public static int lastMissionPlayed = -1;

    public static bool mobileTrue = true;
    /// <summary>
    /// LoadCarData returns this when car 0 has no stored entry. Its first character is 'u', so
    /// LoadTotalUnlockedCars counts car 0 even on a fresh install.
    /// </summary>
    public static string unlockedCarString = "ur0011111111c00111h0g0p0w0";
    /// <summary>
    /// LoadCarData returns this for every car other than 0 that has no stored entry. Its first
    /// character is not 'u', so such cars are not counted as unlocked.
    /// </summary>
    public static string lockedCarString = "l";
    public static string premiumCarString = "ur0000000000c00000h0g0p0w0";

    public static int totalStars = 0;
    public static int totalMoney = 0;
    public static int gamesPlayed = 0;
    public static int endlessPursuitScore = 0;
    public static int endlessChaseScore = 0;
    public static int maxEndlessLaps = 0;
    public static int maxPursuitLaps = 0;
    public static int maxLapsStage3 = 0;
    public static int checkPointFailCount = 0;
    public static int maxCPointFail = 0;
    /// <summary>
    /// Starts at -1, and ResetSettings restores -1; LoadGameSettings keeps -1 when the key
    /// "patchPointFailInGame" is absent.
    /// </summary>
    public static int patchPointFailInGame = -1;
    public static int achDriftCount = 0;
    public static int achThree = 0;
    public static int achFour = 0;
    public static int achFive = 0;
    public static int achGlobalRankOneAchieved = 0;
    public static int achDustbinCount = 0;
    public static int achConehitCount = 0;
    public static int achEndlessPlaysCount = 0;
    public static int videoAdsCount = 0;
    public static int achHighestJump = 0;
    public static int achLongestDrift = 0;
    public static int achMaxMoneyInRace = 0;
    public static float achMaxSpeed = 0f;
    public static int achWaterCrashesCount = 0;
    public static int paintAppliedCount = 0;
    public static int wheelsAppliedCount = 0;
    /// <summary>
    /// These two upgrade counters start at 2 and 1 rather than 0, and ResetSettings restores the
    /// same starting values.
    /// </summary>
    public static int upgradeTimeCount = 2;
    public static int upgradeHealthCount = 1;
    public static int car2DeathCount = 0;
    public static int isCarHealthUpgraded = 0;

    public static int adsRemoved = 0;

    /// <summary>
    /// Persisted under the key "musicMuted" even though the field is named musicOn; both
    /// SaveGameSettings and SaveMusicStatus use that key, so any new reader must use it as well.
    /// </summary>
    public static int musicOn = 1;
    public static int useAccelerometer = 1;
    /// <summary>
    /// Starts at -1, and ResetSettings restores -1, so callers should treat it as a flag value
    /// rather than as a 0 or 1 boolean.
    /// </summary>
    public static int isControlInverted = -1;

    public static int tutorialAlertDisplayed = 0;
    public static bool isGarageTutorial = false;
    public static bool showGarageAlert = false;
    public static bool carUnlockedByCheckpoint = false;

    public static int garageTutorialSteps = 0;
    public static int levelFailedCount = 0;
    public static int maxStarCountInEachLevel = 5000;

    public static bool deathByWater = false;


    public static bool carUnlockTimer = false;
    public static int currentCarToUnlock = 0;

    /// <summary>
    /// Not stored directly. LoadGameSettings sets these flags from whether the stored data of car 7
    /// and car 16 begins with 'u'.
    /// </summary>
    public static bool isMonster1Unlocked = false;
    public static bool isMonster2Unlocked = false;

    /// <summary>
    /// Each flag stops further reports within its tier group in checkAndUnlockAcheivements once one
    /// report in that group has been made. This class only ever sets them to true, and they are
    /// never persisted, so they start false again in each new process.
    /// </summary>
    public static bool _driftReadOnce = false;
    public static bool _jumpReadOnce = false;
    public static bool _raceCashReadOnce = false;
    public static bool _maxSpeedReadOnce = false;

    /// <summary>
    /// Sized by GameVariables.checkpointHackValue, which means the valid indexes for
    /// SetPointsHolder and GetPointsHolder are 0 up to that value minus one; any other index throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static int[] pointsHolder = new int[GameVariables.checkpointHackValue];

    public static bool isCarMode = true;

    public static int maxCarUnlockedIndex = 0;

    /// <summary>
    /// Returns progress to a fresh-install state. Fields not listed here keep their in-memory
    /// values. Of those, achConehitCount and achEndlessPlaysCount are written back by the final
    /// SaveGameSettings call, while values such as ratedGame and videoAdsCount stay in memory only
    /// until their own save methods run.
    /// </summary>
    public static void ResetSettings()
    {
        // DeleteAll clears every key at once, including keys this method never names: per-car
        // strings, star keys, "maxLevelsMap" keys, checkpoint "point" keys, garageVisted,
        // minUpgradeCash and carPurchaseCount. After this call, those values read back as their
        // GetInt or GetString defaults.
        PlayerPrefs.DeleteAll();
        currentCarIndex = 0;
        highScore = 0;
        totalMoney = 0;
        currentUnlockedMap = 0;
        currentUnlockedMission = 0;
        totalStars = 0;
        gamesPlayed = 0;
        endlessPursuitScore = 0;
        endlessChaseScore = 0;
        achDriftCount = 0;
        achDustbinCount = 0;
        achThree = 0;
        achFour = 0;
        achFive = 0;
        musicOn = 1;
        useAccelerometer = 1;
        isControlInverted = -1;
        adsRemoved = 0;
        missionChaseUnlocked = 0;
        missionPursuitUnlocked = 0;
        maxEndlessLaps = 0;
        maxPursuitLaps = 0;
        maxLapsStage3 = 0;
        tutorialAlertDisplayed = 0;

        achMaxSpeed = 0.0f;
        achHighestJump = 0;
        achLongestDrift = 0;
        achMaxMoneyInRace = 0;
        achWaterCrashesCount = 0;

        paintAppliedCount = 0;
        wheelsAppliedCount = 0;
        upgradeTimeCount = 2;
        upgradeHealthCount = 1;
        checkPointFailCount = 0;
        maxCPointFail = 0;
        car2DeathCount = 0;
        isCarHealthUpgraded = 0;
        patchPointFailInGame = -1;
        maxCarUnlockedIndex = 0;
        // Writes the reset fields back immediately, so the stored keys exist again with default
        // values instead of depending on the fallbacks passed to GetInt in LoadGameSettings.
        SaveGameSettings();
    }

    /// <summary>
    /// Writes a fixed set of fields to PlayerPrefs in one pass. ratedGame, videoAdsCount,
    /// achGlobalRankOneAchieved and the achievement arrays are not part of this set; they have
    /// dedicated save methods.
    /// </summary>
    public static void SaveGameSettings()
    {

        PlayerPrefs.SetInt("currentCarIndex", currentCarIndex);
        PlayerPrefs.SetInt("highScore", highScore);
        PlayerPrefs.SetInt("totalMoney", totalMoney);
        PlayerPrefs.SetInt("currentUnlockedMap", currentUnlockedMap);
        PlayerPrefs.SetInt("currentUnlockedMission", currentUnlockedMission);
        PlayerPrefs.SetInt("totalStars", totalStars);

        PlayerPrefs.SetInt("musicMuted", musicOn);
        PlayerPrefs.SetInt("useAccelerometer", useAccelerometer);
        PlayerPrefs.SetInt("isControlInverted", isControlInverted);
        PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
        PlayerPrefs.SetInt("endlessPursuitScore", endlessPursuitScore);
        PlayerPrefs.SetInt("endlessChaseScore", endlessChaseScore);
        PlayerPrefs.SetInt("achDriftCount", achDriftCount);
        PlayerPrefs.SetInt("achDustbinCount", achDustbinCount);
        PlayerPrefs.SetInt("achThree", achThree);
        PlayerPrefs.SetInt("achFour", achFour);
        PlayerPrefs.SetInt("achFive", achFive);
        PlayerPrefs.SetInt("adsRemoved", adsRemoved);
        PlayerPrefs.SetInt("missionChaseUnlocked", missionChaseUnlocked);
        PlayerPrefs.SetInt("missionPursuitUnlocked", missionPursuitUnlocked);
        PlayerPrefs.SetInt("achConehitCount", achConehitCount);
        PlayerPrefs.SetInt("achEndlessPlaysCount", achEndlessPlaysCount);

        PlayerPrefs.SetInt("maxEndlessLaps", maxEndlessLaps);
        PlayerPrefs.SetInt("maxPursuitLaps", maxPursuitLaps);
        PlayerPrefs.SetInt("maxLapsStage3", maxLapsStage3);
        PlayerPrefs.SetInt("checkPointFailCount", checkPointFailCount);
        PlayerPrefs.SetInt("maxCPointFail", maxCPointFail);
        PlayerPrefs.SetInt("patchPointFailInGame", patchPointFailInGame);
        PlayerPrefs.SetInt("maxCarUnlockedIndex", maxCarUnlockedIndex);
        PlayerPrefs.SetInt("tutorialAlertDisplayed", tutorialAlertDisplayed);

        PlayerPrefs.SetFloat("achMaxSpeed", achMaxSpeed);
        PlayerPrefs.SetInt("achWaterCrashesCount", achWaterCrashesCount);
        PlayerPrefs.SetInt("achHighestJump", achHighestJump);
        PlayerPrefs.SetInt("achLongestDrift", achLongestDrift);
        PlayerPrefs.SetInt("achMaxMoneyInRace", achMaxMoneyInRace);

        PlayerPrefs.SetInt("paintAppliedCount", paintAppliedCount);
        PlayerPrefs.SetInt("wheelsAppliedCount", wheelsAppliedCount);
        PlayerPrefs.SetInt("upgradeTimeCount", upgradeTimeCount);
        PlayerPrefs.SetInt("upgradeHealthCount", upgradeHealthCount);
        PlayerPrefs.SetInt("car2DeathCount", car2DeathCount);
        PlayerPrefs.SetInt("isCarHealthUpgraded", isCarHealthUpgraded);
    }

    /// <summary>
    /// Reads each value back using the field's current value as the default, so on a first run the
    /// field initializers take effect. Example: if "highScore" is missing, highScore keeps 0.
    /// </summary>
    public static void LoadGameSettings()
    {
        maxEndlessLaps = PlayerPrefs.GetInt("maxEndlessLaps", maxEndlessLaps);
        maxPursuitLaps = PlayerPrefs.GetInt("maxPursuitLaps", maxPursuitLaps);

        // Both arrays are reallocated on every call with one slot per entry in
        // GameVariables.achievements, which discards any in-memory achievement state before it is
        // read back from storage.
        ScoresDemo.achievementsCompleted = new bool[GameVariables.achievements.Length];
        ScoresDemo.achievementsClaimed = new bool[GameVariables.achievements.Length];
        for (int i = 0; i < ScoresDemo.achievementsCompleted.Length; i++)
        {
            // A single key stores both flags. 0 means not completed, 1 means completed, and 2
            // means completed and claimed; for example, a stored 2 sets both entries to true.
            int val = PlayerPrefs.GetInt("achievementsCompleted" + i, 0);
            ScoresDemo.achievementsCompleted[i] = val != 0;
            ScoresDemo.achievementsClaimed[i] = val == 2;
        }

        currentCarIndex = PlayerPrefs.GetInt("currentCarIndex", currentCarIndex);
        highScore = PlayerPrefs.GetInt("highScore", highScore);
        totalMoney = PlayerPrefs.GetInt("totalMoney", totalMoney);
        currentUnlockedMap = PlayerPrefs.GetInt("currentUnlockedMap", currentUnlockedMap);
        currentUnlockedMission = PlayerPrefs.GetInt("currentUnlockedMission", currentUnlockedMission);
        totalStars = PlayerPrefs.GetInt("totalStars", totalStars);

        musicOn = PlayerPrefs.GetInt("musicMuted", musicOn);
        useAccelerometer = PlayerPrefs.GetInt("useAccelerometer", useAccelerometer);
        isControlInverted = PlayerPrefs.GetInt("isControlInverted", isControlInverted);
        gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", gamesPlayed);
        endlessPursuitScore = PlayerPrefs.GetInt("endlessPursuitScore", endlessPursuitScore);
        endlessChaseScore = PlayerPrefs.GetInt("endlessChaseScore", endlessChaseScore);
        achDriftCount = PlayerPrefs.GetInt("achDriftCount", achDriftCount);
        achDustbinCount = PlayerPrefs.GetInt("achDustbinCount", achDustbinCount);
        achThree = PlayerPrefs.GetInt("achThree", achThree);
        achFour = PlayerPrefs.GetInt("achFour", achFour);
        achFive = PlayerPrefs.GetInt("achFive", achFive);
        adsRemoved = PlayerPrefs.GetInt("adsRemoved", adsRemoved);
        achGlobalRankOneAchieved = PlayerPrefs.GetInt("achGlobalRankOneAchieved", 0);
        // Both mission flags are set to 1 on every load instead of being read from their stored
        // keys.
        missionChaseUnlocked = 1;
        missionPursuitUnlocked = 1;
        ratedGame = PlayerPrefs.GetInt("ratedGame", ratedGame);
        achConehitCount = PlayerPrefs.GetInt("achConehitCount", achConehitCount);
        achEndlessPlaysCount = PlayerPrefs.GetInt("achEndlessPlaysCount", achEndlessPlaysCount);
        videoAdsCount = PlayerPrefs.GetInt("videoAdsCount", videoAdsCount);
        tutorialAlertDisplayed = PlayerPrefs.GetInt("tutorialAlertDisplayed", tutorialAlertDisplayed);
        maxLapsStage3 = PlayerPrefs.GetInt("maxLapsStage3", maxLapsStage3);

        maxCarUnlockedIndex = PlayerPrefs.GetInt("maxCarUnlockedIndex", maxCarUnlockedIndex);
        checkPointFailCount = PlayerPrefs.GetInt("checkPointFailCount", checkPointFailCount);
        maxCPointFail = PlayerPrefs.GetInt("maxCPointFail", maxCPointFail);
        patchPointFailInGame = PlayerPrefs.GetInt("patchPointFailInGame", patchPointFailInGame);

        achMaxSpeed = PlayerPrefs.GetFloat("achMaxSpeed", achMaxSpeed);
        achWaterCrashesCount = PlayerPrefs.GetInt("achWaterCrashesCount", achWaterCrashesCount);
        achHighestJump = PlayerPrefs.GetInt("achHighestJump", achHighestJump);
        achLongestDrift = PlayerPrefs.GetInt("achLongestDrift", achLongestDrift);
        achMaxMoneyInRace = PlayerPrefs.GetInt("achMaxMoneyInRace", achMaxMoneyInRace);

        paintAppliedCount = PlayerPrefs.GetInt("paintAppliedCount", paintAppliedCount);
        wheelsAppliedCount = PlayerPrefs.GetInt("wheelsAppliedCount", wheelsAppliedCount);
        upgradeTimeCount = PlayerPrefs.GetInt("upgradeTimeCount", upgradeTimeCount);
        upgradeHealthCount = PlayerPrefs.GetInt("upgradeHealthCount", upgradeHealthCount);
        // Reads the car data for IDs 7 and 16, so carSequenceIndex must have entries at those
        // positions and the car settings instance must exist before this call.
        isMonster1Unlocked = LoadCarData(7)[0] == 'u';
        isMonster2Unlocked = LoadCarData(16)[0] == 'u';
        car2DeathCount = PlayerPrefs.GetInt("car2DeathCount", car2DeathCount);
        isCarHealthUpgraded = PlayerPrefs.GetInt("isCarHealthUpgraded", isCarHealthUpgraded);

    }

    /// <summary>
    /// Stores the car string under the carName of the car that GetCurrentCarObject resolves for
    /// carID. Two IDs that resolve to the same car share one key.
    /// </summary>
    public static void SaveCarData(int carID, string carData)
    {

        VelriNorCarSettings.VelriNorCarSetting carSettings = GetCurrentCarObject(carID);
        PlayerPrefs.SetString(carSettings.carName, carData);

    }

    /// <summary>
    /// Returns the stored string for the car. The result is never empty for an unsaved car, because
    /// a default string is supplied, which lets callers index [0] directly.
    /// </summary>
    public static string LoadCarData(int carID)
    {

        VelriNorCarSettings.VelriNorCarSetting carSettings = GetCurrentCarObject(carID);
        return PlayerPrefs.GetString(carSettings.carName, carID == 0 ? unlockedCarString : lockedCarString);

    }

    /// <summary>
    /// Keeps only the best star count for each area and mission, and adds just the improvement to
    /// totalStars. Example: stored 1, new 3 gives totalStars += 2 and a stored value of 3; a new
    /// value of 2 after that changes nothing. totalStars itself is persisted only by
    /// SaveStarsInGame or SaveGameSettings.
    /// </summary>
    public static void SaveStarValue(int area, int mission, int stars)
    {
        // The key joins the two numbers as text; for example, area 2 with mission 5 gives the key
        // "stars25".
        int sv = PlayerPrefs.GetInt("stars" + area + mission, 0);
        if (stars > sv)
        {
            totalStars += stars - sv;
            sv = stars;
            PlayerPrefs.SetInt("stars" + area + mission, sv);
        }
    }

    /// <summary>
    /// Returns 0 for any area and mission that has never been saved.
    /// </summary>
    public static int LoadStarValue(int area, int mission)
    {
        return PlayerPrefs.GetInt("stars" + area + mission, 0);
    }

    /// <summary>
    /// Updates money in memory only and runs the achievement check, so the money-threshold
    /// achievement can fire before the amount is persisted by SaveMoneyInGame.
    /// </summary>
    public static void AddMoneyToVault(int money)
    {
        totalMoney += money;
        checkAndUnlockAcheivements();
    }

    /// <summary>
    /// Requires GameManager.instance to be set, since it assigns the state there; otherwise the
    /// call throws NullReferenceException after gameState has already changed.
    /// </summary>
    public static void SetState(GameState mGameState)
    {

        gameState = mGameState;

        GameManager.instance.gameState = mGameState;
        lastState = gameState;
    }

    public static void SaveCarIndexValue()
    {
        PlayerPrefs.SetInt("currentCarIndex", currentCarIndex);
    }


    internal static void SaveGamesPlayed()
    {
        PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
    }

    internal static void SaveuseAccelerometerStatus()
    {
        PlayerPrefs.SetInt("useAccelerometer", useAccelerometer);
    }

    internal static void SaveControlInvertStatus()
    {
        PlayerPrefs.SetInt("isControlInverted", isControlInverted);
    }

    internal static void SaveMusicStatus()
    {
        PlayerPrefs.SetInt("musicMuted", musicOn);
    }

    /// <summary>
    /// The default argument of 1 unlocks the mission, and passing 0 stores it as locked.
    /// LoadGameSettings sets this flag to 1 regardless of what was stored.
    /// </summary>
    internal static void UnlockPursuitMission(int mUnlockStatus = 1)
    {
        missionPursuitUnlocked = (mUnlockStatus);
        PlayerPrefs.SetInt("missionPursuitUnlocked", missionPursuitUnlocked);
    }

    internal static void UnlockPoliceChaseMission(int mUnlockStatus = 1)
    {
        missionChaseUnlocked = (mUnlockStatus);
        PlayerPrefs.SetInt("missionChaseUnlocked", missionChaseUnlocked);
    }

    /// <summary>
    /// Stores the larger of the saved level count for the map and selectedMission, so
    /// selectedMission must be set before this call. Example: saved 3 with selectedMission 5 stores
    /// 5; with selectedMission 2 it stays 3.
    /// </summary>
    internal static void SetMaxUnlockedMapLevels(int map)
    {
        PlayerPrefs.SetInt("maxLevelsMap" + map, Mathf.Max(GetMaxUnlockedMapLevels(map), selectedMission));

    }

    /// <summary>
    /// Returns 0 for a map with no saved value, because GetInt is called without an explicit
    /// default.
    /// </summary>
    internal static int GetMaxUnlockedMapLevels(int map)
    {
        return PlayerPrefs.GetInt("maxLevelsMap" + map);
    }

    internal static void SaveCurrentUnlockedMap()
    {
        PlayerPrefs.SetInt("currentUnlockedMap", currentUnlockedMap);
    }

    /// <summary>
    /// Updates the field and the stored key together.
    /// </summary>
    public static void SaveRatedGame(int rtdGame)
    {
        ratedGame = rtdGame;
        PlayerPrefs.SetInt("ratedGame", rtdGame);
    }

    public static void SaveStarsInGame()
    {
        PlayerPrefs.SetInt("totalStars", totalStars);
    }

    /// <summary>
    /// Persists money and then reruns the achievement check, so any money-based achievement is
    /// checked after every save.
    /// </summary>
    public static void SaveMoneyInGame()
    {
        PlayerPrefs.SetInt("totalMoney", totalMoney);
        checkAndUnlockAcheivements();
    }

    public static void SaveRemoveAds()
    {
        PlayerPrefs.SetInt("adsRemoved", adsRemoved);
    }

    /// <summary>
    /// Has no backing field; every get and set goes straight to PlayerPrefs, and an unset key reads
    /// as 0.
    /// </summary>
    public static int garageVisted
    {
        set
        {
            PlayerPrefs.SetInt("garageVisted", value);
        }

        get
        {
            return PlayerPrefs.GetInt("garageVisted", 0);
        }
    }


    public static void SaveUpgradeValues()
    {
        PlayerPrefs.SetInt("upgradeTimeCount", upgradeTimeCount);
        PlayerPrefs.SetInt("upgradeHealthCount", upgradeHealthCount);
    }

    /// <summary>
    /// Walks achievement slots 0 to 49 in order. It skips slots already flagged in
    /// achievementsSocialCompleted, and for each one whose condition holds it reports the one-based
    /// ID, slot + 1. achievementsSocialCompleted must therefore have at least 50 entries.
    /// SocialCheck is passed through unchanged to every report call.
    /// </summary>
    public static void checkAndUnlockAcheivements(bool SocialCheck = true)
    {
        // Lazily prepares the completed array on the first check through ScoresDemo.initBackup
        // before any slot is indexed.
        if (ScoresDemo.achievementsSocialCompleted == null)
        {
            ScoresDemo.initBackup();
        }

        //1st achievement
        if (!ScoresDemo.achievementsSocialCompleted[0])
        {
            // carPurchaseCount defaults to 1 when nothing is stored, so this condition depends on
            // either that counter or the unlocked-car count reaching 10.
            if (Game.carPurchaseCount >= 10 || Game.LoadTotalUnlockedCars() >= 10)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, 1);
        }

        //2nd achievement
        if (!ScoresDemo.achievementsSocialCompleted[1])
        {
            if (Game.totalMoney >= 100000)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, 2);
        }

        //3rd achievement
        if (!ScoresDemo.achievementsSocialCompleted[2])
        {
            if (Game.achThree >= 50)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, 3);
        }
        //4th achievement
        if (!ScoresDemo.achievementsSocialCompleted[3])
        {
            if (Game.achFour >= 10)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, 4);
        }
        //5th achievement
        if (!ScoresDemo.achievementsSocialCompleted[4])
        {
            if (Game.endlessChaseScore >= 2000 || Game.endlessPursuitScore >= 2000)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, 5);
        }

        // From this point the slot number is kept in _index and advanced by one before each block,
        // so the order of the blocks fixes each achievement's ID. Inserting or moving a block
        // renumbers every achievement after it.
        int _index = 5;
        //6th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.LoadTotalUnlockedCars() >= 2)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //7th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.paintAppliedCount >= 1)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //8th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.wheelsAppliedCount >= 1)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }

        //#####################################################JUMP
        _index++;
        //9th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Jump tiers use thresholds 10 to 100 in steps of 10 and share _jumpReadOnce. Example:
            // with achHighestJump 35 and the flag false, the 10 tier reports and sets the flag, so
            // the 20 and 30 tiers are skipped during this process.
            if (Game.achHighestJump >= 10 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //10th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 20 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //11th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 30 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1); _jumpReadOnce = true;
            }
        }
        _index++;
        //12th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 40 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //13th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 50 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //14th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 60 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //15th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 70 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //16th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 80 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //17th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 90 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }
        _index++;
        //18th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achHighestJump >= 100 && !_jumpReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _jumpReadOnce = true;
            }
        }

        //##########################################################DRIFT
        _index++;
        //19th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Drift tiers use thresholds 30 to 100 in steps of 10 with the same
            // one-report-per-process rule, controlled by _driftReadOnce.
            if (Game.achLongestDrift >= 30 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //20th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 40 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //21th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 50 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //22th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 60 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //23th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 70 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;

        //24th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 80 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //25th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 90 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }
        _index++;
        //26th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achLongestDrift >= 100 && !_driftReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _driftReadOnce = true;
            }
        }

        // #################################################################### Star
        _index++;
        //27th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Star tiers carry no per-process flag, so a single call can report several at once.
            // Example: totalStars 27 reports the 10, 15, 20 and 25 tiers in one pass.
            if (Game.totalStars >= 10)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //28th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 15)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //29th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 20)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //30th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 25)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //31th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 30)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //32th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 40)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //33th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 50)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //34th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.totalStars >= 60)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }

        //################################################################ CASH
        _index++;
        //35th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Race-cash tiers use thresholds 5000 to 20000 and allow one report per process
            // through _raceCashReadOnce.
            if (Game.achMaxMoneyInRace >= 5000 && !_raceCashReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _raceCashReadOnce = true;
            }
        }
        _index++;
        //36th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxMoneyInRace >= 10000 && !_raceCashReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _raceCashReadOnce = true;
            }
        }
        _index++;
        //37th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxMoneyInRace >= 15000 && !_raceCashReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _raceCashReadOnce = true;
            }
        }
        _index++;
        //38th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxMoneyInRace >= 20000 && !_raceCashReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _raceCashReadOnce = true;
            }
        }


        // #################################################################### SPEED
        _index++;
        //39th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Speed tiers use a strict comparison, unlike the jump and drift tiers. Example:
            // achMaxSpeed of exactly 60 does not meet the first tier, and 60.5 does.
            if (Game.achMaxSpeed > 60f && !_maxSpeedReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _maxSpeedReadOnce = true;
            }
        }
        _index++;
        //40th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxSpeed > 70f && !_maxSpeedReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _maxSpeedReadOnce = true;
            }
        }
        _index++;
        //41th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxSpeed > 80f && !_maxSpeedReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _maxSpeedReadOnce = true;
            }
        }
        _index++;
        //42th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxSpeed > 90f && !_maxSpeedReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _maxSpeedReadOnce = true;
            }
        }
        _index++;
        //43th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achMaxSpeed > 100f && !_maxSpeedReadOnce)
            {
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
                _maxSpeedReadOnce = true;
            }
        }

        _index++;
        //44th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Each LoadTotalUnlockedCars call reads one stored string for every car, and this
            // method calls it up to four times per check.
            if (Game.LoadTotalUnlockedCars() >= 5)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //45th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.LoadTotalUnlockedCars() >= 8)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //46th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // These two flags change only when LoadGameSettings runs, so unlocking either car
            // takes effect here after the next load.
            if (Game.isMonster1Unlocked)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //47th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.isMonster2Unlocked)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //48th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            // Water tiers are strict. Example: 1 crash meets the first tier, while the next tier
            // needs 6 crashes and the one after that needs 11.
            if (Game.achWaterCrashesCount > 0)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //49th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achWaterCrashesCount > 5)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
        _index++;
        //50th achievement
        if (!ScoresDemo.achievementsSocialCompleted[_index])
        {
            if (Game.achWaterCrashesCount > 10)
                ScoresDemo.ReportAchievementButton_Clicked(SocialCheck, _index + 1);
        }
    }

    /// <summary>
    /// Backed directly by PlayerPrefs and reads as 1000 until a value is set.
    /// </summary>
    public static int minUpgradeCash
    {
        set
        {
            PlayerPrefs.SetInt("minUpgradeCash", value);
        }
        get
        {
            return PlayerPrefs.GetInt("minUpgradeCash", 1000);
        }
    }

    /// <summary>
    /// Backed directly by PlayerPrefs and reads as 1 until a value is set, not 0.
    /// </summary>
    public static int carPurchaseCount
    {
        set
        {
            PlayerPrefs.SetInt("carPurchaseCount", value);
        }
        get
        {
            return PlayerPrefs.GetInt("carPurchaseCount", 1);
        }
    }

    public static void SaveGlobalRankOneAchievement()
    {
        PlayerPrefs.SetInt("achGlobalRankOneAchieved", achGlobalRankOneAchieved);
    }

    /// <summary>
    /// Rebuilds the star total from the stored per-mission values for areas 0 to 2 and missions 0
    /// to 13, which is 42 keys; unsaved keys add 0.
    /// </summary>
    public static int LoadTotalStars()
    {
        int tStars = 0;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 14; j++)
            {
                tStars += Game.LoadStarValue(i, j);
            }
        }
        return tStars;
    }

    /// <summary>
    /// Counts the cars whose stored data starts with 'u', checking every index of
    /// GameVariables.carSequence through LoadCarData, so each index must also resolve in
    /// GetCurrentCarObject.
    /// </summary>
    public static int LoadTotalUnlockedCars()
    {
        int _counter = 0;

        for (int i = 0; i < GameVariables.carSequence.Length; i++)
        {
            if (LoadCarData(i)[0] == 'u')
            {
                _counter++;
            }
        }

        return _counter;
    }

    public static VelriNorCarSettings.VelriNorCarSetting GetCurrentCarObject(int carID)
    {
        // carSequenceIndex holds 1-based positions, and the minus one turns them into indices into
        // velriNorCars. The carID must be a valid index into carSequenceIndex.
        int _tempIndex = GameVariables.carSequenceIndex[carID] - 1;
        return VelriNorCarSettings.instance.velriNorCars[_tempIndex];
    }

    #region Persist( Save/load) conditional values
    public static void SaveVideoAdsCount()
    {
        PlayerPrefs.SetInt("videoAdsCount", videoAdsCount);
    }
    public static void SaveEndlessLapCount()
    {
        PlayerPrefs.SetInt("maxEndlessLaps", maxEndlessLaps);
    }
    public static void SavePursuitLapCount()
    {
        PlayerPrefs.SetInt("maxPursuitLaps", maxPursuitLaps);
    }

    public static void SaveWorld3LapCount()
    {
        PlayerPrefs.SetInt("maxLapsStage3", maxLapsStage3);
    }

    public static void SaveTutorialDisplayedState()
    {
        PlayerPrefs.SetInt("tutorialAlertDisplayed", tutorialAlertDisplayed);
    }

    /// <summary>
    /// Writes 1 for completed and 0 otherwise; the value 2 for claimed is written only by
    /// PersitAchievementsClaimed, so calling this after a claim stores 1 in place of 2.
    /// </summary>
    public static void PersitachievementsCompleted(int i)
    {
        PlayerPrefs.SetInt("achievementsCompleted" + i, (ScoresDemo.achievementsCompleted[i] == false ? 0 : 1));
    }

    public static void SaveCheckPointFailCount()
    {
        PlayerPrefs.SetInt("checkPointFailCount", checkPointFailCount);
    }
    public static void SaveMaxCheckPointFail()
    {
        PlayerPrefs.SetInt("maxCPointFail", maxCPointFail);
    }

    public static void SavePatchStatus()
    {
        PlayerPrefs.SetInt("patchPointFailInGame", patchPointFailInGame);
    }

    /// <summary>
    /// Writes 2 to the same key used by the completed flag, so a later load sets both completed and
    /// claimed to true for this slot.
    /// </summary>
    public static void PersitAchievementsClaimed(int i)
    {
        PlayerPrefs.SetInt("achievementsCompleted" + i, 2);
        ScoresDemo.achievementsClaimed[i] = true;
    }

    /// <summary>
    /// Returns the in-memory value, which is valid only after LoadGameSettings has allocated the
    /// array.
    /// </summary>
    public static bool LoadAchievementClaimed(int i)
    {
        return ScoresDemo.achievementsClaimed[i];
    }

    #endregion Persist( Save/load) conditional values

    #region checkpoint point values
    /// <summary>
    /// Updates memory and storage together, so the array and the "point" key for this index always
    /// match after the call.
    /// </summary>
    public static void SetPointsHolder(int _index, int _value)
    {
        pointsHolder[_index] = _value;
        PersistPointValues(_index, _value);
    }

    /// <summary>
    /// Reads only the in-memory array, which starts filled with zeros in each process until
    /// SetPointsHolder writes to it.
    /// </summary>
    public static int GetPointsHolder(int _index)
    {
        return pointsHolder[_index];
    }
    private static void PersistPointValues(int _index, int _value)
    {
        PlayerPrefs.SetInt("point" + _index, _value);
    }
    /// <summary>
    /// Returns 0 for an index whose "point" key has never been written, since no explicit default
    /// is given.
    /// </summary>
    private static int LoadPointValues(int _index)
    {
        return PlayerPrefs.GetInt("point" + _index);
    }

    #endregion checkpoint point values

    /// <summary>
    /// Persists only this one value, the same key that SaveGameSettings also writes.
    /// </summary>
    public static void SaveMaxUnlockedCarIndex()
    {
        PlayerPrefs.SetInt("maxCarUnlockedIndex", maxCarUnlockedIndex);
    }

    public static void SaveCar2DeathCount()
    {
        PlayerPrefs.SetInt("car2DeathCount", car2DeathCount);
    }

    public static void SaveCarHealthUpgradeFlag()
    {
        PlayerPrefs.SetInt("isCarHealthUpgraded", isCarHealthUpgraded);
    }
}
