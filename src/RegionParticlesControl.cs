/*
 * Plays this particle system while the running game's hero car is within 50 units horizontally,
 * and pauses it otherwise. Pausing keeps the existing particles frozen in place.
 */
using UnityEngine;

public class RegionParticlesControl : MonoBehaviour {

	private Transform target;
	private float distance = 50f;
	private Vector3 position = Vector3.zero;
	public ParticleSystem ps;

	void Awake(){
		ps = transform.gameObject.GetComponent<ParticleSystem>();
	}

	
	void Start () {
		if(HeroCarProperty.instance){
			target = HeroCarProperty.instance.transform;
		}
		position = transform.position;
	}
	

	void Update () {
		if (Game.gameState != GameState.Running) return;

		Vector3 diff = HeroCarProperty.instance.position - position;
		diff.y = 0f;
		float sqrDistance = Vector3.SqrMagnitude(diff);

		// Squared comparison: 50 units becomes 2500.
		if (sqrDistance < this.distance * this.distance) { //squared distance here			
			if (!ps.isPlaying) {
				ps.Play();
			}
		} else {
			if (ps.isPlaying) {
				ps.Pause ();
			}
		}
	}
}
