/*
 * Turret logic run every frame: with no target, picks the first living Building-tagged collider
 * within radius 3 of its parent. With a target, it aims at it and spawns shot prefabs at most once
 * per cooldown of 0.2 s. When the target dies it is dropped, and the search runs again on the next
 * frame.
 */
using UnityEngine;
using System.Collections;

public class TurboLaser : MonoBehaviour {
    public GameObject shot;

    private WaitForSeconds delay;
    private GameObject target;
    private float lastShotTime;

    private float shotCooldown = 0.2f;

    private bool isShotReady = true;

	// Use this for initialization
	void Start () {
        lastShotTime = Time.time;
        delay = new WaitForSeconds(1f);
	}

    void Update() {
        // Re-arms only once more than shotCooldown seconds have passed since the last shot.
        if(!isShotReady && Time.time > lastShotTime + shotCooldown) {
            isShotReady = true;
        }
        if (target == null) {
            Collider[] hitColliders = Physics.OverlapSphere(transform.parent.position, 3);
            if (hitColliders.Length > 0) {

                for (int i = 0; i < hitColliders.Length; i++) {
                    // The tag is tested first, so GetComponent runs only on buildings; colliders
                    // are scanned in the order OverlapSphere returns them.
                    if (hitColliders[i].gameObject.tag == "Building" && hitColliders[i].gameObject.GetComponent<BuildingController>().IsAlive()) {
                        target = hitColliders[i].gameObject;
                        transform.LookAt(hitColliders[i].gameObject.GetComponent<BoxCollider>().center);
                        break;
                    }
                }

            }
        } else {

            // A dead target is cleared and this frame fires nothing; the next Update searches
            // again.
            if (!target.GetComponent<BuildingController>().IsAlive()) {
                target = null;
                return;
            }

            transform.LookAt(target.transform);
            Fire();
        }
    }

    void Fire() {
        if(!isShotReady) {
            return;
        }

        GameObject shotInstance = Instantiate(shot);
        shotInstance.transform.position = transform.position;
        shotInstance.transform.rotation = transform.rotation;
        Destroy(shotInstance, 2);   // remove shot object in 2 seconds

        // Stamping the time and clearing isShotReady starts the cooldown that Update checks.
        lastShotTime = Time.time;
        isShotReady = false;
    }

    /// <summary>
    /// Every second, searches radius 2, or radius 4 when that finds nothing, and fires once at the
    /// first Building-tagged collider, whether alive or not.
    /// </summary>
    IEnumerator CheckTarget() {
        while (true) {
            Collider[] hitColliders = Physics.OverlapSphere(transform.parent.position, 2);
            if (hitColliders.Length < 1) {
                hitColliders = Physics.OverlapSphere(this.transform.parent.position, 4);
            }

            for (int i = 0; i < hitColliders.Length; i++) {
                if (hitColliders[i].gameObject.tag == "Building") {
                    Debug.Log("Target locked: " + hitColliders[i].gameObject.name);
                    this.transform.LookAt(hitColliders[i].gameObject.transform);

                    Instantiate(shot, this.transform.position, this.transform.rotation);
                    break;
                }
            }

            yield return delay;
        }

    }


}
