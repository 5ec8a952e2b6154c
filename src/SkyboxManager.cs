/*
 * Pushes a stored ambient colour, skybox material and fog setup into RenderSettings every frame
 * while in play mode and enabled. Start decides whether this manager stays enabled when several
 * managers exist or gravity is zero. CopyCurrentSceneSettings does the reverse and pulls the
 * current RenderSettings into the fields, so a scene's look can be captured in the editor and
 * reapplied at runtime.
 */
using UnityEngine;

/// <summary>
/// The component also runs in edit mode, but Update checks Application.isPlaying, so RenderSettings
/// are only written during play.
/// </summary>
[ExecuteInEditMode]
public class SkyboxManager : MonoBehaviour {
	
	public bool EnableManager = true;
	
	[SerializeField]
	private bool overrideExistingSkyboxManager;
	[SerializeField]
	private Color ambCol;
	[SerializeField]
	private Material skyBox;
	[SerializeField]
	private bool fog;
	[SerializeField]
	private Color fogColour;
	[SerializeField]
	private float fogStart;
	[SerializeField]
	private float fogEnd;
	[SerializeField]
	private bool disableIfZeroG = true;
	
	/// <summary>
	/// The attribute refers to CopyCurrentSceneSettings by its string name, so renaming that method
	/// means updating this string.
	/// </summary>
	[ExposedMethod("CopyCurrentSceneSettings")]
	public string copyCurrentSceneSettings = "Copy current skybox settings";
	
	void Start() {
		SkyboxManager[] skyboxManagers = FindObjectsOfType<SkyboxManager>();
		// When several managers exist, either this one disables the others or it disables itself
		// when another overrides or has a lower instance ID. If two of them both override, they
		// switch each other off.
		if(skyboxManagers.Length > 1) {
			Debug.LogWarning("Existing skybox manager exists!", skyboxManagers[0]);
			if(overrideExistingSkyboxManager) {
				foreach(SkyboxManager skyboxManager in skyboxManagers) {
					if(skyboxManager != this) {
						skyboxManager.EnableManager = false;
					}
				}
			} else {
				foreach(SkyboxManager skyboxManager in skyboxManagers) {
					if(skyboxManager != this && (skyboxManager.overrideExistingSkyboxManager || skyboxManager.GetInstanceID() < GetInstanceID())) {
						EnableManager = false;
					}
				}
			}
		}
		
		// This check runs after the duplicate handling, so a zero-gravity scene also disables a
		// manager that has just switched the others off, and then no manager applies settings.
		if(disableIfZeroG && Physics.gravity == Vector3.zero)
		{
			EnableManager = false;
		}
	}

	void Update() {
		// EnableManager is public and other managers' Start can clear it, so it is checked again
		// every frame.
		if(EnableManager && Application.isPlaying) {
			RenderSettings.ambientSkyColor = ambCol;
			RenderSettings.skybox = skyBox;
			RenderSettings.fog = fog;
			RenderSettings.fogColor = fogColour;
			RenderSettings.fogStartDistance = fogStart;
			RenderSettings.fogEndDistance = fogEnd;
		}
	}
	
	void CopyCurrentSceneSettings() {
		ambCol = RenderSettings.ambientSkyColor;
		skyBox = RenderSettings.skybox;
		fog = RenderSettings.fog;
		fogColour = RenderSettings.fogColor;
		fogStart = RenderSettings.fogStartDistance;
		fogEnd = RenderSettings.fogEndDistance;
	}
}
