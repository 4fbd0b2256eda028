/*
 * Sends the player to the exit point of another, randomly chosen teleport when the player enters
 * its trigger. The destination is then blocked: canEnter is cleared and its capsule collider is
 * made solid, so arriving does not teleport the player again. UpdateActivator reopens it after
 * reactivateTimer seconds. Each teleport registers in TeleportsController's static list in Start
 * and hides its exit marker in Awake.
 */
using UnityEngine;

public class Teleport : MonoBehaviour {

    public bool canEnter = true;
    public float reactivateTimer = 0.1f;

    public Transform exitPoint;

    private float activatorTimer = 0;

    void Awake()
    {
        exitPoint.GetComponent<Renderer>().enabled = false;
    }

    // Use this for initialization
    void Start () {
        TeleportsController.teleports.Add(this);
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateActivator();
    }

    void UpdateActivator ()
    {
        if(canEnter == false)
        {
            activatorTimer += Time.deltaTime;
            
            if(activatorTimer >= reactivateTimer)
            {
                canEnter = true;
                GetComponent<CapsuleCollider>().isTrigger = true;
                activatorTimer = 0;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && canEnter)
        {
            Teleport newExitPoint = TeleportsController.GetRandomTeleport(this);
            col.transform.position = newExitPoint.exitPoint.position;
            col.transform.rotation = newExitPoint.exitPoint.rotation;
            newExitPoint.canEnter = false;
            newExitPoint.GetComponent<CapsuleCollider>().isTrigger = false;
        }
    }

}
