/*
 * Hides the child named Leaf_Collider at Start and shows it again when a joint on this object
 * breaks.
 */
using UnityEngine;

public class OnBreakEnableCollision : MonoBehaviour
{

    private GameObject leafCollider;

	void Start ()
	{
	    leafCollider = transform.FindChild("Leaf_Collider").gameObject;
	    leafCollider.SetActive(false);

	}

    //do this when joint breaks
    void OnJointBreak(float breakforce)
    {
        leafCollider.SetActive(true);
    }

}
