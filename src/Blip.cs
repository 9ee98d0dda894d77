/*
 * Each frame, places this UI marker at its target's offset from the minimap's followed car,
 * optionally clamped to the border, scaled by map zoom and turned with the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blip : MonoBehaviour
{
    public Transform target;
    public MiniMapScript miniMap;
	private RectTransform mRectTransform;
	private Canvas mCanvas;

	public bool clampBlip = true;
	public bool scaleBlip = true;
	public bool rotateBlip = true;

	void Start()
	{
		// Overrides any inspector value with the shared instance, which MiniMapScript sets in
		// Awake.
		miniMap = MiniMapScript.instance;
		mRectTransform = GetComponent<RectTransform>();
	}

	void LateUpdate ()
	{
		if(target == null)
			return;

		Vector2 point = miniMap.GetTransformPoint(target.position);

		if(clampBlip)
		{
			point = miniMap.ClampInBounds (point);
		}

		if(scaleBlip)
		{
			mRectTransform.localScale = new Vector3(miniMap.zoom, miniMap.zoom, 1);
		}

		if(rotateBlip)
		{
			mRectTransform.localEulerAngles = miniMap.GetTransformRotation(target.eulerAngles);
		}

		mRectTransform.localPosition = point;
	}


	internal void SetTarget(Transform mTarget)
	{
		target = mTarget;
        GetComponent<Image>().enabled = true;
	}
}
