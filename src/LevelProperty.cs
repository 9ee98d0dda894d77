/*
 * Holds per-level data: start and destination transforms, pickups, time targets and the health
 * threshold for a full rating. Awake may move the start and the first target to a random endless
 * spawn point, Start creates minimap blips for the destination and every pickup, and
 * ComputePlayerRating turns elapsed time and health into a rating from 1 to 3.
 */
using UnityEngine;

public class LevelProperty : MonoBehaviour {
    public static LevelProperty instance;
    float levelCompleteTime;
    float health;

    #region level positions
    public Transform carStartPosition, destinationTarget;
    public int[] money;
    #endregion

    #region tutorial level variables
    public bool tutorialLevel;
    internal bool isTutorialStepTriggered;
    #endregion

    #region endless variables
    public Transform[] endlessStartPositions;
    public Transform[] endlessFirstTarget;
    #endregion

    #region level time parameters
    public float timeThreeStar = 35f;
    public float levelTime = 30;
    #endregion

    #region bonus pickup parameters
    public bool multipleStartPoints;
    public GameObject copStartGroup;
    public Transform[] healthPickup;
    public Transform[] timePickup;
    #endregion

    /// <summary>
    /// Health ratio needed for the health part of the rating.
    /// </summary>
    [Range (0, 1)]
    public float carHealthComplete = 0.8f;

    void Awake () {
        instance = this;
        if (Game.isCarMode && multipleStartPoints) {
            // The upper bound is exclusive, and the same index selects the first target, so
            // endlessFirstTarget must line up with endlessStartPositions.
            int randomStartPoint = UnityEngine.Random.Range (0, endlessStartPositions.Length);
            Vector3 position = endlessStartPositions [randomStartPoint].position;
            Quaternion rotation = endlessStartPositions [randomStartPoint].rotation;
            carStartPosition.position = position;
            carStartPosition.rotation = rotation;

            Vector3 targetPosition = endlessFirstTarget [randomStartPoint].position;
            destinationTarget.position = targetPosition;
        }
    }

    void Start () {
        CreateFinalDestinationBlip ();
        CreateHealthPickupPointsBlip ();
        CreateTimePickupPointsBlip ();
    }

    internal int ComputePlayerRating () {
        // Elapsed time is limit minus remaining time; a negative limit marks endless mode, where
        // currentTime is the elapsed time itself.
        levelCompleteTime = GameTimer.instance.timeForLevel - GameTimer.instance.currentTime;
        if (GameTimer.instance.timeForLevel < 0) {//endless mode case
            levelCompleteTime = GameTimer.instance.currentTime;
        }
        // Rounded to two decimals before it is compared.
        levelCompleteTime = Mathf.Round (levelCompleteTime * 100f) / 100f;
       
        health = DamageReceiver.instance.HealthDamageRatio;
        
        // Meeting both the health and time targets gives 3 and meeting one gives 2; for example,
        // health 0.9 and time 40 against 35 gives 2.
        if (health >= carHealthComplete && levelCompleteTime < timeThreeStar) {
            return 3; 
        } else if (health >= carHealthComplete || levelCompleteTime < timeThreeStar) {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Both getters return values from the last ComputePlayerRating call, and 0 before the first
    /// call.
    /// </summary>
    public float GetLevelCompleteTime {
        get {
            return levelCompleteTime;
        }
    }
    public float GetHealth {
        get {
            return health;
        }
    }

    public void CreateFinalDestinationBlip () {
        // The single DestinationBlip in the scene is retargeted rather than cloned.
        GameObject go = MiniMapScript.instance.transform.parent.Find ("Blips/DestinationBlip").gameObject;
        Blip blip = go.GetComponent<Blip> ();
        blip.SetTarget (destinationTarget); 
    }

    private void CreateHealthPickupPointsBlip () {
        GameObject go = MiniMapScript.instance.transform.parent.Find ("Blips/HealthBlip").gameObject;
        for (int i = 0; i < healthPickup.Length; i++) {
            // Clones the template blip for each pickup, parents it under Blips keeping local
            // layout, and links it both ways through SetBlip.
            GameObject blipGO = (GameObject)Instantiate (go, Vector3.zero, Quaternion.identity);
            blipGO.transform.SetParent (MiniMapScript.instance.transform.parent.Find ("Blips"), false);
            Blip blip = blipGO.GetComponent<Blip> ();
            blip.SetTarget (healthPickup [i]);
            healthPickup [i].GetComponent<PickupPoint> ().SetBlip (blip.gameObject);
        }
    }

    private void CreateTimePickupPointsBlip () {
        GameObject go = MiniMapScript.instance.transform.parent.Find ("Blips/TimeBlip").gameObject;
        for (int i = 0; i < timePickup.Length; i++) {
            GameObject blipGO = (GameObject)Instantiate (go, Vector3.zero, Quaternion.identity);
            blipGO.transform.SetParent (MiniMapScript.instance.transform.parent.Find ("Blips"), false);
            Blip blip = blipGO.GetComponent<Blip> ();
            blip.SetTarget (timePickup [i]);
            timePickup [i].GetComponent<PickupPoint> ().SetBlip (blip.gameObject);
        }
    }

    void OnDestroy () {
        instance = null;
    }
}
