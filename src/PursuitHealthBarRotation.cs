using UnityEngine;

public class PursuitHealthBarRotation : MonoBehaviour
{
    public Transform canvasRect;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the bar turned toward the main camera each frame.
        canvasRect.LookAt(Camera.main.transform.position);
    }
}
