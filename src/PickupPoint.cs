/*
 * Spins a pickup marker around Y while the game is running and the hero car is within 100 units
 * horizontally. DeactivateBlip hides both the marker and its linked minimap blip.
 */
using UnityEngine;

public class PickupPoint : MonoBehaviour
{

    private Transform mTransform;
    private int direction = 1;
    private Vector3 position = Vector3.zero;
    public GameObject targetBlip;

    private void Start()
    {
        mTransform = transform;
        // Random.Range with ints excludes the upper bound, so the heading offset is -100 to 90
        // degrees in steps of 10.
        mTransform.rotation = Quaternion.Euler(0f, mTransform.eulerAngles.y + Random.Range(-10, 10) * 10, 0f);
        direction = Random.value > 0.5f ? -1 : 1;
        position = transform.position;
    }

    public void SetBlip(GameObject mBlip)
    {
        targetBlip = mBlip;
    }

    public void DeactivateBlip()
    {
        if (targetBlip)
        {
            targetBlip.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Game.gameState != GameState.Running) return;
        // Uses the position cached in Start and ignores height; squared distances avoid a square
        // root.
        Vector3 diff = HeroCarProperty.instance.position - position;
        diff.y = 0f;
        float distance = Vector3.SqrMagnitude(diff);

        if (distance < 100 * 100)
        {  //squared distance here           
            mTransform.Rotate(Vector3.up * Time.deltaTime * 200f * direction);
        }
    }
}
