using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class StagesLoader : MonoBehaviour {
	[Header("Dev test variables")]
	public bool devDisableCopCar = true;
	public bool devDisableTraffic = true;
	public bool devGodMode = true;
	public static bool godModeStatic;
	public static int devAttackType = 1;
	public static int devAttackInOneFire = 1;
	public bool devUnlimitedFuel;


	void Awake () {
		if(!LevelsMissionManager.instance.DEV_DEBUG_TEST){
			LevelsMissionManager.instance.currentStage = Game.selectedStage;
		}
		//Get the scene name of the current stage from LevelsMissionManager instance
		string stage = LevelsMissionManager.instance.stages[LevelsMissionManager.instance.currentStage];



		// Additive loading keeps this loader's scene alive alongside the stage; the load completes
		// next frame, so the Start below waits a frame for the stage objects.
		SceneManager.LoadScene(stage, LoadSceneMode.Additive);

		//dev variables
		devGodMode = false;
		devUnlimitedFuel = false;

	}

	// Use this for initialization
	IEnumerator Start () {
		yield return null;
		// Dev switches apply only in builds not marked ready for the app store; otherwise the
		// static god-mode flag keeps its previous value.
		if (!GameVariables.isReadyForAppStore) {
			if (devUnlimitedFuel) {
				LevelProperty.instance.levelTime = 900;
			}
			if(devDisableCopCar){
				// FindObjectsOfType skips inactive objects, so cars disabled earlier are not found
				// again.
				PoliceCarController[] CopCars = FindObjectsOfType<PoliceCarController>();
				foreach(PoliceCarController aCop in CopCars){
					aCop.gameObject.SetActive(false);
				}
			}
			if(devDisableTraffic){
				FakeCarControlScriptVelocityBased[] TrafficCars = FindObjectsOfType<FakeCarControlScriptVelocityBased>();
				foreach(FakeCarControlScriptVelocityBased aTraffic in TrafficCars){
					aTraffic.gameObject.SetActive(false);
				}
			}
			godModeStatic = devGodMode;
		}
	}
}
