/*
 * Drives the player automatically by pressing the left and right buttons of PlayerUserControl.
 * Every aiTimeTick seconds it replaces a missing or destroyed target, preferring the near list
 * over the far one, and then steers toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAIControl : MonoBehaviour
{
    private PlayerUserControl control;
    public GameObject target = null;    // Target to destroy
    public float angle = 0f;            // Angle to target
    public List<GameObject> nearObjects;
    public List<GameObject> farObjects;
    public float aiTimeTick = 0.5f;

    void Start()
    {
        control = GetComponent<PlayerUserControl>();
        var colliders = GetComponentsInChildren<AICollider>();
        // Uses the first two AICollider children in hierarchy order as near and far; the lists are
        // shared by reference, so later changes to them are seen here.
        nearObjects = colliders[0].objects;
        farObjects = colliders[1].objects;
        StartCoroutine(UpdatePlayerMovement());
    }

    IEnumerator UpdatePlayerMovement()
    {
        while (true)
        {
            // The wait also comes before the first decision, so nothing steers during the first
            // tick.
            yield return new WaitForSeconds(aiTimeTick);

            if (target == null || target.GetComponent<BuildingController>().IsAlive() == false)
            {
                FindNewTarget();
            }

            if (target != null)
            {
                FollowTarget();
            }
        }
    }

    void FindNewTarget()
    {
        if (nearObjects.Count > 0)
        {
            target = nearObjects[0];
        }
        else if (farObjects.Count > 0)
        {
            target = farObjects[0];
        }
        else
        {
            target = null;
            Debug.Log("AI: no target to set");
        }
        if (target != null)
        {
            Debug.Log("New target:" + target.name);
        }
    }

    void FollowTarget()
    {
        Vector3 targetVector = (target.transform.position - transform.position).normalized;
        // A positive angle means the target lies to the right when seen from above.
        angle = Vector3.SignedAngle(transform.forward, targetVector, Vector3.up);

        // Right is pressed above 30 degrees and released below 10, and left mirrors this at -30
        // and -10. Between these limits the previous state holds, so an angle of 20 after 35 keeps
        // right pressed.
        if (angle < 10f)
        {
            control.rightButtonPressed = false;
        }

        if (angle > 30f)
        {
            control.rightButtonPressed = true;
        }

        if (angle > -10f)
        {
            control.leftButtonPressed = false;
        }

        if (angle < -30f)
        {
            control.leftButtonPressed = true;
        }
    }
}
