using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the aim updates while the scene is being edited.
/// </summary>
[ExecuteInEditMode]
public class AimAt : MonoBehaviour {
		
	[SerializeField] private Transform _target;
	private Transform t;
	
	private void Start() {
		t = transform;
	}
	
	private void Update() {
		t.LookAt(_target);
	}
}
