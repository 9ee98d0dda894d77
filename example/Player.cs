// Plays the Unity player's part for the example and the tests: the settings, the first scene, the
// player loop, and the typed commands (tap, key, hit, drive, touch, type, wait, show, quit).
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class Player
{
	readonly TextWriter output;
	bool quit;

	public Player(TextWriter output)
	{
		this.output = output;
	}

	public bool Quit
	{
		get { return quit || Engine.quitRequested; }
	}

	/// <summary>
	/// --prefs FILE, --leaderboard URL, --device ID, --touch; then the first scene.
	/// </summary>
	public void Start(params string[] args)
	{
		Engine.Log = output.WriteLine;
		VelrinorBoard.baseUrl = "http://127.0.0.1:5080";
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--prefs": PlayerPrefs.path = args[++i]; break;
			case "--leaderboard": VelrinorBoard.baseUrl = args[++i]; break;
			case "--device": Reign.Plugin.AdMob_AdPlugin_Android.deviceIdU = args[++i]; break;
			case "--touch": CrossPlatformInputManager.IsWindows10UserInteractionModeTouch = true; break;
			default: output.WriteLine("unknown option " + args[i]); break;
			}
		}
		Scenes.Register();
		SceneManager.LoadScene(Scenes.First);
		Engine.Step();
	}

	public void Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		string path = string.Join(" ", w, 1, w.Length - 1);   // tap and show: names may hold spaces
		switch (w[0])
		{
		case "tap":
			Button button = Find(path) ? Find(path).GetComponent<Button>() : null;
			if (!button || !button.gameObject.activeInHierarchy || !button.interactable)
			{
				output.WriteLine(path + " can't be tapped");
				Engine.Step();
			}
			else
			{
				// The click is handled in the frame's Update, as the EventSystem does; what it
				// opened starts in the next frame.
				Engine.Step(button.onClick.Invoke);
				Engine.Step();
			}
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			Engine.Step();
			break;
		case "hit":
			GameObject a = Find(w[1]), b = Find(w[2]);
			if (!a || !b)
				output.WriteLine("nothing at " + (a ? w[2] : w[1]));
			else if (IsTrigger(a) || IsTrigger(b))
				Engine.Trigger(a, b);
			else
				Engine.Collide(a, b, a.GetComponent<Rigidbody>() ? a.GetComponent<Rigidbody>().velocity : Vector3.zero);
			Engine.Step();
			break;
		case "drive":
			Input.SetAxis("Accel", Mathf.Max(Number(w[1]), 0));
			Input.SetAxis("Brake", Mathf.Max(-Number(w[1]), 0));
			Input.SetAxis("Horizontal", Number(w[2]));
			Engine.Step();
			break;
		case "touch":   // touch X Y: a finger goes down there and stays; touch: the fingers lift
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
				touches[i].phase = TouchPhase.Ended;
			Input.SetTouches(w.Length > 2 ? new[] { new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = TouchPhase.Began } } : touches);
			Engine.Step();
			break;
		case "wait":
			Engine.Run(Number(w[1]));
			break;
		case "type":
			InputField field = Find(w[1]) ? Find(w[1]).GetComponent<InputField>() : null;
			if (!field || !field.gameObject.activeInHierarchy)
				output.WriteLine(w[1] + " can't be typed in");
			else
				field.text = string.Join(" ", w, 2, w.Length - 2);
			Engine.Step();
			break;
		case "show":
			output.WriteLine(Show(path));
			break;
		case "quit":
			quit = true;
			break;
		default:
			output.WriteLine("unknown command " + w[0]);
			break;
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static bool IsTrigger(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return c && c.isTrigger;
	}

	/// <summary>
	/// A hierarchy path: the root object's name, then the children's names, split by '/'.
	/// </summary>
	public static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		string root = slash < 0 ? path : path.Substring(0, slash);
		foreach (GameObject go in Engine.Roots)
		{
			if (go.name != root)
				continue;
			if (slash < 0)
				return go;
			Transform t = go.transform.Find(path.Substring(slash + 1));
			if (t)
				return t.gameObject;
		}
		return null;
	}

	public static string Show(string path)
	{
		GameObject go = Find(path);
		if (!go)
			return path + " not found";
		string s = path + " active=" + go.activeInHierarchy;
		Text text = go.GetComponent<Text>();
		if (text)
			s += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
		Slider slider = go.GetComponent<Slider>();
		if (slider)
			s += " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
		Image image = go.GetComponent<Image>();
		if (image)
			s += " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture) + " color=" + image.color;
		InputField input = go.GetComponent<InputField>();
		if (input)
			s += " input=\"" + input.text + "\"";
		Button button = go.GetComponent<Button>();
		if (button)
			s += " interactable=" + button.interactable;
		return s;
	}
}
