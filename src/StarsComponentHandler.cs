/*
 * Shows up to count star icons one at a time, each with a scale-in tween and a sound.
 * DeactivateStars hides them all along with the container.
 */
using System.Collections;
using UnityEngine;

public class StarsComponentHandler : MonoBehaviour
{
    public GameObject[] stars;
    void Start()
    {
        
    }
    internal void UpdateStars(int count)
    {
        gameObject.SetActive(true);
        StartCoroutine(EnableStarsDelayed(count));
    }
    internal void DeactivateStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        gameObject.SetActive(false);
    }
    IEnumerator EnableStarsDelayed(int count)
    {
        gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        // count must not exceed stars.Length. Example: with count 3, stars appear at about 0.7 s,
        // 1.05 s and 1.4 s.
        for (int i = 0; i < count; i++)
        {
            stars[i].SetActive(true);
            // Each star scales down from 40 times its set size over 0.3 s.
            iTween.ScaleFrom(stars[i].gameObject, Vector3.one * 40, 0.30f);
			AudioManager.instance.starSound.Play();
            yield return new WaitForSeconds(0.35f);
        }
    }
}
