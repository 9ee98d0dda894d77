/*
 * Keeps per-frame hero car state and presentation. Awake tints the body material and sets a
 * texture offset on the wheel material. Update scales minimap zoom, the HUD arrow pivot and the
 * slider size from speed in mph, and StartCombo counts near misses into a combo that pays money
 * and expires after a quiet timeout.
 */
using UnityEngine;

public class HeroCarProperty : MonoBehaviour {
    #region singleton c# pattern
    public static HeroCarProperty instance;
    #endregion

    #region car material parameters
    public MeshRenderer carBoyMesh;
    #endregion

    #region public variables
    public Vector3 position;
    public bool startCombo;
    public int nearHits;
    #endregion

    #region private variables
    int moneyEarned;
    float prevScaleFactor = -1f;
    public float timeout = 3f;

    #endregion

    #region cached variables
    internal VehicleParent vp;
    #endregion

    #region Awake & Update declarations
    void Awake () {
        vp = GetComponent<VehicleParent>();
        instance = this;
        // sharedMaterial changes the material asset, so every renderer that uses it gets the
        // colour.
        carBoyMesh.sharedMaterial.SetColor ("_DiffuseColor", GameVariables.gvCarColor);
        if ((GameVariables.carSequenceIndex [Game.currentCarIndex] != 15) && 
            (GameVariables.carSequenceIndex [Game.currentCarIndex] != 16) &&
            (vp.wheels != null && vp.wheels.Length > 0)) {

            // Uses the first wheel's grandchild mesh; wheels sharing that material all get the
            // offset.
            vp.wheels [0].transform.GetChild(0).transform.GetChild(0).GetComponent<MeshRenderer> ().sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (GameVariables.gvWheelOffset, 0));
        }
    }

    void FixedUpdate () {
        if (Game.gameState == GameState.GameOver) {
            return;
        }
        position = this.transform.position;
    }
    void Update () {
        if (Game.gameState == GameState.GameOver) {
            return;
        }
        // Zoom falls from 0.5 at rest to 0.3 at 67 mph.
        MiniMapScript.instance.zoom = 0.5f - 0.2f * (heroCarSpeed / 67f);

        float topTarget = -0.8f;
        float lowTarget = -1f;

        if (HudScreen.instance) {
            Vector2 pivot = HudScreen.instance.arrowRect.pivot;
            float prevPivotX = pivot.x;
            // Works out to -1 + 0.8 × speed / 121, so the pivot goes from -1 at rest to -0.2 at
            // 121 mph.
            pivot.x = lowTarget - topTarget * (heroCarSpeed / 121f);

            if (prevPivotX < ( pivot.x - .0001f) ||  prevPivotX > ( pivot.x + .0001f)) {
               HudScreen.instance.arrowRect.pivot = pivot;
            }

            //handle sliderscale
            float scaleFactor = 1 - 0.5f * (vp.velMag * 2.24f / 100f); 
            // Compared at thousandth precision; the initial -1 makes the first frame always write.
            // At 100 mph the scale is 0.5.
            if((int)(prevScaleFactor*1000) != (int)(scaleFactor*1000)) {
                HudScreen.instance.sliderRect.localScale = Vector3.one * scaleFactor;
                prevScaleFactor = scaleFactor;
            }
        }
    }
    #endregion

    #region public void StartCombo method
    /// <summary>
    /// The first call opens a combo worth 50, and later calls pay nearHits × 50, so the second pays
    /// 50 and the third 100. Each call restarts the timeout, so the combo lasts until timeout
    /// seconds pass without a near miss.
    /// </summary>
    internal void StartCombo () {
        if (startCombo) {
            nearHits++;
            moneyEarned = nearHits * 50;
        } 
        if (!startCombo) {
            startCombo = true;
            moneyEarned = 50;
        }

        if (!IsInvoking ("DeactivateCombo")) {
            Invoke ("DeactivateCombo", timeout);
        } else {
            CancelInvoke ("DeactivateCombo");
            Invoke ("DeactivateCombo", timeout);
        }
        ScoreVelrinorManager.instance.AddNearMissMoney (moneyEarned);
    }

    void DeactivateCombo () {
        startCombo = false;
        nearHits = 0;
    }
    #endregion

    void OnDestroy () {
        instance = null;
    }

    #region public utility properties
    /// <summary>
    /// Vehicle speed converted to miles per hour.
    /// </summary>
    internal float heroCarSpeed {
        get {
            return vp.velMag * 2.24f;
        }
    }
    #endregion
}
