/*
 * Swings a UI element's colour between fromColor and toColor while the component is enabled, as
 * UIScaleEffect swings scale. Disabling it puts fromColor back and restarts the phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPingPong : MonoBehaviour
{
	public Color fromColor = Color.white;
	public Color toColor = Color.red;
	public float speed = 1f;
	private float phase;
	private Graphic graphic;

	void Awake()
	{
		graphic = GetComponent<Graphic>();
	}

	void Update()
	{
		if (!graphic)
		{
			return;
		}
		phase += Time.deltaTime * speed;

		// With speed 1, one swing from fromColor to toColor takes a second and the way back another.
		float t = Mathf.PingPong(phase, 1f);
		graphic.color = new Color(Mathf.Lerp(fromColor.r, toColor.r, t), Mathf.Lerp(fromColor.g, toColor.g, t),
			Mathf.Lerp(fromColor.b, toColor.b, t), Mathf.Lerp(fromColor.a, toColor.a, t));
	}

	void OnDisable()
	{
		if (graphic)
		{
			graphic.color = fromColor;
		}
		phase = 0f;
	}
}
