/*
 * Tracks the hero car's health, lowers it on hard collisions, jump crashes, water contact, falling
 * out of the world and calls to DamageCar, and ends the run with an explosion or dismantle
 * followed by game over. Awake sets defaults, Start loads the selected car's health and hooks up
 * the HUD slider, and Update and the physics callbacks then share floatCurrentHealth,
 * floatMaxHealth and the carExploded latch. HealthDamageRatio, the ratio of current to max health,
 * drives the floating health bar, the smoke amount and wheel wobble. After a hit, turnDamageOn
 * blocks further collision damage until TurnOnDamage runs damageTimeOut seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class DamageReceiver : MonoBehaviour {
    #region singleton c# pattern
     /// <summary>
     /// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened receiver.
     /// </summary>
     public static DamageReceiver instance;
    #endregion

    #region cached variables
    VehicleParent vp;
    HeroCarWobble carWobble;
    /// <summary>
    /// Latch that lets the explosion and the scheduled game over start only once, whichever death
    /// path gets there first.
    /// </summary>
    bool carExploded;
    #endregion

    #region game state variable
    /// <summary>
    /// Collision damage cooldown gate: each damaging collision clears it and a delayed TurnOnDamage
    /// sets it again.
    /// </summary>
    public bool turnDamageOn;

    #endregion

    #region health ui variables
    [Header ("Health UI")]
    public Slider healthBar;
    /// <summary>
    /// Both come from the HUD slider in Start; a CanvasGroup alpha above zero is what makes Update
    /// move and refresh the bar.
    /// </summary>
    RectTransform heathBarRect;
    CanvasGroup barCanvasGroup;
    /// <summary>
    /// Replaced in Awake by the RectTransform of the scene object named "Canvas"; its sizeDelta
    /// turns viewport coordinates into canvas coordinates.
    /// </summary>
    public RectTransform CanvasRect;
    Camera mainCamera;
    #endregion

    #region smoke particles parameters
    [Header ("Smoke Particles")]
    public ParticleSystem waterExplosion;
    public ParticleSystem smoke;
    /// <summary>
    /// Emission rate captured before Start zeroes it, used later as the base for damage smoke.
    /// </summary>
    float initialSmokeEmission;
    #endregion


    #region blinking effect parameters
    [Header ("Car Blink")]
    public MeshRenderer carBodyMesh;
    /// <summary>
    /// Toggled by BlinkCar every blinkFactor seconds and reset to false by TurnOnDamage and
    /// TurnOffNotif.
    /// </summary>
    public bool blink;
    #endregion

    Transform myTransform;
    public ParticleSystem fireParticle;
    /// <summary>
    /// Makes the water death apply once, even if more water collisions arrive before game over.
    /// </summary>
    bool steppedOnWater;

    #region damage parameters
    [Header ("Damage Properties")]
    public int damageThreshold = 180;
    /// <summary>
    /// Collision damage is speed times this factor times 2, so 0.1 gives 0.2 health per unit of
    /// speed.
    /// </summary>
    public float floatDamageFactor = .1f;
    public float floatCurrentHealth = 10f;
    public float floatMaxHealth = 10f;
    /// <summary>
    /// Seconds before the damage cooldown ends and the health bar fades again.
    /// </summary>
    public float damageTimeOut = 5f;
    public float blinkFactor = 2f;
    #endregion

    #region Awake, Start and Update declarations
    void Awake () {
        instance = this;
        vp = this.gameObject.GetComponent<VehicleParent> ();
        carWobble = this.gameObject.GetComponent<HeroCarWobble> ();
        CanvasRect = GameObject.Find ("Canvas").GetComponent<RectTransform> ();

        turnDamageOn = true;
        mainCamera = Camera.main;

        // On-foot mode starts from 15 instead of 10, but Start overwrites both values whenever
        // VelriNorCarSettings.instance exists.
        if (!Game.isCarMode) {
            floatMaxHealth = 15f;
            floatCurrentHealth = 15f;
        }
    }

    /// <summary>
    /// Max health is set equal to the loaded current health, so the ratio always starts at 1
    /// whatever health the car had saved.
    /// </summary>
    void Start () {
        if (VelriNorCarSettings.instance) {
            VelriNorCarSettings.VelriNorCarSetting currentCar = Game.GetCurrentCarObject (Game.currentCarIndex);
            floatCurrentHealth = currentCar.currentHealth;
            floatMaxHealth = floatCurrentHealth;
        }
      
        if (smoke) {
            // Emission is zeroed so an undamaged car shows no smoke until a hit raises the rate.
            initialSmokeEmission = smoke.emissionRate;
            smoke.startSize = .5f;
            smoke.emissionRate = 0f;
        }

        healthBar = HudScreen.instance.healthSlider;
        if (healthBar) {
            heathBarRect = healthBar.gameObject.GetComponent<RectTransform> ();
            barCanvasGroup = healthBar.gameObject.GetComponent<CanvasGroup> ();
            healthBar.value = HealthDamageRatio;
        }
        myTransform = transform;
    }

    void Update () {
        // 2.23694 converts metres per second to miles per hour.
        float playerCarSpeed = vp.velMag * 2.23694f;

        if (smoke) {
            // Caps smoke particles by speed band: above 45 gives 100, above 20 gives 50, above 10
            // gives 30, and anything slower gives 5.
            if (playerCarSpeed > 45f) {
                smoke.maxParticles = 100;                
            } else if (playerCarSpeed > 20f) {
                smoke.maxParticles = 50;
            } else if (playerCarSpeed > 10f) {
                smoke.maxParticles = 30;
            } else {
                smoke.maxParticles = 5;
            }
        }
        
        if (healthBar && barCanvasGroup.alpha > 0) {
            // Anchors the bar at a point 2.1 units behind the car in its local space.
            Vector3 position = myTransform.TransformPoint (0, 0, -2.1f);
            Vector2 viewportPoint = mainCamera.WorldToViewportPoint (position);
            // Maps viewport 0..1 to canvas coordinates centred on zero; for example, viewport x
            // 0.75 on an 800-wide canvas gives 600 - 400 = 200.
            Vector2 WorldObject_ScreenPosition = new Vector2 (
                                                     ((viewportPoint.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
                                                     ((viewportPoint.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
            heathBarRect.anchoredPosition = WorldObject_ScreenPosition;
            // Eases the bar toward the real ratio at a rate of 3 times deltaTime per frame instead
            // of jumping.
            healthBar.value = Mathf.Lerp (healthBar.value, HealthDamageRatio, Time.deltaTime * 3f);
            // Rolls the bar by the yaw difference between camera and car, offset by 180 degrees.
            float bodyYaw = mainCamera.transform.eulerAngles.y - myTransform.eulerAngles.y;
            heathBarRect.localEulerAngles = new Vector3 (0, 0, bodyYaw - 180);
        }
        // Consumes the jumpCrash flag set on the vehicle: it costs one health point per flagged
        // crash, and clearing the flag stops it from counting again next frame.
        if (vp.jumpCrash) {
            floatCurrentHealth--;
            vp.jumpCrash = false;
            Invoke ("TurnOnDamage", damageTimeOut);

            if (healthBar) {
                barCanvasGroup.alpha = 1f;
            }
        }
        // Falling below y = -5 counts as death, but only the first frame plays the explosion and
        // schedules game over, because carExploded latches.
        if (vp.transform.position.y < -5f) {
            // Health is forced to zero on every frame spent below the limit, not only the first.
            floatCurrentHealth = 0f;
            if (healthBar) {
                healthBar.value = 0f;
            }
            if (!carExploded) {
                Game.achThree++;
                AudioManager.instance.explodeSound.Play ();
                if (vp.explosionHeroCar) {
                    vp.explosionHeroCar.Play ();
                }
                carExploded = true;
                Invoke ("invokeGameOver", 1f);
            }
        }

    }
    #endregion 

    #region collision logic
    /// <summary>
    /// The order of checks matters: Ground and Props return before the game-state check, so props
    /// give sound and sparks even when the game is not running.
    /// </summary>
    void OnCollisionEnter (Collision mCollision) {
        if (mCollision.gameObject.CompareTag ("Ground")) {
            return;
        }

      
        if (mCollision.gameObject.CompareTag ("Props")) {
            AudioManager.instance.dustbinHitSound.Play ();
            AnimateSparks (mCollision);
            return;
        }

        //if the game is not running return
        if (Game.gameState != GameState.Running) {
            return;
        }

        if (mCollision.gameObject.CompareTag ("Water") && !steppedOnWater) {
            Game.achWaterCrashesCount++;
            // Setting health to -1 lets the below-zero block further down treat the car as dead
            // when the damage gate is open.
            floatCurrentHealth = -1f; 
            steppedOnWater = true;
            // Disabling the water collider keeps it from firing again.
            mCollision.collider.enabled = false;

            if (waterExplosion)
            {
                // Unparented so the splash stays put; it keeps its x and z but takes the contact
                // point's height.
                waterExplosion.transform.parent = null;
                waterExplosion.transform.position = new Vector3(waterExplosion.transform.position.x, mCollision.contacts[0].point.y, waterExplosion.transform.position.z);
                waterExplosion.Play ();
            }
            // Setting the latch here stops the explosion branch below from playing the car
            // explosion over the splash.
            carExploded = true;
            Game.deathByWater = true;
            Invoke ("invokeGameOver", 2.5f);
        }
            
        // The cooldown starts on any collision that passes this gate, even one too slow to deal
        // damage.
        if (turnDamageOn && !LevelProperty.instance.tutorialLevel) {
			turnDamageOn = false;
			Invoke ("TurnOnDamage", damageTimeOut);
            if (AudioManager.instance) { 
                AudioManager.instance.carHitSound.Play ();
            }

            //getting the highest velocity
            float highestVelocity = mCollision.relativeVelocity.sqrMagnitude;
            if (highestVelocity < mCollision.contacts [0].thisCollider.attachedRigidbody.velocity.sqrMagnitude) {
                highestVelocity = mCollision.contacts [0].thisCollider.attachedRigidbody.velocity.sqrMagnitude;
            }

            //getting colliding object velocity
            if (mCollision.contacts[0].otherCollider.attachedRigidbody != null) { 
                if (highestVelocity < mCollision.contacts[0].otherCollider.attachedRigidbody.velocity.sqrMagnitude) {
                    highestVelocity = mCollision.contacts[0].otherCollider.attachedRigidbody.velocity.sqrMagnitude;
                }
            }

            // PursuitCar hits never cost health, while Police hits always do, whatever the speed.
            if (!mCollision.gameObject.CompareTag ("PursuitCar")) {
                if (highestVelocity > damageThreshold || mCollision.gameObject.CompareTag ("Police")) {
                    vp.hitBYCopCounter = 10;
                    // For example, 400 gives sqrt 20 × 0.1 × 2 = 4, which is raised to the 5
                    // minimum, while 900 gives 30 × 0.2 = 6.
                    float damageIncurred = Mathf.Sqrt (highestVelocity) * floatDamageFactor * 2f;
                    if( damageIncurred < 5f ) {
                        damageIncurred = 5f;
                    }
                    floatCurrentHealth -= damageIncurred;
                    if (carWobble) {
                        carWobble.DamageWheels (HealthDamageRatio);
                    }

                    if (smoke) {
                        // Puffs grow 0.2 larger with every damaging hit.
                        smoke.startSize += 0.2f;
                        // Smoke stays off while the ratio is 0.7 or more; below that, a ratio of
                        // 0.5 gives three times the initial rate.
                        smoke.emissionRate = ((HealthDamageRatio < 0.7f)) ? (initialSmokeEmission * (3.5f - HealthDamageRatio)) : 0;
                    }
                    if (healthBar) {
                        barCanvasGroup.alpha = 1f;
                    }
                }
            }
				// Only health below zero ends the game; exactly 0 does not. With an explosion
				// effect the car blows up once and game over follows after 1 s, and without one
				// the car is dismantled and the game ends at once.
				if (floatCurrentHealth < 0f) {
					floatCurrentHealth = 0f;
					healthBar.value = 0f;
					if (vp.explosionHeroCar && !carExploded) {
						AudioManager.instance.explodeSound.Play ();
						vp.explosionHeroCar.Play ();
						carExploded = true;

					blastCar ();
					Invoke ("invokeGameOver", 1f);
					}
					if (vp.explosionHeroCar == null) {
						blastCar ();
						invokeGameOver ();
					}
				} 
			}
        // Reached on every collision that gets past the early returns, damaging or not.
        AnimateSparks(mCollision);
    }

    /// <summary>
    /// Plays the spark effects at the first contact point only, once the relative speed is above 1,
    /// oriented along the impact direction with the contact normal as up.
    /// </summary>
    void AnimateSparks (Collision mCollision)
    {
        if (mCollision.relativeVelocity.sqrMagnitude > 1f) {
            bool turnOn = false;
            Vector3 direction = mCollision.relativeVelocity.normalized;

            foreach (var item in mCollision.contacts) {
                if (vp.sparks && !turnOn) {
                    vp.sparks.transform.position = item.point;
                    vp.sparks.transform.rotation = Quaternion.LookRotation (direction, item.normal);
                    vp.sparks.Play ();
                    if (vp.sparks1) {
                        vp.sparks1.transform.position = item.point;
                        vp.sparks1.transform.rotation = Quaternion.LookRotation (direction, item.normal);
                        vp.sparks1.Play ();
                    }
                    turnOn = true;
                }
            }
        }
    }

    /// <summary>
    /// Enables an existing HeroCarDisMantle on this object, or adds one to the vehicle's object if
    /// there is none.
    /// </summary>
    void blastCar () {
        HeroCarDisMantle hcdm = transform.GetComponent<HeroCarDisMantle> ();
        if (hcdm) {
            hcdm.enabled = true;
        } else {
            hcdm = vp.transform.gameObject.AddComponent<HeroCarDisMantle> ();
        }
    }

    /// <summary>
    /// Reports game over and then freezes the car: it hides the bar, disables vehicle control,
    /// applies full brake with no throttle and puts the rigidbody to sleep.
    /// </summary>
    void invokeGameOver () {
        GameManager.instance.GameOver (true);
        if (healthBar) {
            healthBar.gameObject.SetActive (false);
        }
        vp.enabled = false;
        vp.SetBrake (1f);
        vp.SetAccel (0f);
        vp.rb.Sleep ();
    }
    #endregion

    #region damage ui handling methods
    /// <summary>
    /// Ends the damage cooldown, stops BlinkCar and any other coroutine, and fades the bar to
    /// hidden above half health or to 0.4 alpha otherwise.
    /// </summary>
    void TurnOnDamage () {
        StopAllCoroutines ();
        turnDamageOn = true;
        blink = false;
        if (barCanvasGroup != null) {
            if (healthBar.value > 0.5f) {
                barCanvasGroup.alpha = 0;
            } else {
                barCanvasGroup.alpha = 0.4f;
            }
        }
    }

    /// <summary>
    /// Loops until StopAllCoroutines ends it in TurnOnDamage or TurnOffNotif.
    /// </summary>
    IEnumerator BlinkCar () {
        while (true) {
            blink = !blink;
            yield return new WaitForSeconds (blinkFactor);
        }
    }
    #endregion

    #region public helper methods
    /// <summary>
    /// Current health over max health; for example, 7.5 of 15 gives 0.5.
    /// </summary>
    internal float HealthDamageRatio {
        get {
            return (floatCurrentHealth / floatMaxHealth);
        }
    }
    #endregion


    void OnDestroy () {
        instance = null;
    }

    #region damage wheels methods
    /// <summary>
    /// Takes damage from other scripts without the cooldown gate or the 5-point minimum; with the
    /// default factor, mDamage 10 costs 2 health.
    /// </summary>
    internal void DamageCar (float mDamage) {
        float damageIncurred = mDamage * floatDamageFactor * 2f;
        floatCurrentHealth -= damageIncurred;
        if (fireParticle) {
            fireParticle.Play ();
        }

        if (healthBar) {
            barCanvasGroup.alpha = 1f;
        }
        // Also reopens the collision damage gate once it fires.
        Invoke ("TurnOnDamage", damageTimeOut);

		if (floatCurrentHealth < 0f) {
			floatCurrentHealth = 0f;
			healthBar.value = 0f;
			if (vp.explosionHeroCar && !carExploded) {
				AudioManager.instance.explodeSound.Play ();
				vp.explosionHeroCar.Play ();
				carExploded = true;

				blastCar ();
				Invoke ("invokeGameOver", 1f);
			}
			if (vp.explosionHeroCar == null) {
				blastCar ();
				invokeGameOver ();
			}
		} 
    }
    #endregion



    #region ontrigger messages
    void OnTriggerEnter (Collider otherCollider) {
        if (otherCollider.CompareTag ("BonusHealth")) {
            // Health gain is capped at max; with upgradeHealthCount 2 the notice reads "20% Health
            // Added".
            floatCurrentHealth += Game.upgradeHealthCount;
            if (floatCurrentHealth >= floatMaxHealth) {
                floatCurrentHealth = floatMaxHealth;
            }
            if (healthBar) {
                barCanvasGroup.alpha = 1f;
            }
            // Like TurnOnDamage it fades the bar, but it leaves turnDamageOn unchanged.
            Invoke ("TurnOffNotif", damageTimeOut);
            PickupPoint pp = otherCollider.gameObject.GetComponent<PickupPoint> (); 
            // Pickups with a PickupPoint retire through their blip, and any other pickup is simply
            // deactivated.
            if (pp) {
                pp.DeactivateBlip ();
            } else {
                otherCollider.gameObject.SetActive (false);
            }

            if (HudScreen.instance) {
                HudScreen.instance.DisplayNotificationUI (string.Format ("{0}% Health Added", (Game.upgradeHealthCount * 10)), 22);
            }
        }
        if (otherCollider.CompareTag ("BonusTime")) {
            GameTimer.instance.AddBonusTime ();
            if (HudScreen.instance) {
                HudScreen.instance.DisplayNotificationUI (string.Format ("Bonus Time +{0}s", Game.upgradeTimeCount), 22);
            }
            PickupPoint pp = otherCollider.gameObject.GetComponent<PickupPoint> ();
            if (pp) {
                pp.DeactivateBlip ();
            } else {
                otherCollider.gameObject.SetActive (false);
            }
        }
    }
    void TurnOffNotif () {
        StopAllCoroutines ();
        blink = false;
        if (barCanvasGroup != null) {
            if (healthBar.value > 0.5f) {
                barCanvasGroup.alpha = 0;
            } else {
                barCanvasGroup.alpha = 0.4f;
            }
        }
    }
    #endregion

    #region public properties
    /// <summary>
    /// Exposes the vehicle's rigidbody to other scripts.
    /// </summary>
    public Rigidbody carRigidBody {
        get {
            return vp.rb;
        }
    }
    #endregion
}
