/*
 * A popup that starts hidden; once activated, it rises 5 local units at 20 units per second, a
 * quarter second, then hides and returns to where it started.
 */
using UnityEngine;

public class NearMissUIScript : MonoBehaviour {

    Vector3 startPos;
    Vector3 targetPos;

    void Awake () {
        
    }
    // Use this for initialization
    void Start () {
        gameObject.SetActive (false);
        // The rest position is captured once, so any later move of the object's home is not picked
        // up.
        startPos = transform.localPosition;
        targetPos = startPos;
        targetPos.y += 5f;
    }
    
    // Update is called once per frame
    void Update () {
        transform.localPosition = Vector3.MoveTowards (transform.localPosition, targetPos, Time.deltaTime * 20);
        // Exact equality holds because MoveTowards lands precisely on the target.
        if (transform.localPosition.y == targetPos.y) {
            DeactivateGameObject ();
        }
    }

    void DeactivateGameObject () {
        gameObject.SetActive (false);
        transform.localPosition = startPos;
    }

    public void ActivateBonusEffect () {
        gameObject.SetActive (true);
    }
}
