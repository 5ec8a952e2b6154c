/*
 * Each frame, picks the nearest tutorial note volume the bread is inside and, if its target is
 * near the screen, points the depth-of-field focus at it. Otherwise focus returns to the bread's
 * root body.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBread : MonoBehaviour
{
	public BreadModel Model;

	private TutorialNoteVolume _activeNodeVolume;
	private readonly List<TutorialNoteVolume> _noteVolumes = new List<TutorialNoteVolume>();

	public TutorialNoteVolume ActiveNodeVolume
	{
		get { return _activeNodeVolume; }
		set
		{
			_activeNodeVolume = value;
			ZenriVik.LTGame.Instance.DoFTarget.Target = value != null ? value.DepthOfFieldTarget : Model.RootRigidbody.transform;
		}
	}

	private void Start()
	{
		// Only volumes present when Start runs are tracked.
		_noteVolumes.AddRange(FindObjectsOfType<TutorialNoteVolume>());
	}

	private void Update()
	{
		List<TutorialNoteVolume> occupied = _noteVolumes.FindAll(volume => volume.ContainsPlayerBread);
		if (occupied.Count == 0)
		{
			ActiveNodeVolume = null;
		}
		else
		{
			occupied.Sort((volume, noteVolume) =>
				GameExtensions.DistanceTo(volume.transform.position, Model.RootRigidbody.transform.position)
					.CompareTo(GameExtensions.DistanceTo(noteVolume.transform.position, Model.RootRigidbody.transform.position)));

			TutorialNoteVolume closest = occupied[0];
			Vector3 viewportPoint = Camera.main.WorldToViewportPoint(closest.DepthOfFieldTarget.position);
			// The bounds reach 0.2 beyond each screen edge, so a viewport x of 1.1 still counts
			// but 1.3 does not.
			bool isOnScreen = viewportPoint.x > -0.2f && viewportPoint.x < 1.2f && viewportPoint.y > -0.2f && viewportPoint.y < 1.2f;
			ActiveNodeVolume = isOnScreen ? closest : null;
		}
	}
}
