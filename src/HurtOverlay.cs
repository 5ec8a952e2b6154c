/*
 * Holds a UI Image set in the inspector and exposes it read-only as OverlayImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class HurtOverlay : MonoBehaviour {

	[SerializeField]
	private Image _hurtOverlayImage;

	public Image OverlayImage {
		get { return _hurtOverlayImage; }
	}
}
