/*
 * Reveals a Text's sentence one character at a time in a coroutine started from Start, after
 * waiting startDelay seconds. StopTypeWriter ends a run early and shows the whole sentence.
 * startTyping tracks whether a run is in progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;

public class UITypewriterEffect : MonoBehaviour 
{
	Text mText;
	internal string sentence = "Please use this code to reset the password for the Microsoft account...";
	public float typeDelay = 0.5f;
	public float startDelay;
	bool startTyping;
	
	void Awake()
	{
		mText = GetComponent<Text>();
		
		// Lines wrap within the width, and extra lines spill below the box instead of being cut
		// off.
		mText.horizontalOverflow = HorizontalWrapMode.Wrap;
		
		mText.verticalOverflow = VerticalWrapMode.Overflow;
	}
	
	// Use this for initialization
	void Start () 
	{
		StartTypeWriter();
	}
	
	IEnumerator SimulateEffect()
	{
		StringBuilder sb = new StringBuilder();
		
		mText.text = sb.ToString();
		
		startTyping = true;
		
		yield return new WaitForSeconds (startDelay);
		
		// The per-character wait is one second divided by the length. A 50-character sentence
		// waits 0.02 seconds per character and finishes in about a second, though each wait lasts
		// at least a frame.
		float mDelay = 1f / sentence.Length;
		
		for (int i = 0; i < sentence.Length; i++) 
		{		
			sb.Append(sentence[i]);
			
			mText.text = sb.ToString();	
			
			yield return new WaitForSeconds(mDelay);
		}
		
		startTyping = false;
	}

	internal void StopTypeWriter()
	{
		if (startTyping)
		{
			StopAllCoroutines();
			mText.text = sentence;
			startTyping = false;
		}
	}
	
	internal void StartTypeWriter()
	{
		StartCoroutine(SimulateEffect());
	}
	
	/// <summary>
	/// This does not stop a running typing coroutine, which overwrites the text when it adds its
	/// next character.
	/// </summary>
	internal void DisplayText(string mMessage)
	{
		mText.text = mMessage;
	}	
}
