/*
 * Scene component for one playable level: Awake takes the bread controller from the assigned
 * PlayableBread, and Start, in play mode only, adds persistence and pooling components and streams
 * in a separate venue scene. While the venue loads, the rigidbodies that were not kinematic are
 * frozen, and the same bodies are released in the load callback. AquireControl, ResumeControl and
 * StartLevel blend the master camera to the bread's camera, RelinquishControl hides the stats bar
 * and deactivates the level, and unloading the level also unloads its venue.
 */
using UnityEngine;
using System;
using Engine;
using ZenriVik;
using ZenriVik.Services;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(SceneReference))]
[RequireComponent(typeof(LTCoreLoader))]
public class Level : global::Scene
{
	[HideInInspector]
	public EntityPool Entities;

	public PlayableBread PlayableBread;
	[HideInInspector]
	public BreadControl Bread;

	[SerializeField]
	private SceneReference _venueScene;

	public LTVenue Venue;
	public LTGameMode GameMode;

	public SceneReference VenueScene
	{
		get
		{
			return _venueScene;
		}
	}

	public void RelinquishControl()
	{
		LTGame.Instance.HUDView.StatsBar.Hide();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Throws before activating the object when Awake found no bread or the bread has no camera.
	/// </summary>
	public virtual void AquireControl()
	{
		if(Bread == null || Bread.Camera == null)
			throw new MissingReferenceException("Bread.Camera");

		gameObject.SetActive(true);
		var dir = LTGame.Instance.MasterCamera;
		dir.Transition(Bread.Camera, Engine.StaticBlendFactor.Full);
	}
	public virtual void ResumeControl()
	{
		if(Bread == null || Bread.Camera == null)
			throw new MissingReferenceException("Bread.Camera");

		var dir = LTGame.Instance.MasterCamera;
		dir.Transition(Bread.Camera, Engine.StaticBlendFactor.Full);
	}

	/// <summary>
	/// Called when player hits start in timer start level.
	/// </summary>
	public virtual void StartLevel()
	{
		var dir = LTGame.Instance.MasterCamera;
		dir.Transition(Bread.Camera, Engine.StaticBlendFactor.Full);
	}

	/// <summary>
	/// Bread has to be set here, before any of the control methods run, because each of them reads
	/// Bread.Camera.
	/// </summary>
	void Awake()
	{
		if(!Application.isPlaying)
			return;

		Bread = PlayableBread.Bread;
	}

	void Start()
	{
		// The field is overwritten from the required SceneReference component before the play-mode
		// check.
		_venueScene = GetComponent<SceneReference>();

		if(!Application.isPlaying)
			return;

		gameObject.EnsureComponent<DontDestroyOnLoad>();
		gameObject.EnsureComponent<LTCoreLoader>();

		gameObject.EnsureComponent(ref Entities);

		// load venue scene if specified
		if ( (_venueScene != null) && ( _venueScene.enabled ) && (!string.IsNullOrEmpty(_venueScene.ScenePath) ) )
		{
			// If a scene for this venue path is already loaded, it is unloaded first so the venue
			// is not present twice after the load below.
			var vScene = Scene.FindMarkerByScenePath(_venueScene.ScenePath);

			if (vScene != null)
			{
				Debug.LogWarning("Attempting to load a level containing venue data. Reloading.  " + ScenePath);
				vScene.Unload();
			}

			// Freezing happens before the load starts; the returned collection holds only the
			// bodies this call changed, so bodies that were already kinematic stay kinematic
			// afterwards.
			var disabledRBs = SetNonKinematicRigidbodiesToKinematic();

			Load(() => {SetRigidbodiesToNonKinematic(disabledRBs);});
		}
	}
	private static void SetRigidbodiesToNonKinematic(ICollection<Rigidbody> rbs)
	{
		Debug.Log("Setting " + rbs.Count + " bodies to non-kinematic");
		// Bodies destroyed during the load compare equal to null in Unity and are skipped.
		foreach(var rb in rbs)
		{
			if(rb != null)
				rb.isKinematic = false;
		}
	}
	private static ICollection<Rigidbody> SetNonKinematicRigidbodiesToKinematic()
	{
		LinkedList<Rigidbody> bodiesSet = new LinkedList<Rigidbody>();
		var bodies = FindObjectsOfType<Rigidbody>();
		Debug.Log("Setting " + bodies.Length + " bodies to kinematic");
		foreach(var rb in bodies)
		{
			if(!rb.isKinematic)
			{
				rb.isKinematic = true;
				bodiesSet.AddLast(rb);
			}
		}
		return bodiesSet;
	}

	/// <summary>
	/// The venue scene is streamed separately from the level, so it has to be unloaded explicitly
	/// here.
	/// </summary>
	protected override void OnUnloading()
	{
		base.OnUnloading();

		if (_venueScene != null)
		{
			var vScene = Scene.FindMarkerByScenePath(_venueScene.ScenePath);
			if (vScene != null)
			{
				vScene.Unload();
			}
		}
	}

	/// <summary>
	/// SceneStreamer gets the scene name, while Start and OnUnloading look the venue up by its
	/// path.
	/// </summary>
	private void Load(Action callback)
	{
		if (_venueScene != null)
			SceneStreamer.Load(_venueScene.SceneName, scene =>  callback(), false, true);
	}
}
