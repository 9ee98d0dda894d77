/*
 * Fades a panel out after a pause. StartFading sets state 0 and records the time. After one second
 * Update switches to state 1, eases alpha toward zero and deactivates the object. OnDisable
 * restores full alpha and the idle state -1, so the panel can be reused.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIFaderScript:MonoBehaviour
{
	internal CanvasGroup cg;
	bool canMove;
	float startTime;
	float fadeSpeed = 1.5f;
	float delay = 1f;
	internal int faderState = -1;

	void Awake()
	{
		cg = this.gameObject.GetComponent<CanvasGroup>();

		canMove = false;

		this.gameObject.SetActive (false);

		faderState = -1;
	}

	void Update()
	{
		if (faderState == 1) 
		{
			// With fadeSpeed 1.5 at 60 fps, alpha keeps 97.5% of its value each frame. Starting
			// from 1, it drops below the 0.005 cutoff after about 210 frames, roughly 3.5 seconds.
			cg.alpha = Mathf.Lerp (cg.alpha, 0f, fadeSpeed * Time.deltaTime);

			if (cg.alpha <= 0.005f) 
			{
				cg.alpha = 0f;
				this.gameObject.SetActive (false);
			} 
		}

		if(faderState == 0 && Time.time - startTime > delay)
		{
			faderState = 1;
		}
	}

	void OnDisable()
	{
		cg.alpha = 1f;

		canMove = false;

		faderState = -1;
	}

	public void StartFading()
	{
		canMove = true;

		startTime = Time.time;

		faderState = 0;
	}
}
