using UnityEngine;

/// <summary>
/// This class holds the settings of every car, in the order that GameVariables.carSequenceIndex
/// points into (entry n is sequence index n + 1). The first instance is kept across scenes and
/// later copies destroy themselves, so upgrades written into these settings stay for the session.
/// </summary>
public class VelriNorCarSettings : MonoBehaviour
{
	public static VelriNorCarSettings instance;

	/// <summary>
	/// One car. carName is also the car's PlayerPrefs key, so names must differ. starToUnlock is 0
	/// for the free car and negative for the cars that are bought. A lower maxGearRatio marks a
	/// faster car: GameTimer takes time off its checkpoint refills and ChopperAI aims further ahead.
	/// </summary>
	[System.Serializable]
	public class VelriNorCarSetting
	{
		public string carName;
		/// <summary>
		/// One colour per garage paint button, five as Game.unlockedCarString's paint flags.
		/// </summary>
		public Color[] carColors;
		public int currentColor;
		public float alloyWheelOffset;
		public int starToUnlock;
		public int headStart;
		public float multiplier;
		public float maxGearRatio;
		public float starthealth;
		public float currentHealth;
		public float startGearRatio;
		public float currentGearRatio;
	}

	public VelriNorCarSetting[] velriNorCars = new VelriNorCarSetting[]
	{
		//  name,              stars, headStart, multiplier, maxGearRatio, health
		Car("Starter",           0, 0, 1f,    1.8f, 10f),
		Car("Hatchback",         5, 0, 1f,    1.8f, 10f),
		Car("Coupe",            10, 0, 1.25f, 1.8f, 10f),
		Car("Sedan",            15, 0, 1.25f, 1.8f, 10f),
		Car("Muscle",           20, 1, 1.25f, 1.4f, 10f),
		Car("Roadster",         25, 1, 1.5f,  1.4f, 10f),
		Car("Rally",            30, 1, 1.5f,  1.4f, 10f),
		Car("Monster Truck",    35, 1, 1.5f,  1.8f, 15f),
		Car("Sports",           40, 2, 1.75f, 1.4f, 10f),
		Car("Turbo",            45, 2, 1.75f, 1.4f, 10f),
		Car("Racer",            50, 2, 1.75f, 1.2f, 10f),
		Car("Supercar",         55, 3, 2f,    1.2f, 10f),
		Car("Hypercar",         60, 3, 2f,    1.2f, 10f),
		Car("Interceptor",      65, 3, 2f,    1.2f, 10f),
		Car("Premium GT",       -1, 4, 2.5f,  1.2f, 10f),
		Car("Premium Sport",    -1, 4, 2.5f,  1.2f, 10f),
		Car("Premium Monster",  -1, 4, 2.5f,  1.8f, 15f)
	};

	/// <summary>
	/// Every car starts with paint 0, wheel offset 0 and gear ratio 1, and its current health and
	/// gear ratio equal the starting ones until the garage upgrades them.
	/// </summary>
	static VelriNorCarSetting Car(string carName, int starToUnlock, int headStart, float multiplier, float maxGearRatio, float health)
	{
		VelriNorCarSetting car = new VelriNorCarSetting();
		car.carName = carName;
		car.carColors = new Color[] { new Color(1f, 0f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(1f, 1f, 1f) };
		car.currentColor = 0;
		car.alloyWheelOffset = 0f;
		car.starToUnlock = starToUnlock;
		car.headStart = headStart;
		car.multiplier = multiplier;
		car.maxGearRatio = maxGearRatio;
		car.starthealth = health;
		car.currentHealth = health;
		car.startGearRatio = 1f;
		car.currentGearRatio = 1f;
		return car;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.transform.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
