using UnityEngine;
using System.Collections;

public class ObjectDestroyer : MonoBehaviour
{
	
    void Start()
    {

    }

    void OnTriggerStay(Collider hit)
    {
        if (hit.gameObject.tag == "ToBeDestroyed" || hit.gameObject.tag == "DestroyedByPower")
        {
            StartCoroutine(DestroyObject(hit.gameObject));
        }
    }

    IEnumerator DestroyObject(GameObject hit)
    {
        // Waiting one physics step lets other trigger callbacks this step run before removal; the
        // null check covers objects already destroyed meanwhile, and the retag makes the other
        // waits for the same object skip it, so it is counted once.
        yield return new WaitForFixedUpdate();
        if (hit != null && hit.tag != "Untagged")
        {
            hit.tag = "Untagged";
            Destroy(hit.gameObject);
            // Lowers the shared count so new obstacles can spawn.
            ObstacleSpawner.g_iObstaclePresent--;
        }
    }
    // Update is called once per frame
	void Update () {
	}
}
