using UnityEngine;

public class AttachFireworks : MonoBehaviour {

	[SerializeField]
	private GameObject _firework;
	
	private Rigidbody[] childRB;


	// Use this for initialization
	void Start () {
		childRB = GetComponentsInChildren<Rigidbody>(); 
		// One firework goes on each rigidbody on this object or its children, parented so it
		// follows that body.
		foreach(Rigidbody rb in childRB)
		{
			GameObject firework = Instantiate(_firework, rb.transform.position, Quaternion.identity) as GameObject;
			firework.transform.parent = rb.transform;
		}
	}
}
