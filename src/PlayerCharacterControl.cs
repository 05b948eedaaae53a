/*
 * Turns and moves the character from a world-space move vector and feeds the Animator's Forward
 * and Turn parameters. Move converts the input into local turn and forward amounts and turns
 * faster when moving forward. It translates the character only while the animator is in a walk or
 * run state, using the rage speed when rage is on.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerCharacterControl : MonoBehaviour
{
    [SerializeField] float m_MovingTurnSpeed = 360;
    [SerializeField] float m_StationaryTurnSpeed = 180;
    [SerializeField] float m_Speed = 1.0f;
    [SerializeField] float m_RageSpeed = 10f;
    [SerializeField] float m_GroundCheckDistance = 0.1f;
    Rigidbody m_Rigidbody;
    Animator m_Animator;
    float m_TurnAmount;
    float m_ForwardAmount;
    Vector3 m_GroundNormal;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        // Rotation is frozen so physics cannot tip the body, and only the script turns it.
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }


    public void Move(Vector3 move, bool rageOn)
    {
        // Inputs longer than 1 are scaled down to length 1; shorter ones keep their length as a
        // speed factor.
        if (move.magnitude > 1f) move.Normalize();
        move = transform.InverseTransformDirection(move);
        move = Vector3.ProjectOnPlane(move, m_GroundNormal);
        // Turn is in radians: a move straight to the local right gives atan2(1, 0) = 1.57.
        m_TurnAmount = Mathf.Atan2(move.x, move.z);
        m_ForwardAmount = move.z;
        // Backward input is dropped, so the character turns in place instead of walking back.
        if (m_ForwardAmount < 0)
        {
            Debug.Log("going back " + m_ForwardAmount.ToString());
            m_ForwardAmount = 0;
        }

        ApplyExtraTurnRotation();

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("WalkLoop") || 
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("WalkStart") || 
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("UltimateRunLoop")
        ){
            float speed = m_Speed;
            if (rageOn)
            {
                speed = m_RageSpeed;
            }
            // The move is already in local space, which matches Translate's default local space.
            transform.Translate(move * Time.deltaTime * speed);
        }

        UpdateAnimator(move);

    }

    void UpdateAnimator(Vector3 move)
    {
        // Both parameters are damped over 0.1 seconds.
        m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
        m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);

    }

    void ApplyExtraTurnRotation()
    {
        // With the default speeds and forward 0, the turn speed is 180, so the 1.57 turn above
        // rotates about 283 degrees per second.
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    void CheckGroundStatus()
    {
        RaycastHit hitInfo;
        // 0.1f is a small offset to start the ray from inside the character
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance))
        {
            // A hit within the check distance supplies the surface normal and enables root motion;
            // otherwise the ground is treated as flat and root motion is off.
            m_GroundNormal = hitInfo.normal;
            m_Animator.applyRootMotion = true;
        }
        else
        {
            m_GroundNormal = Vector3.up;
            m_Animator.applyRootMotion = false;
        }
    }
}
