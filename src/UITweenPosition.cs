/*
 * Moves a RectTransform's anchored position from fromPosition to toPosition along an
 * AnimationCurve, optionally after a real-time delay, and can play it in reverse. Each play method
 * sets the start point and offset and zeroes the progress. FixedUpdate then advances stepCount by
 * fixedDeltaTime / duration until it reaches one. At that point it fires onFinished, or
 * onReverseFinish for a reverse run.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITweenPosition : MonoBehaviour 
{
	protected RectTransform myTransform;
	protected Vector3 startVector;
	protected Vector3 deltaVector;
	protected float stepCount;
	public Vector3 fromPosition;
	public Vector3 toPosition;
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

		// A zero fromPosition counts as unset, so the current position is used instead; a start at
		// the origin cannot be configured this way.
		if(fromPosition == Vector3.zero)
		{
			fromPosition = myTransform.anchoredPosition;
		}
		else
		{
			myTransform.anchoredPosition = fromPosition;
		}
	}

	void Start()
	{
		if (playOnStart)
		{
			PlayForwardDelayed();
		}
	}

	void FixedUpdate()
	{				
		if (startRecordTime && !isForward)
		{
			// The delay is measured in real time, so it does not depend on timeScale.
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
		
		// With duration 1 and the default 0.02 fixed step, the tween takes 50 fixed updates.
		stepCount += Time.fixedDeltaTime * (1f / duration);
		stepCount = Mathf.Clamp01(stepCount);
		
		Vector3 tweenPosition = myTransform.anchoredPosition;
		
		// The curve value scales the whole offset, so curve values above one overshoot toPosition.
		tweenPosition = startVector + deltaVector * curve.Evaluate(stepCount);
		
		myTransform.anchoredPosition = tweenPosition;
		
		if (stepCount >= 1f) 
		{
			isForward = false;
			startRecordTime = false;

			if (isReversed && onReverseFinish != null) 
				onReverseFinish.Invoke();

			if (onFinished != null && !isReversed) 
				onFinished.Invoke();
		}
	}

	public void PlayForward()
	{		
		myTransform = transform.GetComponent<RectTransform>();
		
		if(fromPosition == Vector3.zero)
		{
			fromPosition = myTransform.anchoredPosition;
		}
		else
		{
			myTransform.anchoredPosition = fromPosition;
		}
		
		startVector = fromPosition;
		isForward = true;
		isReversed = false;
		
		stepCount = 0f;
		
		deltaVector = toPosition - startVector;
	}

	public void PlayReverse()
	{		
		// Starts at once from toPosition without moving the transform first. It reuses the
		// fromPosition recorded by an earlier forward play.
		isForward = true;
		startVector = toPosition;
		deltaVector = fromPosition - startVector;
		
		stepCount = 0f;
		
		isReversed = true;
	}

	public void PlayForwardDelayed()
	{
		myTransform = transform.GetComponent<RectTransform>();
		
		if(fromPosition == Vector3.zero)
		{
			fromPosition = myTransform.anchoredPosition;
		}
		else
		{
			myTransform.anchoredPosition = fromPosition;
		}
		
		startVector = fromPosition;
		isForward = false;
		startRecordTime = true;
		isReversed = false;
		
		startTime = Time.realtimeSinceStartup;
		
		stepCount = 0f;
		
		deltaVector = toPosition - startVector;
		
	}

	public void PlayReverseDelayed()
	{		
		isForward = false;
		startRecordTime = true;
		isReversed = false;
		
		startTime = Time.realtimeSinceStartup;
		
		startVector = toPosition;
		deltaVector = fromPosition - startVector;
		
		stepCount = 0f;
		
		isReversed = true;
	}

	/// <summary>
	/// Snaps back to the start position and re-enables the component. It relies on myTransform
	/// having been set by Awake or a play call.
	/// </summary>
	internal void SetTransform()
	{
		myTransform.anchoredPosition = fromPosition;
		this.enabled = true;
	}
}
