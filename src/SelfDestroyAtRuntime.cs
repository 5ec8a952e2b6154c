/*
 * Removes its own GameObject when Start first runs, so the object appears in the editor but not
 * during play.
 */
using UnityEngine;

public class SelfDestroyAtRuntime : MonoBehaviour {

	void Start () {
		Destroy(this.gameObject);
	}
}
