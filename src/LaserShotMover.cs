/*
 * Moves a shot forward in local space at 10 units per second. When it enters a trigger tagged
 * Building, it damages that building by 0.5 and spawns an explosion that is removed after two
 * seconds.
 */
using UnityEngine;

public class LaserShotMover : MonoBehaviour
{
    public GameObject explosion;

    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * 10 );
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Building")
        {
            BuildingController buildingController = collision.gameObject.GetComponent<BuildingController>();
            buildingController.HandleUpdate(0.5f, new Vector3(0, 0, 0));
            var explo = Instantiate(explosion);
            explo.transform.position = transform.position;
            Destroy(explo, 2f);
        }
    }
}
