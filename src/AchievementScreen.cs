/*
 * Builds the achievement list by cloning a template row (skeleton) under the template's parent,
 * and pays out achievement rewards. Start chooses one of two builds from MAIN_MENU. The main menu
 * build shows every achievement as locked, claimable or claimed. The gameplay build shows only
 * achievements that are both completed and flagged in ScoresDemo.r_achievementsInGame, and shows
 * all of them as claimable. Each clone is named with its achievement index, so ClaimAchievements
 * can recover the index from the pressed row. Claiming credits Game.totalMoney, saves it and
 * refreshes the money labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class AchievementScreen : MonoBehaviour {
    public GameObject backBtn;
  public UITweenPosition frame;

  public GameObject skeleton;
  public Transform stubParent;
  public Color lockedColor, toClaimColor, claimedColor;

  //MAIN_MENU is set true in Unity for MainMenu Scene 
  public bool MAIN_MENU;
  public Text moneyLabel;
  /// <summary>
  /// Number of claimable rows built in gameplay; ClaimAchievements counts it down and relabels the
  /// skip button when it reaches zero.
  /// </summary>
  int achievementToClaim;


  public Text skipLabel;

  // Use this for initialization
  void Start() {
    // Overwrites any inspector value with the template's parent, and must run before either build
    // so clones land beside the template.
    stubParent = skeleton.transform.parent;

    if (MAIN_MENU)
      InitAchievementMainMenu();
    else
      InitAchievementGameplay();

  }
    
  //Function for AchievementScreen in GameplayScene
  void InitAchievementGameplay() {

    // A row is built only when both flags are true at the same index, so both ScoresDemo arrays
    // must be at least as long as GameVariables.achievements.
    for (int i = 0; i < GameVariables.achievements.Length; i++) {
      if (ScoresDemo.achievementsCompleted[i] && ScoresDemo.r_achievementsInGame[i]) {
        GameObject go = Instantiate(skeleton);
        go.transform.SetParent(stubParent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(270f, -40, 0f);
        AchievementStub achievementStub = go.GetComponent<AchievementStub>();
        achievementStub.headerText.text = GameVariables.achievements[i].name.ToString();
        achievementStub.descriptionText.text = GameVariables.achievements[i].description.ToString();
        achievementStub.SetMoneyText(GameVariables.achievements[i].moneyToClaim);
        achievementStub.AchievementUnlockedUI(toClaimColor);
        // The index is stored as the object's name; ClaimAchievements parses it back with
        // int.Parse, so renaming a clone breaks claiming.
        go.name = i.ToString();
        go.SetActive(true);
        achievementToClaim++;
      }
    }
  }
    
  //Function for AchievementScreen in MainMenu Scene
  void InitAchievementMainMenu() {

    for (int i = 0; i < GameVariables.achievements.Length; i++) {
      GameObject go = Instantiate(skeleton);
      go.transform.SetParent(stubParent);
      go.transform.localScale = Vector3.one;
      go.transform.localPosition = new Vector3(270f, -40, 0f);
      AchievementStub achievementStub = go.GetComponent<AchievementStub>();
      achievementStub.headerText.text = GameVariables.achievements[i].name.ToString();
      achievementStub.descriptionText.text = GameVariables.achievements[i].description.ToString();
      achievementStub.SetMoneyText(GameVariables.achievements[i].moneyToClaim);
      // Completed achievements show claimed or claimable depending on the saved claim flag for
      // that index; incomplete ones show the lock.
      if (ScoresDemo.achievementsCompleted[i]) {
        if (Game.LoadAchievementClaimed(i))
          achievementStub.AchievementClaimedUI(claimedColor);
        else
          achievementStub.AchievementUnlockedUI(toClaimColor);
      } else
        achievementStub.AchievementLockedUI(lockedColor);
      go.name = i.ToString();
      go.SetActive(true);
    }
  }

    /// <summary>
    /// Returns to the main menu screen when its handler exists, hides this screen and plays the
    /// click sound when an AudioManager is present.
    /// </summary>
    public void OnBackButtonPressed()
    {
    if (ScreenHandlerMainMenu.instance)
      ScreenHandlerMainMenu.instance.EnableMainMenuScreen();


    gameObject.SetActive(false);
    if (AudioManager.instance)
    AudioManager.instance.buttonClickSound.Play();
  }

  /// <summary>
  /// Runs on every show: replays the frame tween, refreshes the money and gives the back button
  /// controller or keyboard focus.
  /// </summary>
  void OnEnable() {
    if (frame)
      frame.PlayForwardDelayed();
    RefreshMoneyLabel();
    if (backBtn)
       EventSystem.current.SetSelectedGameObject(backBtn.gameObject);

  }

  /// <summary>
  /// Receives the pressed row's transform. The row switches to the claimed look before any check,
  /// but money is added only when ScoresDemo reports the achievement completed and not yet claimed.
  /// Example: a 5000 reward with 12000 total money gives 17000.
  /// </summary>
  public void ClaimAchievements(Transform btn) {
    int achievementIndex = int.Parse(btn.name);
    btn.GetComponent<AchievementStub>().AchievementClaimedUI(claimedColor);
    if (ScoresDemo.achievementsCompleted[achievementIndex] && !ScoresDemo.achievementsClaimed[achievementIndex]) {
      Game.PersitAchievementsClaimed(achievementIndex);

      Game.totalMoney += GameVariables.achievements[achievementIndex].moneyToClaim;
      Game.SaveMoneyInGame();
      RefreshMoneyLabel();
      if (!MAIN_MENU) {

        // Pre-decrement, so with two claimable rows the second claim brings the count to 0 and the
        // skip label becomes "Next".
        if (--achievementToClaim <= 0) {
          if (skipLabel)
            skipLabel.text = "Next";

        }
      }
    }
  }

  /// <summary>
  /// Does nothing without moneyLabel; in gameplay it also copies the total to the leaderboard's
  /// cash text so both screens agree.
  /// </summary>
  void RefreshMoneyLabel() {
    if (moneyLabel) {
      moneyLabel.text = Game.totalMoney.ToString();
      if (ScreenHandlerGameplay.instance)
        ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>().cashEarnedText.text = Game.totalMoney.ToString();
    }
  }

  /// <summary>
  /// Only in gameplay: hides this screen and hands control to the score screen's double-cash
  /// evaluation. In the main menu it does nothing.
  /// </summary>
  public void BtnSkipAchievementScreen() {
    if (!MAIN_MENU) {
      gameObject.SetActive(false);
      ScreenHandlerGameplay.instance.leaderBoardSCreen.GetComponent<LeaderboardScreen>().scoreScreen.EvaluateDoubleCash();

    }
  }
}
