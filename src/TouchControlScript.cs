using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TouchControlScript : MonoBehaviour {

    private Rect leftRect, rightRect;
    public Vector2 buttonScale;
    public string axisNamebrake = "Brake";
    public string axisNameacc = "Accel";
    public string axisNameSteer = "Horizontal";
    private CrossPlatformInputManager.VirtualAxis m_Axisbrake;
    private CrossPlatformInputManager.VirtualAxis m_Axisacc;
    private CrossPlatformInputManager.VirtualAxis m_AxisHorizontal;
    public  float yOffset = 0.9f;
    public  float sensitivity = 1f;
    // Use this for initialization
    void Start () {
        // Both halves cover only the bottom yOffset share of the screen, 90% by default, since
        // touch y starts at the bottom; the top strip is left out.
        leftRect = new Rect(0, 0, Screen.width * .5f, Screen.height * yOffset);
        rightRect = new Rect(Screen.width * .5f, 0, Screen.width * .5f, Screen.height * yOffset);
    }
	
	// Update is called once per frame
	void Update () {
        // GameOver is already covered by the Running check below.
        if (Game.gameState == GameState.GameOver) return;
        if (Game.gameState != GameState.Running) return;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){

                if (leftRect.Contains(touch.position)){
                    // With sensitivity 1 the value reaches 1 on the first frame of a touch.
                    m_Axisbrake.Update(Mathf.MoveTowards(m_Axisbrake.GetValue, 1, sensitivity));
                    // Logs through the error channel every frame while a half of the screen is
                    // held.
                    Debug.LogError("brake input" + m_Axisbrake.GetValue);
                } else {
                    m_Axisbrake.Update(0);
                }


                if (rightRect.Contains(touch.position)){
                    m_Axisacc.Update(Mathf.MoveTowards(m_Axisacc.GetValue, 1, sensitivity));
                    Debug.LogError("Acc input" + m_Axisacc.GetValue);
                } else {
                    m_Axisacc.Update(0);
                }
            }

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // Any ending or cancelled touch zeroes both axes, even if another finger still
                // holds the other half.
                m_Axisbrake.Update(0);
                m_Axisacc.Update(0);
            }

            Debug.Log("Acc input" + m_Axisacc.GetValue);
        }


        // The horizontal axis follows the device's sideways tilt every frame, whether or not the
        // screen is touched.
        m_AxisHorizontal.Update(Input.acceleration.x * 1f);

    }

    private void OnEnable()
    {
        // create new axes based on axes names
        // check if it already exists before creating a new one

        if (!CrossPlatformInputManager.AxisExists(axisNamebrake))
        {
            // if it does not exist, create a new one
            m_Axisbrake = new CrossPlatformInputManager.VirtualAxis(axisNamebrake);
            CrossPlatformInputManager.RegisterVirtualAxis(m_Axisbrake);
        }
        else
        {
            // if it does exist, find the reference to it
            m_Axisbrake = CrossPlatformInputManager.VirtualAxisReference(axisNamebrake);
        }

        // check if it already exists before creating a new one
        if (!CrossPlatformInputManager.AxisExists(axisNameacc))
        {
            // if it does not exist, create a new one
            m_Axisacc = new CrossPlatformInputManager.VirtualAxis(axisNameacc);
            CrossPlatformInputManager.RegisterVirtualAxis(m_Axisacc);
        }
        else
        {
            // if it does exist, find the reference to it
            m_Axisacc = CrossPlatformInputManager.VirtualAxisReference(axisNameacc);
        }

        // check if it already exists before creating a new one
        if (!CrossPlatformInputManager.AxisExists(axisNameSteer))
        {
            // if it does not exist, create a new one
            m_AxisHorizontal = new CrossPlatformInputManager.VirtualAxis(axisNameSteer);
            CrossPlatformInputManager.RegisterVirtualAxis(m_AxisHorizontal);
        }
        else
        {
            // if it does exist, find the reference to it
            m_AxisHorizontal = CrossPlatformInputManager.VirtualAxisReference(axisNameSteer);
        }
    }

    private void OnDisable()
    {
        // Removing on disable unregisters the axis even when another component registered it
        // first.
        m_Axisbrake.Remove();
        m_Axisacc.Remove();
        m_AxisHorizontal.Remove();
    }
}
