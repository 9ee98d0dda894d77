using UnityEngine;

public class NearMissScript : MonoBehaviour {

    public NearMissUIScript nearHitMiss;

    void OnTriggerEnter (Collider mCollider) {
        if (mCollider.gameObject.CompareTag ("CarBody") && nearHitMiss) {
            //calculating angle between herocar and policecar
            float dotProduct = Mathf.Abs (Vector3.Dot (transform.forward, mCollider.gameObject.transform.forward));
           
            //if the cars are in the same direction then trigger the near miss
            if (dotProduct > 0.97f) {
                HeroCarProperty.instance.StartCombo ();
            } 
        }
    }
}
