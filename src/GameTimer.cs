/*
 * Runs the level countdown shown on the HUD and ends the game when it reaches zero. StartTimer
 * arms it. Update then works out the time left from levelStartTime each frame, and as that drops
 * below 19 and then 17 seconds it escalates from a warning to a repeating blink and sound, undoing
 * them if time is added back. The Add* methods restart the countdown from now with a new budget,
 * and checkpoint bonuses come from checkpointData through GetNextCheckpointTime. Stoptimer and
 * LevelCompleted hand the outcome to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
	public static GameTimer instance;

	public Slider timeSlider;
	[Tooltip("The total time required to complete a level")]
	public float timeForLevel = 30.0f;

    /// <summary>
    /// Row of the checkpoint table that grants timeRequired seconds once checkpointCount is
    /// reached. GetDataIndexValue stops at the first row not yet reached, so rows must be sorted by
    /// ascending checkpointCount.
    /// </summary>
    [System.Serializable]
    public class TimerCheckpointData
    {
        public int checkpointCount;
        public int timeRequired;
    }

    [Header("UI Labels")]
	public Text timerText;
	public Text endlesstimerLabel;

    public GameObject timeIcon;
    public Image timeFillImage;

    public float currentTime;
    public float levelStartTime;
    float startTime;

    /// <summary>
    /// 0 stopped, 1 running, 2 low-time warning shown (under 19 s), 3 blinking with repeated sound
    /// (under 17 s).
    /// </summary>
    int timerState = 0;

    public TimerCheckpointData[] checkpointData;

    int lastTimerValue = -1;
	int lastendlessTimerValue = -1;

    int dataIndex;

    bool blinkTimer;
    bool isBlinking;

	private void Awake()
	{
		instance = this;
	}

    private void Start()
    {
        if (LevelProperty.instance != null)
        {
            timeForLevel = LevelProperty.instance.levelTime;
        }

        // Outside car mode the level budget is tripled, so 30 s becomes 90 s.
        if (!Game.isCarMode)
            timeForLevel *= 3;

        dataIndex = 0;

        var settingsObj = Game.GetCurrentCarObject(Game.currentCarIndex);
        // balancingTime is taken off every checkpoint bonus in AddExtraTime: a car with
        // maxGearRatio below 1.3 loses 2 s, one below 1.6 loses 1 s, and any other car loses
        // nothing.
        if (settingsObj.maxGearRatio < 1.3f)
            balancingTime = 2.0f;
        else if (settingsObj.maxGearRatio < 1.6f)
            balancingTime = 1.0f;
        else
            balancingTime = 0;
    }


    void Update()
	{
		if (timerState == 0 || Game.gameState == GameState.GameOver)
			return;

        currentTime = Time.time - levelStartTime;

        // With a budget below 1 second, currentTime stays as elapsed time counting up; otherwise
        // it becomes time remaining, for example a 30 s budget after 12 s gives 18.
        if (timeForLevel < 1)
        {
            currentTime = currentTime;
        }
        else
        {
            currentTime = timeForLevel - currentTime;
        }

        // Rounds to hundredths (18.456 becomes 18.46) before the thresholds below are tested.
        float tempTime = Mathf.Round(currentTime * 100) / 100;

        UpdateTimerText(tempTime);

        if (timeForLevel > 0)
        {
            if (timerState == 1 && tempTime < 19)
            {
                HudScreen.instance.outOfTimeText.Play();

                PlayTimerSound();

                timerState = 2;
            }
            else if (timerState == 2 && tempTime < 17)
            {
                // TimerBlink fires every 0.2 s and the sound every 2 s until they are cancelled,
                // either when time rises again or by SuspendBGOperations.
                InvokeRepeating("TimerBlink", 0, 0.2f);
                InvokeRepeating("PlayTimerSound", 0, 0.2f * 10);

                timerState = 3;
            }
            else if ((timerState == 3 && tempTime > 17)
                || (timerState == 2 && tempTime > 19))
            {
                timerState = 2;

                if (tempTime > 19)
                {
                    timerState = 1;
                }
                blinkTimer = false;

                CancelInvoke("TimerBlink");
                isBlinking = false;

                CancelInvoke("PlayTimerSound");
            }
        }

        // Clamps to zero so the label shows 0 rather than a negative value, then ends the game as
        // time up.
        if (timeForLevel >= 0 && tempTime < 0)
        {
            tempTime = 0;
            Stoptimer();
            UpdateTimerText(tempTime);
        }

		// The elapsed-time label is written only while its parent is active and when its
		// whole-second value changes.
		if (endlesstimerLabel.transform.parent.gameObject.activeSelf && lastendlessTimerValue != (int)TotalTimeInLevel)
		{
			lastendlessTimerValue = (int)TotalTimeInLevel;
			endlesstimerLabel.text = lastendlessTimerValue.ToString();
		}
    }

    internal void StartTimer()
    {
        levelStartTime = Time.time;
        // startTime is kept apart because the Add* methods move levelStartTime, while
        // TotalTimeInLevel measures from the real start.
        startTime = levelStartTime;
        timerState = 1;
    }

    internal void Stoptimer()
    {
        timerState = 0;
        GameManager.instance.timeUp = true;
        GameManager.instance.GameOver(true);
        
        AudioManager.instance.timerSound.Stop();
    }

    internal void SuspendBGOperations()
    {
        if (IsInvoking("IncrementTimer"))
        {
            CancelInvoke("IncrementTimer");
        }

        if (IsInvoking("TimerBlink"))
        {
            CancelInvoke("TimerBlink");
        }

        if (IsInvoking("PlayTimerSound"))
        {
            CancelInvoke("PlayTimerSound");
        }
    }

    internal void LevelCompleted()
    {
        timerState = 0;

        GameManager.instance.GameOver(false);
    }

    internal void AddExtraTime()
    {
        levelStartTime = Time.time;
        // Restarts the countdown from now; any time still left is dropped and replaced by the
        // checkpoint bonus minus balancingTime.
        timeForLevel = GetNextCheckpointTime() - balancingTime;
    }

    internal void AddBonusTime()
    {
        levelStartTime = Time.time;
        // Unlike AddExtraTime, the remaining currentTime is kept and Game.upgradeTimeCount is
        // added on top.
        timeForLevel = Game.upgradeTimeCount + (currentTime);
    }

    internal void AddExtraTimePursuit()
    {
        levelStartTime = Time.time;
        // Remaining time carries over, so 8 s left becomes 58 s.
        timeForLevel = 50 + (currentTime);
    }

    void TimerBlink()
    {
        isBlinking = !isBlinking;
        iTween.PunchScale(timeIcon, Vector3.one * 0.5f, 0.5f);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void PlayTimerSound()
    {
        if (AudioManager.instance)
        {
            AudioManager.instance.timerSound.Play();
        }
    }

    internal float TotalTimeInLevel
    {
        get
        {
            return Time.time - startTime;
        }
    }

    void UpdateTimerText(float timeValue)
    {
        // Touches the Text only when the truncated integer changes, which avoids building a string
        // every frame; the cast truncates, so 18.9 shows 18.
        if (lastTimerValue != (int)timeValue)
        {
            lastTimerValue = (int)timeValue;
            timerText.text = lastTimerValue.ToString();
        }
    }

    public int GetNextCheckpointTime()
    {
        // Defaults to 20 s when no ScoreVelrinorManager exists; god mode overrides either case
        // with 999.
        int timeTobeAdded = 20;

        if (ScoreVelrinorManager.instance)
        {
            dataIndex = GetDataIndexValue(ScoreVelrinorManager.instance.chkPointCount);
            timeTobeAdded = checkpointData[dataIndex].timeRequired;
        }

        if (StagesLoader.godModeStatic)
        {
            timeTobeAdded = 999;
            dataIndex = 0;
        }

        return timeTobeAdded;
    }

    public int GetDataIndexValue(int checkpointCount)
    {
        int dataIndex = 0;

        // Returns the last row whose checkpointCount has been reached; with thresholds 0, 5 and
        // 10, a count of 7 gives index 1, and a count below the first row still gives 0.
        for (int i = 0; i < checkpointData.Length; i++)
        {
            if (checkpointCount >= checkpointData[i].checkpointCount)
            {
                dataIndex = i;
            }
            else
            {
                break;
            }
        }

        return dataIndex;
    }

    private float balancingTime;
}
