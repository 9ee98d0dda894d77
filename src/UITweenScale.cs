/*
 * Tweens a RectTransform's localScale from fromScale to toScale along an AnimationCurve in
 * FixedUpdate. It has the same forward, reverse and real-time-delayed modes and finish callbacks
 * as the position tween. Awake applies fromScale at once, so a zero fromScale collapses the
 * element until a tween grows it.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITweenScale: MonoBehaviour 
{
	protected RectTransform myTransform;
	protected Vector3 startVector;
	protected Vector3 deltaVector;
	protected float stepCount;
	public Vector3 fromScale;
	public Vector3 toScale;
	public AnimationCurve curve;
	protected bool isForward;
	protected bool isReversed;
	public float startDelay = 1f;
	bool startRecordTime;
	public UnityEvent onFinished;
	public UnityEvent onReverseFinish;
	float startTime;
	public float duration = 1f;
	public bool playOnStart = true;

	void Awake()
	{
		myTransform = transform.GetComponent<RectTransform>();

		myTransform.localScale = fromScale;
	}

	void Start()
	{
		if (playOnStart)
		{
			PlayForward();
		}
	}

	void FixedUpdate()
	{		
		if (startRecordTime && !isForward)
		{
			float elapsed = Time.realtimeSinceStartup - startTime;
			
			if (elapsed > startDelay)
			{
				isForward = true;
			}
		}
		
		if (!isForward)
		{
			return;
		}
		
		Vector3 tweenScale = myTransform.localScale;
		
		// The scale is applied before stepCount advances, so each fixed step shows the previous
		// progress, the first step shows the curve at zero and the last one applies it at one.
		tweenScale = startVector + deltaVector * curve.Evaluate(stepCount);
		
		
		myTransform.localScale = tweenScale;
		
		stepCount += Time.fixedDeltaTime * (1f / duration);
		stepCount = Mathf.Clamp01(stepCount);
		if (stepCount >= 1f) 
		{
			isForward = false;
			startRecordTime = false;
			myTransform.localScale = startVector + deltaVector * curve.Evaluate(stepCount);
			
			if (isReversed && onReverseFinish != null) onReverseFinish.Invoke();
			
			if (onFinished != null && !isReversed) onFinished.Invoke();
		}
	}

	/// <summary>
	/// Start calls this when playOnStart is set, so a scale tween begins immediately without
	/// startDelay. The position tween starts delayed instead.
	/// </summary>
	internal void PlayForward()
	{
		myTransform = transform.GetComponent<RectTransform>();

		myTransform.localScale = fromScale;

		startVector = fromScale;
		isForward = true;
		isReversed = false;
		
		stepCount = 0f;
		
		deltaVector = toScale - startVector;
	}

	internal void PlayReverse()
	{		
		isForward = true;
		startVector = toScale;
		deltaVector = fromScale - startVector;
		
		stepCount = 0f;
		
		isReversed = true;
	}

	public void PlayForwardDelayed()
	{
		myTransform = transform.GetComponent<RectTransform>();

		myTransform.localScale = fromScale;

		startVector = fromScale;
		isForward = false;
		startRecordTime = true;
		isReversed = false;
		
		startTime = Time.realtimeSinceStartup;
		
		stepCount = 0f;
		
		deltaVector = toScale - startVector;
		
	}

	public void PlayReverseDelayed()
	{		
		isForward = false;
		startRecordTime = true;
		isReversed = false;
		
		startTime = Time.realtimeSinceStartup;
		
		startVector = toScale;
		deltaVector = fromScale - startVector;
		
		stepCount = 0f;
		
		isReversed = true;
	}
}
