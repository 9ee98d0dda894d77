/*
 * Moves the car onto the level's start transform and places the cop start group at the car's
 * position, turned 180 degrees to face the other way.
 */
using UnityEngine;

public class HeroCarSpawn : MonoBehaviour {
    public bool isMonsterTruck;
    void Awake () {
        
    }

    // Use this for initialization
    void Start () {
        if (isMonsterTruck) {
            // Raises the level's shared start marker itself by one unit, not just this car.
            LevelProperty.instance.carStartPosition.position += Vector3.up;
        }
        
        this.transform.position = LevelProperty.instance.carStartPosition.position;
        this.transform.rotation = LevelProperty.instance.carStartPosition.rotation;
        if (LevelProperty.instance.copStartGroup) {
            LevelProperty.instance.copStartGroup.transform.position = this.transform.TransformPoint (0, 0, 0);
            LevelProperty.instance.copStartGroup.transform.rotation = this.transform.rotation * Quaternion.Euler(0f,180f,0f);
        }
    }

}
