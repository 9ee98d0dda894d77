/*
 * Animates a tank's track and wheels in step with its speed. Each frame the hero car must be
 * within 100 units on the horizontal plane. If it is, the belt material's main texture offset
 * scrolls and every wheel spins about its local x axis, scaled by speed over maxSpeed capped at 1.
 */
using UnityEngine;

public class dynamicTankScript : MonoBehaviour {

	public GameObject[] leftWheels;
	public GameObject[] rightWheels;
	
	public Material tankBelt;
	private float	texOffst;
	
	public Rigidbody	rb;
	
	private float angleWheel = 1f;
	public float maxSpeed = 10f;
	
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

		float	velocityFactor = 1f;
		
		Vector3 toHero = HeroCarProperty.instance.position - transform.position;
		toHero.y = 0;
		float sqrDist = Vector3.SqrMagnitude( toHero );
		
		// 10000 is 100 squared, so the squared distance can be compared without a square root.
		if( sqrDist > 10000)
		{
			return;
		}
		
		// Without a Rigidbody the factor stays 1 and the animation runs at full rate.
		if( rb )
		{
			velocityFactor = rb.velocity.magnitude / maxSpeed;
		}
		
		if( velocityFactor > 1f ) velocityFactor = 1f;
		
		// Example: speed 5 with maxSpeed 10 gives 0.5, so the offset drops 0.025 and each wheel
		// turns 0.5 degrees per frame.
		texOffst -= 0.05f * velocityFactor;
		
		tankBelt.SetTextureOffset( "_MainTex" , new Vector2( texOffst, 0f ) );
		
		for( int i = 0; i < leftWheels.Length; i ++ )
		{
			if (leftWheels[i]) leftWheels[i].transform.Rotate( angleWheel * velocityFactor, 0f, 0f );
		}
		
		for( int i = 0; i < rightWheels.Length; i ++ )
		{
			if (rightWheels[i]) rightWheels[i].transform.Rotate( angleWheel * velocityFactor, 0f, 0f );
		}
	}
}
