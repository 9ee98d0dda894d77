using UnityEngine;

public class LevelUIStarController : MonoBehaviour
{
    public GameObject[] filledStars;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    internal void DisableStars()
    {
        gameObject.SetActive(false);
    }

    internal void EnableStars(int count)
    {
        // Lights the first count stars. count must not exceed filledStars.Length.
        for(int i = 0; i < count; i++)
        {
            filledStars[i].SetActive(true);
        }
        gameObject.SetActive(true);
    }
}
