/*
 * Hides a blob at Start and caches its child rigidbodies. ShowBlob reactivates the blob at this
 * object's position, clears the velocities of every cached rigidbody and adds a SpringJoint to its
 * Anchor child.
 */
using UnityEngine;

public class SmashBlob : MonoBehaviour
{
    [SerializeField]
    private GameObject blob;

    private Rigidbody[] rb;

	// Use this for initialization
	void Start ()
	{
	    blob.SetActive(false);
	    rb = blob.GetComponentsInChildren<Rigidbody>();
	}
	
    void ShowBlob()
    {
        blob.SetActive(true);
        blob.transform.position = transform.position;

        // Clears motion left over from before the blob was hidden.
        foreach (Rigidbody i in rb)
        {
            i.velocity = Vector3.zero;
            i.angularVelocity = Vector3.zero;            
        }

        blob.transform.FindChild("Anchor").AddComponent<SpringJoint>();
    }	
	


}
