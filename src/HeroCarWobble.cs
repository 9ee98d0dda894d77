/*
 * Holds per-wheel bounce settings and maps a health ratio to one of five wobble levels, from 4
 * above 0.8 down to 0 at 0.2 or below, with each boundary value falling into the lower level.
 */
using UnityEngine;

public class HeroCarWobble : MonoBehaviour {
    #region variables declaration
    public float[] bounceFactor;
    public Suspension[] wheelsToBounce;
    #endregion

    #region damage wheels methods
    public void DamageWheels (float currentHealth) {
    }
    #endregion

    #region helper private methods
    private int GetWobbleIndex (float sliderValue) {
        if (sliderValue > 0.8f) {
            return 4;
        }
        if (sliderValue > 0.6f) {
            return 3;
        }
        if (sliderValue > 0.4f) {
            return 2;
        }
        if (sliderValue > 0.2f) {
            return 1;
        }
        return 0;
    }
    #endregion
}
