/*
 * Drives the camera move at level start and the closing move at level end. Awake and Start shorten
 * the far clip and fog, place the rig relative to the car start point and enable CameraControl.
 * While canMove is set, Update shrinks the follow distance as the rig gets farther from the start.
 * Past 20 units it calls StopCameraAnimation, which raises OnLevelStartAnimationComplete, starts
 * the game or the tutorial and disables this component. GameOverAnimation re-enables the component
 * so it glides toward the car, raising OnLevelSuccessAnimationFinish on arrival.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GameplayCameraAnimation : MonoBehaviour
{
    public static GameplayCameraAnimation instance;
    public Transform target;
    public Transform cam;
    public bool canMove;
    public float speed = 5;
    public Vector3 rotationVec = Vector3.up;

    //cycle vars
    Vector3 imaginaryPosition;
    bool gameOverAnimation;
    Transform myTransform;

    private CameraControl mCameraControl;
    Vector3 initPos;

    public delegate void OnAnimationFinish();
    /// <summary>
    /// These events are static, so handlers stay attached across instances unless they are removed.
    /// </summary>
    public static event OnAnimationFinish OnLevelStartAnimationComplete;
    public static event OnAnimationFinish OnLevelSuccessAnimationFinish;

    void Awake()
    {
        instance = this;
        Camera.main.farClipPlane = 120;
        RenderSettings.fogStartDistance = 110;
        RenderSettings.fogEndDistance = 120;
    }

    // Use this for initialization
    void Start()
    {
        // TransformPoint uses the start point's local axes, so the rig sits 3.75 up and 4.5 along
        // its negative forward axis whatever the start heading.
        imaginaryPosition = LevelProperty.instance.carStartPosition.TransformPoint(0, 3.75f, -4.5f);
        transform.position = imaginaryPosition;
        target = HeroCarProperty.instance.transform;

        myTransform = transform;
        mCameraControl = GetComponent<CameraControl>();
        mCameraControl.enabled = true;
        Camera.main.farClipPlane = 120;

        mCameraControl.distance = 10;
        
        initPos = transform.position;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        if (Game.deathByWater)
            return;

        // A zero deltaTime, as with a time scale of 0, skips the frame so nothing moves.
        if (Time.deltaTime == 0)
            return;

        if (gameOverAnimation)
        {
            Vector3 hiddenPos = target.TransformPoint(0, 3, -5);
            myTransform.position = Vector3.MoveTowards(myTransform.position, hiddenPos, Time.deltaTime * 15);
            cam.LookAt(target.position);

            // Exact equality works because MoveTowards lands exactly on the goal once it is within
            // one step.
            if (myTransform.position == hiddenPos)
            {
                if (OnLevelSuccessAnimationFinish != null) {
                    OnLevelSuccessAnimationFinish();
                }
                gameOverAnimation = false;
            }
        }

        if (!canMove)
        {
            return;
        }    

        var pos = Vector3.zero;

        pos.x = transform.position.x - LevelProperty.instance.carStartPosition.position.x;
        pos.z = transform.position.z - LevelProperty.instance.carStartPosition.position.z;

        // Squared horizontal distance: 10 units away gives 100, so the follow distance becomes 10
        // - 1 = 9, and the 400 cutoff below means 20 units.
        float magnitude = Vector3.SqrMagnitude(pos);

        mCameraControl.distance = 10 - (magnitude * 0.01f);

        if (magnitude > 400)
        {
            mCameraControl.distance = 6;
            StopCameraAnimation();
            // Outside car mode the camera switches to following the helicopter, with its own
            // distance, height and pitch.
            if (!Game.isCarMode)
            {
                mCameraControl.target = HelicopterMovement.instance.transform;
                mCameraControl.distance = 10;
                mCameraControl.height = 15;
                cam.transform.localRotation = Quaternion.Euler(35, 0, 0);
                mCameraControl.target.gameObject.SetActive(true);
            }
        }
    }

    internal void StopCameraAnimation()
    {
        if (OnLevelStartAnimationComplete != null)
        {
            OnLevelStartAnimationComplete();
        }

        // The tutorial screen appears only if it has not been shown yet and Windows 10 touch
        // interaction mode is on; otherwise the game starts at once.
        if (Game.tutorialAlertDisplayed == 0 && CrossPlatformInputManager.IsWindows10UserInteractionModeTouch)
            ScreenHandlerGameplay.instance.EnableTutorialScreen();
        else
            GameManager.instance.StartGame();

        if (LevelProperty.instance.copStartGroup)
        {
            LevelProperty.instance.copStartGroup.SetActive(false);
        }
        canMove = false;
        Camera.main.farClipPlane = 120;
        cam.transform.localRotation = Quaternion.identity;
        // Disabling stops Update until GameOverAnimation enables the component again.
        this.enabled = false;
    }

    internal void GameOverAnimation()
    {
        // CameraControl is switched off so it does not compete with the scripted move in Update.
        GetComponent<CameraControl>().enabled = false;
        gameOverAnimation = true;
        this.enabled = true;
        ScreenHandlerGameplay.instance.EnableDialogueScreen();
        DialogueScreen.instance.panelTweenScript.PlayReverse();
        DialogueScreen.instance.skipText.SetActive(false);
        DialogueScreen.instance.StartLevelEndDialogue();

        cam.transform.forward = target.forward;
    }
}
