/*
 * Keeps an on-screen arrow pinned over this object's screen position and turned toward a world
 * target on the ground plane. Start takes the arrow, the canvas and the target from the HudScreen,
 * DamageReceiver and LevelProperty singletons, so those must exist by then. Update then moves and
 * rotates the arrow each frame until game over. While the target is more than 200 units away, it
 * plays the arrow's animation at most once every three seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class DestinationPointer : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy; only the most recently awakened
    /// instance is reachable through it.
    /// </summary>
    public static DestinationPointer instance;

    public Transform target;
    public RectTransform arrowRect;
    private Image arrowImage;

    private Transform myTransform;
    Quaternion desiredRotation = Quaternion.identity;
    Vector2 WorldObject_ScreenPosition = Vector2.zero;
    private RectTransform CanvasRect;
    private const float blinkDelay = 3;
    float startBlinkTime = 0;
    Animation arrowAnimation;
    int signCounter;
    public Camera mainCamera;
    
    private void Awake()
    {
        instance = this;
        signCounter = 0;
        mainCamera = Camera.main;
    }

    void Start()
    {
        myTransform = transform;
        arrowRect = HudScreen.instance.arrowRect;
        arrowImage = arrowRect.GetComponent<Image>();
        CanvasRect = DamageReceiver.instance.CanvasRect;
        if (LevelProperty.instance)
        {
            target = LevelProperty.instance.destinationTarget;
        }
        arrowAnimation = arrowImage.gameObject.GetComponent<Animation>();
    }

    void Update()
    {
        if (Game.gameState == GameState.GameOver)
            return;

        if (target)
        {
            if (signCounter % 30 == 0)
            {
                signCounter = 0;
            }
            Vector3 selfScreenPoint = mainCamera.WorldToScreenPoint(myTransform.position);
            Vector3 targetScreenPoint = mainCamera.WorldToScreenPoint(target.position);
            Vector3 viewportPos = mainCamera.WorldToViewportPoint(myTransform.position);
            // Turns viewport coordinates (0..1) into an anchored position measured from the canvas
            // centre; for example, viewport x 0.75 on an 800-wide canvas gives 0.75*800 - 400 =
            // 200.
            WorldObject_ScreenPosition = new Vector2(((viewportPos.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
                                                        ((viewportPos.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
            arrowRect.anchoredPosition = WorldObject_ScreenPosition;

            Vector3 distVector = target.position - myTransform.position;
            // Zeroing the height keeps the angle purely horizontal, so a target above or below
            // this object does not change the arrow's turn.
            distVector.y = 0;

            Vector3 targetDirection = distVector;
            Vector3 cameraForward = new Vector3(mainCamera.gameObject.transform.forward.x, 0, mainCamera.gameObject.transform.forward.z);

            // Vector3.Angle is unsigned (0..180), so the sign of the cross product's y component
            // decides which side of the camera's flattened forward the target lies on, giving a
            // signed angle.
            float finAngle = Vector3.Angle(targetDirection, cameraForward);
            float crossAngle = Vector3.Cross(targetDirection, cameraForward).y;
            float sign = Mathf.Sign(crossAngle);

            float xnSign = Mathf.Sign(targetScreenPoint.x - selfScreenPoint.x);

            // The signed angle gets a fixed 90-degree offset and a 50-degree tilt; for example, a
            // target 30 degrees off with sign +1 gives a z rotation of 120.
            desiredRotation = Quaternion.Euler(50, 0, finAngle * sign + 90);
            arrowRect.transform.rotation = desiredRotation;

            // startBlinkTime gates replays: after a play, the next one can come only blinkDelay (3
            // s) later.
            if(distVector.magnitude > 200 && Time.time > startBlinkTime)
            {
                if(arrowAnimation)
                    arrowAnimation.Play();

                startBlinkTime = Time.time + blinkDelay;
            }
        }
    }


    void FadeInFadeOutArrow(float alphaValue, float fadeSpeed = 6.0f)
    {
        Color arrowColor = arrowImage.color;
        // Moves alpha toward the goal by at most deltaTime*fadeSpeed per call, so at 60 fps with
        // the default speed one call changes alpha by 0.1.
        arrowColor.a = Mathf.MoveTowards(arrowColor.a, alphaValue, Time.deltaTime * fadeSpeed);
        arrowImage.color = arrowColor;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
