/*
 * Pulses an element's uniform scale between minScale and maxScale, either always or toggled on and
 * off every delay seconds. While off, scale is held at one and the phase restarts from zero.
 */
using UnityEngine;

public class UIScaleEffect : MonoBehaviour 
{
	public enum EffectType
	{
		Continous,
		DelayedContinous,
	}
	public float speed = 0.5f;
	public float maxScale = 1.2f;
	public float minScale = 0.9f;
	private bool isPlaying;
	private float pingPongTime;
	private float startTime;
	public float delay;
	public EffectType effectType;
	public float pingPongScale;
	private float deltaScale;
	
	void Update()
	{
		if (effectType == EffectType.DelayedContinous && Time.time > startTime)
		{
			isPlaying = !isPlaying;
			startTime = Time.time + delay;
		}
		
		if (isPlaying)
		{
			pingPongTime += Time.deltaTime * speed;
			
			// The defaults 0.9 and 1.2 give a 0.3 span at 0.5 per second, so one grow or one
			// shrink takes 0.6 seconds.
			pingPongScale = minScale + Mathf.PingPong(pingPongTime, deltaScale);
			transform.localScale = Vector3.one * pingPongScale;
		}
		else
		{
			transform.localScale = Vector3.one;
			pingPongTime = 0f;
		}
	}
	
	void Start()
	{
		deltaScale = Mathf.Abs(maxScale - minScale);

		if (effectType == EffectType.Continous)
		{
			isPlaying = true;
		}
		else
		{
			isPlaying = false;
			// The integer overload returns 1, 2 or 3, so the first toggle comes after a whole
			// number of seconds.
			startTime = Time.time + Random.Range(1, 4);
		}
	}
}
