/*
 * Drives this object with the Vertical and Horizontal input axes, moving along its own forward
 * axis and turning about y, scaled by frame time.
 */
using UnityEngine;

public class PlayerMoveMap : MonoBehaviour {

	public Vector3 startPoint;
	public float speed = 15f;
	public float rotSpeed = 25f;

	// Use this for initialization
	void Start () 
	{
		startPoint = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float translation = Input.GetAxis("Vertical") * Time.deltaTime*speed;
		float rotation = Input.GetAxis("Horizontal") * Time.deltaTime*rotSpeed;
		transform.Translate(0,0, translation);
		transform.Rotate (0, rotation,0);
	}
}
