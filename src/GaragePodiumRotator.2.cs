using UnityEngine;

public enum GameState { Ready, Running, Paused, GameOver, GameLoading }
public enum GameScreens { Menu, Garage, StageSelect, Setting, Store }

/// <summary>
/// Per-wheel contact data for a single query; fields are plain values with no defaults beyond the
/// language ones.
/// </summary>
public class WheelContact
{
	public bool	   grounded;
	public Collider col;
	public Vector3   point;
	public Vector3   normal;
	public Vector3   relativeVelocity;
	public float   distance;
	public float   surfaceFriction;
	public int	   surfaceType;
}
