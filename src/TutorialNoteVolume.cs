/*
 * Trigger volume that flags when a collider of a bread carrying TutorialBread enters or leaves it,
 * for TutorialBread to read each frame.
 */
using UnityEngine;

public class TutorialNoteVolume : MonoBehaviour
{
	public bool ContainsPlayerBread = false;
	public Transform DepthOfFieldTarget;

	private void OnTriggerEnter(Collider collider)
	{
		BreadBody breadBody = BreadBody.Find(collider);
		if (breadBody != null)
		{
			// Breads without TutorialBread on their controller leave the flag untouched.
			TutorialBread tutorialBread = breadBody.Controller.GetComponent<TutorialBread>();
			if (tutorialBread != null)
			{
				ContainsPlayerBread = true;
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		BreadBody breadBody = BreadBody.Find(collider);
		if (breadBody != null)
		{
			TutorialBread tutorialBread = breadBody.Controller.GetComponent<TutorialBread>();
			if (tutorialBread != null)
			{
				ContainsPlayerBread = false;
			}
		}
	}
}
