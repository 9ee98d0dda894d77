/*
 * Spawns the chosen car prefab from Resources, or the pursuit car outside car mode, then asks
 * Unity to unload assets that nothing references.
 */
using UnityEngine;

public class CarSettingsScript : MonoBehaviour {
    void Awake() 
	{
		string carName = "Car_prefabs/" + GameVariables.carSequence[Game.currentCarIndex];
        if (!Game.isCarMode)
            carName = "Car_prefabs/pursuitCar";

        GameObject carPrefab = Resources.Load(carName) as GameObject;
		GameObject car = Instantiate(carPrefab);

        Resources.UnloadUnusedAssets();
	}
	
	// Use this for initialization
	void Start () 
	{
        Resources.UnloadUnusedAssets();
    }
}
