/*
 * Keeps a list of objects tagged "Building" that are inside a trigger sphere whose radius comes
 * from the radius field at start. Dead buildings are purged on each entry, and objects are removed
 * when they exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AICollider : MonoBehaviour {

	public List<GameObject> objects;

	public float radius = 5f;

	void Start () {
		SphereCollider myCollider =  GetComponent<SphereCollider>();
		myCollider.radius = radius;

	}


	void OnTriggerEnter(Collider other)
	{
		PurgeDeadObjects();

		if (other.gameObject.tag == "Building")
			objects.Add(other.gameObject);
	}

	void OnTriggerExit(Collider other)
	{
		objects.Remove(other.gameObject);
	}
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, radius);
	}

	void PurgeDeadObjects()
	{
		// Every listed object must carry a BuildingController, because its IsAlive result decides
		// removal.
		objects.RemoveAll((x) => !x.GetComponent<BuildingController>().IsAlive());
	}
}
