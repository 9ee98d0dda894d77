/*
 * Sets up the map for the current mission. Awake adds that mission's scene additively, then uses
 * the mission index across all the parallel arrays to set the shared materials' textures and light
 * maps, the fog color and the main camera's skybox. Start then clears the texture arrays, unloads
 * unused assets and turns on the dust storm.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapProperty : MonoBehaviour {
	public GameObject DustStorm;
    public string[] missions;
   
    public Material roadMtl, grassMtl, roadcrossMtl;
    public Texture[] roadTex, grassTex,roadcrossTex;
    public Texture[] lightMapRoad, lightMapGrass, lightMapRoadCross;
    public Color[] fogColor;
	public Material[] skyboxMtl;

    void Awake()
    {
        
        // Every array needs an entry at this index; for example, mission 2 loads missions[2] and
        // uses roadTex[2], skyboxMtl[2], and so on.
        int missionIndex = LevelsMissionManager.instance.currentMission;
		SceneManager.LoadScene(missions[missionIndex], LoadSceneMode.Additive);
		roadMtl.mainTexture=roadTex[missionIndex];
		grassMtl.mainTexture=grassTex[missionIndex];
        roadcrossMtl.mainTexture = roadcrossTex[missionIndex];
		// Works only if the material's shader has a "_LightMap" property.
		roadMtl.SetTexture("_LightMap", lightMapRoad[missionIndex]);
		grassMtl.SetTexture("_LightMap", lightMapGrass[missionIndex]);
        roadcrossMtl.SetTexture("_LightMap", lightMapRoadCross[missionIndex]);
        RenderSettings.fogColor = fogColor[missionIndex];
        // Needs a camera tagged MainCamera that has a Skybox component.
        Camera.main.gameObject.GetComponent<Skybox>().material = skyboxMtl[missionIndex];
        
        roadMtl.mainTexture = roadTex[missionIndex];
        grassMtl.mainTexture = grassTex[missionIndex];
        roadcrossMtl.mainTexture = roadcrossTex[missionIndex];
        roadMtl.SetTexture("_LightMap", lightMapRoad[missionIndex]);
        grassMtl.SetTexture("_LightMap", lightMapGrass[missionIndex]);
        roadcrossMtl.SetTexture("_LightMap", lightMapRoadCross[missionIndex]);
        RenderSettings.fogColor = fogColor[missionIndex];
        Camera.main.gameObject.GetComponent<Skybox>().material = skyboxMtl[missionIndex];
    }

	void Start () {
		// Start runs after Awake, so the chosen textures are already on the materials; once the
		// arrays are cleared, the other missions' textures lose their references and
		// UnloadUnusedAssets can free them.
		roadTex = null;
		grassTex = null;
        roadcrossTex = null;
		lightMapRoad = null;
		lightMapGrass = null;
        lightMapRoadCross = null;
        Resources.UnloadUnusedAssets();
		DustStorm.SetActive (true);
    }
}
