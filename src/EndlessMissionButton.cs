/*
 * Sets up one endless-mission button from saved progress. Start hides the star label, then unlocks
 * the button and shows the label only when total stars reach starsToUnlock, filling it with the
 * best lap count for the button's mission type. Each enable shows a global leaderboard rank if the
 * button is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessMissionButton : MonoBehaviour {
    public enum MissionButtonType
    {
        EndlessChaseA1 = 0,
        EndlessPursuitA2,
        EndlessWorld3
    };

    public MissionButtonType btnProperty;
    public GameObject lockSprite;
    public Transform parentTransform;

    public Text rankText;
    public Text bestScoreText;
    public int starsToUnlock;
    public Text levelStarsLabel;
    // Use this for initialization
    void Start () {
        // The parent's name is read as a one-based city number, so "2" becomes index 1.
        int cityIDUnlocked = int.Parse( parentTransform.name) - 1;


        levelStarsLabel.transform.parent.gameObject.SetActive(false);
        if(Game.totalStars >= starsToUnlock)
        {
            lockSprite.SetActive(false);
            levelStarsLabel.transform.parent.gameObject.SetActive(true);
        }

        if (btnProperty == MissionButtonType.EndlessChaseA1)
        {
            // lockSprite.activeSelf reflects the star check just above, so lap counts are written
            // only on unlocked buttons.
            if(lockSprite.activeSelf == false)
                levelStarsLabel.text = "" + Game.maxEndlessLaps;
        }

      else   if (btnProperty == MissionButtonType.EndlessPursuitA2)
        {
            if (lockSprite.activeSelf == false)
                levelStarsLabel.text = "" + Game.maxPursuitLaps;
        }

        else if (btnProperty == MissionButtonType.EndlessWorld3)
        {
            if (lockSprite.activeSelf == false)
                levelStarsLabel.text = "" + Game.maxLapsStage3;
        }


        else
        {
            if(cityIDUnlocked <= Game.currentUnlockedMap)
            {
                lockSprite.SetActive(false);
            }
        }

    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so this check then sees the sprite's
        // initial state rather than the star result.
        if(lockSprite.activeSelf == false)
        {
            // Only EndlessChaseA1 shows the first board's rank; both other types show the second.
            if (btnProperty == MissionButtonType.EndlessChaseA1)
                rankText.text = "Global Rank: " + VelrinorBoard.globalLeaderBoard1Rank;
            else
                rankText.text = "Global Rank: " + VelrinorBoard.globalLeaderBoard2Rank;
        }
    }

}
