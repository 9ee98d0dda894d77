using UnityEngine;

public class LevelsMissionManager : MonoBehaviour {
    public static LevelsMissionManager instance;
    [Header ("Area")]
    public string[] stages;
    public int currentStage;

    [Header ("Mission")]
    public int currentMission;
    public bool DEV_DEBUG_TEST;

    /// <summary>
    /// The first instance persists across scenes, and any later copies destroy themselves.
    /// </summary>
    void Awake () {
        if (instance == null) { //If I am the first instance, make me the Singleton
            DontDestroyOnLoad (transform.gameObject);
            instance = this;
            if (!DEV_DEBUG_TEST) {
                currentMission = Game.selectedMission;
                currentStage = Game.selectedStage;
            }
        } else
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            Destroy (this.gameObject);
    }

    // Use this for initialization
    void Start () {
        
    }

    /// <summary>
    /// Re-reads the selection on every scene load, ignoring DEV_DEBUG_TEST.
    /// </summary>
    void OnLevelWasLoaded () {
        currentMission = Game.selectedMission;
        currentStage = Game.selectedStage;
    }
 
    void OnDestroy () {

    }
}
