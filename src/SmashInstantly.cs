/*
 * Replaces the object with a pre-broken prefab the first time a collider on the Toast layer hits
 * it. It plays an optional 3D sound at the hitter and pushes the prefab's rigidbodies outward from
 * that point.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class SmashInstantly : MonoBehaviour {

	[SerializeField]
	private GameObject smashedPrefab;
	[SerializeField]
	private string _maSoundFile;
	[SerializeField]
	private float _smashScalar = 1f;
	[SerializeField]
	private float _explosionRadius = 1f;

	Collision smasher;
	bool smashed;

	void OnCollisionEnter(Collision other) {

		// smashed stops a second contact from spawning another prefab before Destroy takes effect
		// at the end of the frame.
		if(!smashed && other.gameObject.layer == LayerMask.NameToLayer("Toast")) {
			smashed = true;
			smasher = other;
			Smash();
		}
	}

	/// <summary>
	/// Expects OnCollisionEnter to have set smasher first, because both the sound position and the
	/// explosion origin come from it.
	/// </summary>
	public void Smash() {
		
		GameObject go = Instantiate(smashedPrefab, transform.position, transform.rotation) as GameObject;
		if(_maSoundFile != string.Empty)
		{
			IAudioHandle audioHandle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_maSoundFile, smasher.transform.position);
			if(!audioHandle.Active)
			{
                Debug.LogWarning("Couldn't find smash sound for \"" + gameObject.name + "\"");
			}
		}


		foreach(Rigidbody rb in go.GetComponentsInChildren<Rigidbody>()) {
			rb.AddExplosionForce(_smashScalar, smasher.transform.position, _explosionRadius);
		}
		Destroy(gameObject);
	}
}
