/*
 * Keeps one audio controller alive across scene loads. It holds the effect sources and two music
 * tracks assigned in the inspector. The first instance to wake survives, and any later copy
 * destroys itself. Music is switched by turning the music GameObjects on and off, and each
 * end-of-round jingle schedules menu music for when its clip finishes. Muting follows
 * Game.musicOn, where 1 means on. It is applied either to this object's own sources or to every
 * AudioSource found in the scene.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Assigned by the first Awake to run; other scripts reach the audio calls through it.
	/// </summary>
	public static AudioManager instance;
	public AudioSource buttonClickSound;
	public AudioSource gameOverCrashSound;
	public AudioSource gameOverTimeUpSound;
	public AudioSource checkpointSound;
	public AudioSource timerSound;
	public AudioSource gameplayMusic;
	public AudioSource mainMenuMusic;
	public AudioSource missionSuccessful;
	public AudioSource explodeSound;
	public AudioSource dustbinHitSound;
	public AudioSource[] trafficSound;
	public AudioSource carHitSound;
	public AudioSource cameraWooshSound;

	public AudioSource starSound;
	public AudioSource itemUnlockedSound;
	public AudioSource cashAdditionSound;
	
	void Awake()
	{
		if(instance == null)
		{
			// Runs before instance is set, so this object's sources already match the saved sound
			// setting when it becomes the shared one.
			MuteUnmuteAudio ();
			instance = this;
			DontDestroyOnLoad(this.transform.gameObject);
		}
		else
		{
			// A scene that carries its own AudioManager keeps the one that survived from earlier,
			// so the settings on that earlier object win.
			Destroy(this.gameObject);
		}
	}

	

	// Use this for initialization
	void Start ()
	{
		
		if(SceneManager.GetActiveScene().name.Equals("MainMenu"))
		{
			if(ScoresDemo.loginFunctionCalled)
			{
			}
		}
		else if(SceneManager.GetActiveScene().name.Equals("Gameplay"))
		{
			PlayGameplaySTK();
			// Gameplay music starts first, then every AudioSource in the scene is muted if sound
			// is off, including sources on other objects.
			MuteGamePlay ();
		}
	}

	/// <summary>
	/// Turning off the menu music's GameObject silences it without a Stop call; the success jingle
	/// is stopped so it cannot overlap gameplay music.
	/// </summary>
	internal void PlayGameplaySTK()
	{
		if(missionSuccessful.isPlaying)
		{missionSuccessful.Stop();}
		gameplayMusic.gameObject.SetActive(true);
		gameplayMusic.Play ();
		mainMenuMusic.gameObject.SetActive(false);
	}

	internal void PlayTrafficSound()
	{
		// The integer overload of Random.Range excludes the upper bound, so with 4 sources index
		// is 0 to 3; an empty array makes the indexing throw.
		int index = UnityEngine.Random.Range (0, trafficSound.Length);
		trafficSound [index].Play ();
	}

	internal void MuteTrafficSound(bool mute)
	{
		for (int i = 0; i < trafficSound.Length; i++) 
		{
			trafficSound[i].mute = mute;
		}
	}
	internal void PlayMainMenuSTK()
	{
		gameplayMusic.gameObject.SetActive(false);
		mainMenuMusic.gameObject.SetActive(true);
		// The Play call is guarded so that calling this again while the menu track runs does not
		// restart it from the beginning.
		if(!mainMenuMusic.isPlaying)
		{
			mainMenuMusic.Play ();
		}
	}

	internal void StopMainMenuSTK()
	{
		mainMenuMusic.gameObject.SetActive(false);

	}

	internal void StopGameplaySTK()
	{
		if(missionSuccessful.isPlaying)
		{missionSuccessful.Stop();}
		gameplayMusic.gameObject.SetActive(false);
		mainMenuMusic.gameObject.SetActive(false);
		
	}

	internal void PlayMissionSuccessMusic()
	{
		missionSuccessful.Play();
		gameplayMusic.gameObject.SetActive(false);
		
		// Invoke looks the method up by name and waits the clip length in seconds, so a 3.5 s
		// jingle brings menu music back at 3.5 s.
		Invoke("PlayMainMenuSTK",missionSuccessful.clip.length);
	}

	internal void PlayGameOverTimeUp()
	{
		gameOverTimeUpSound.Play();
		gameplayMusic.gameObject.SetActive(false);
		
		Invoke("PlayMainMenuSTK",gameOverTimeUpSound.clip.length);
	}

	internal void PlayGameOverCrashSound()
	{
		gameOverCrashSound.Play();
		gameplayMusic.gameObject.SetActive(false);
		Invoke("PlayMainMenuSTK",gameOverCrashSound.clip.length);
	}
	void OnLevelWasLoaded(int level)
	{
		if(instance != null)
		{
			if(level == 0)
			{
			}
			else if(level == 2)
			{
			}
		}
		
	}

	internal void MuteUnmuteAudio ()
	{
		// Any value other than 1 counts as sound off.
		bool mute = Game.musicOn != 1;

		buttonClickSound.mute = mute;
		gameOverCrashSound.mute = mute;
		gameOverTimeUpSound.mute = mute;
		checkpointSound.mute = mute;
		timerSound.mute = mute;
		gameplayMusic.mute = mute;
		mainMenuMusic.mute = mute;
		missionSuccessful.mute = mute;
		explodeSound.mute = mute;
		dustbinHitSound.mute = mute;
		MuteTrafficSound(mute);
		carHitSound.mute = mute;
		cameraWooshSound.mute = mute;
		starSound.mute = mute;
		itemUnlockedSound.mute = mute;
		cashAdditionSound.mute = mute;
	}

	internal void MuteGamePlayWhenAudioIsStopped()
	{
		bool mute = Game.musicOn != 1;
		// FindObjectsOfType without arguments skips inactive objects, so sources that are switched
		// off at the time of the call keep their old mute state.
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		for(int i = 0;i<sources.Length;i++)
		{
			sources[i].mute=mute;
		}
	}

	/// <summary>
	/// This acts only when sound is off; with sound on it returns early and changes no source.
	/// </summary>
	internal void MuteGamePlay()
	{
		bool mute = Game.musicOn != 1;
		if(!mute)
		{
			return;
		}
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		for(int i = 0;i<sources.Length;i++)
		{
			sources[i].mute = mute;
		}
	}

	/// <summary>
	/// This is the counterpart of MuteGamePlay: it unmutes every active source, and only when the
	/// setting is on.
	/// </summary>
	internal void UnmuteMuteGamePlay()
	{
		bool musicOn = Game.musicOn == 1;
		if(!musicOn)
		{
			return;
		}
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		for(int i = 0;i<sources.Length;i++)
		{
			sources[i].mute = false;
		}
	}
}
