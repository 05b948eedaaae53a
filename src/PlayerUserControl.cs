using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


[RequireComponent(typeof(PlayerColliderScript))]
[RequireComponent(typeof(PlayerCharacterControl))]

public class PlayerUserControl : MonoBehaviour {
    private PlayerCharacterControl m_Character; // A reference to the character control on the object
    private PlayerColliderScript m_ColliderScript;
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;
    private Vector3 groundDirection;



    private bool rageKeyDown = false;

    public bool leftButtonPressed = false;
    public bool rightButtonPressed = false;

    // Use this for initialization
    private void Start() {
        // get the transform of the main camera
        if (Camera.main != null) {
            m_Cam = Camera.main.transform;
        } else {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
        }

        m_Character = GetComponent<PlayerCharacterControl>();
        m_ColliderScript = GetComponent<PlayerColliderScript>();

        groundDirection = new Vector3(1f, 0, 1f);
    }

    // Fixed update is called in sync with physics
    private void FixedUpdate() {
        // While paused, no input is read and Move is not called, so the character gets no
        // steering.
        if (PritaLor.GameManager.gm.pauseMode) {
            return;
        }

        // read inputs
        float h = CrossPlatformInputManager.GetAxis("Horizontal");

        // A moving first touch replaces the axis value with its horizontal drag scaled by 0.1. A
        // still touch keeps the axis value.
        if (Input.touchCount > 0) {
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Moved) {
                h = touch.deltaPosition.x * 0.1f;
            }
        }


        // The R key fires GoRage only once per press. rageKeyDown must clear on release before the
        // next press counts.
        bool rage = Input.GetKey(KeyCode.R);

        // The on-screen buttons add to h after the touch value, so h can exceed ±1.
        if (leftButtonPressed) {
            h -= 1;
        }
        if (rightButtonPressed) {
            h += 1;
        }

        if (rage) {
            if (!rageKeyDown) {
                rageKeyDown = true;
                m_ColliderScript.GoRage();
            }
        } else if (rageKeyDown) {
            rageKeyDown = false;
        }


        // calculate move direction to pass to character
        if (m_Cam != null) {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, groundDirection).normalized;
            // Forward speed is always 1, so the character keeps running and h only steers
            // sideways. If there is no camera, m_Move stays zero.
            m_Move = 1f * m_CamForward + h * m_Cam.right;
        }
        
        if(Input.GetKey(KeyCode.LeftShift)) {
            m_Move *= 0.5f;
        }

        // pass all parameters to the character control script
        m_Character.Move(m_Move, m_ColliderScript.rageTime > 0f);
    }


    public void OnLeftButtonDown() {
        leftButtonPressed = true;
    }

    public void OnLeftButtonUp() {
        leftButtonPressed = false;
    }

    public void OnRightButtonDown() {
        rightButtonPressed = true;
    }

    public void OnRightButtonUp() {
        rightButtonPressed = false;
    }

    public void OnRageButtonClick() {
        m_ColliderScript.GoRage();
    }
}
