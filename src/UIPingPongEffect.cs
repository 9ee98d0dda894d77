/*
 * Slides an element sideways by oscillating its local x between startX + minPos and startX +
 * maxPos. In Continous mode it runs all the time. In the delayed mode it switches on and off every
 * delay seconds, after a random first wait.
 */
using UnityEngine;

public class UIPingPongEffect : MonoBehaviour 
{
	public enum EffectType
	{
		Continous,
		DelayedContinous,
	}
	public float speed = 0.5f;
	public float maxPos = 5;
	public float minPos = 2;
	private bool isPlaying;
	private float pingPongTime;
	private float startTime;
	public float delay;
	public EffectType effectType;
	
	float deltaScale;
	
	float startX;
	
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
			
			// With minPos 2, maxPos 5 and speed 0.5, pingPongTime grows by 0.5 per second and PingPong
			// spans 0 to 3, so each swing from +2 to +5 takes 6 seconds.
			float pingpong = minPos + Mathf.PingPong(pingPongTime, deltaScale);
			transform.localPosition = new Vector3(startX + pingpong, transform.localPosition.y, transform.localPosition.z);
		}
		else
		{
			transform.localPosition = new Vector3(startX, transform.localPosition.y, transform.localPosition.z);
			pingPongTime = 0f;
		}
	}
	
	void Start()
	{
		deltaScale = Mathf.Abs(maxPos - minPos);
		
		if (effectType == EffectType.Continous)
		{
			isPlaying = true;
		}
		else
		{
			isPlaying = false;
			startTime = Time.time + Random.Range(1, 4);
		}
		
		startX = transform.localPosition.x;
	}
}
