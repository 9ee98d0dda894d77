/*
 * Sets one level button's lock and stars from saved progress, reading its parent's and its own
 * names as one-based map and mission numbers.
 */
using UnityEngine;

public class LevelButtonsScript : MonoBehaviour {
    public GameObject lockSprite;
    public LevelUIStarController starsFilled;
    public Transform parentTransform;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
        int mapID = int.Parse(parentTransform.name) - 1;
        int missionID = int.Parse(this.transform.name) - 1;

        // With unlocked map 1 and mission 3, mission index 4 on map 1 stays locked while every
        // mission on map 0 opens.
        if ((mapID < Game.currentUnlockedMap) || ((mapID == Game.currentUnlockedMap) && (missionID <= Game.currentUnlockedMission)))
        {
            lockSprite.SetActive(false);
            int starValue = Game.LoadStarValue(mapID, missionID);
            starsFilled.EnableStars(starValue);
        }
        else
        {
            starsFilled.DisableStars();
        }

        // Index 14 unlocks on any reached map, even where the stars above stayed disabled.
        if (mapID <= Game.currentUnlockedMap && missionID == 14)
        {
            lockSprite.SetActive(false);
        }
    }

}
