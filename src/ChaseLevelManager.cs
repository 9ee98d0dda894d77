/*
 * Pairs each cop car with a minimap blip and a light blinker, and reveals them as cars join the
 * chase. Start clones a template enemy blip for each car, points every car at the object tagged
 * HeroCar, and hides the blips of cars whose playOnStart is false. The activate methods later set
 * that flag, show the blip and start the lights. The private arrays are parallel to copCars by
 * index.
 */
using UnityEngine;

public class ChaseLevelManager : MonoBehaviour 
{
	public NewChaseFollowAI[] copCars;
	PoliceCarController[] copCarsPrivate;
	Blip[] blips;

	public static ChaseLevelManager instance;
	LightBlink[] policeLights;
	void Awake () 
	{
		instance = this;
	}
	void Start () 
	{
		// The template is cloned while it is still active and is deactivated only after the loop,
		// so the clones start visible.
		GameObject mTempBlip = MiniMapScript.instance.transform.parent.Find("Blips/EnemyBlip").gameObject;
		blips = new Blip[copCars.Length];
		copCarsPrivate = new PoliceCarController[copCars.Length];
		policeLights = new LightBlink[copCars.Length];
		for(int i=0; i<copCars.Length; i++)
		{
			copCarsPrivate[i] = copCars[i].transform.GetComponent<PoliceCarController>();
			policeLights[i] = copCars[i].gameObject.GetComponent<LightBlink>();
			GameObject blipObject = GameObject.Instantiate(mTempBlip, Vector3.zero, Quaternion.identity) as GameObject;
			blipObject.transform.SetParent(MiniMapScript.instance.transform, false);
			blips[i] = blipObject.GetComponent<Blip>();
		}
		mTempBlip.SetActive(false);
		for(int i=0; i<copCars.Length; i++)
		{
			copCars[i].target = GameObject.FindWithTag("HeroCar").transform;
			blips[i].SetTarget(copCars[i].transform);
			if(!copCarsPrivate[i].playOnStart)
			{
				blips[i].gameObject.SetActive(false);
			}
			else
			{
						policeLights[i].StartBlinking();
			}
		}
	}
	/// <summary>
	/// Activates only the first inactive car in array order, and the cop count label shows its
	/// one-based position.
	/// </summary>
	public void activateNextBlip()
	{
		for(int i=0; i<copCarsPrivate.Length; i++)
		{
			if(!copCarsPrivate[i].playOnStart)
			{
				copCarsPrivate[i].playOnStart = true;
				blips[i].gameObject.SetActive(true);
				policeLights[i].StartBlinking();
				if(i != 0) HudScreen.instance.copsAddedText.Play();
				if(HudScreen.instance) HudScreen.instance.copCountLabel.text = (i+1).ToString();
				break;
			}
		}
	}
	public void activateNextBlips(PoliceCarController[] policeCars)
	{
		for(int h=0; h<policeCars.Length; h++)
		{
			for(int i=0; i<copCarsPrivate.Length; i++)
			{
				if(copCarsPrivate[i] == policeCars[h])
				{
					copCarsPrivate[i].playOnStart = true;
					blips[i].gameObject.SetActive(true);
					policeLights[i].StartBlinking();
					break;
				}
			}
		}
	}
	void OnDestroy()
	{
		instance = null;
	}
}
