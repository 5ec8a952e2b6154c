/*
 * Shows a captured image on a polaroid card driven by an Animator, and sends button clicks into
 * the screenshot and pause-menu flows. RevealAnimated stops any running reveal, drops the card in
 * with the new texture, holds it for _timeForImageToStayOnScreen seconds, then slides it out.
 * OnRecordClicked takes a shot with no preview, counts the click, and opens the sharing pause menu
 * 0.2 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZenriVik.Server.Analytics;

public class SnapshotPolaroidView : MonoBehaviour {
	[SerializeField]
	RawImage SnapshotImage;
	[SerializeField]
	Animator _polaroidAnimator;
	[SerializeField]
	Button _recordingButton;

	Texture2D m_texture;
	[SerializeField]
	float _timeForImageToStayOnScreen = 3;

	public Texture2D Texture {
		get { return m_texture; }
		set {
			m_texture = value;
			SnapshotImage.texture = value;
		}
	}

	public void RevealAnimated(Texture2D texture) {
		StopAllCoroutines();
		StartCoroutine(RevealReplacingSequence(texture));
	}

	public void WithdrawAnimated() {
		_polaroidAnimator.CrossFade("Slide Out", 0.2f);
	}

	IEnumerator RevealReplacingSequence(Texture2D texture) {
		// Start animation
		var currentState = _polaroidAnimator.GetCurrentAnimatorStateInfo(0);

		if (currentState.IsTag("Initial")) {
			Texture = texture;

			_polaroidAnimator.Play("DropIn", 0, 0);
		} else {
			// If the card is not in its Initial state, it slides out at once. The texture swap
			// then waits, one frame at a time, until the Animator reports a state tagged Initial.
			_polaroidAnimator.CrossFade("Slide Out", 0f);

			while (!currentState.IsTag("Initial")) {
				currentState = _polaroidAnimator.GetCurrentAnimatorStateInfo(0);
				yield return null;
			}

			Texture = texture;
			_polaroidAnimator.CrossFade("DropIn", 0f);
	}

		// Waits
		yield return new WaitForSeconds(_timeForImageToStayOnScreen);

		// Play Outro
		_polaroidAnimator.CrossFade("Slide Out", 0f);
	}

	public void SetButtonInteractable(bool interactable) {
		_recordingButton.interactable = interactable;
	}

	public void OnPhotoClicked() {
		if (!GameManager.Instance.Paused) {
			GameManager.Instance.PauseGame();
			ZenriVik.LTGame.Instance.InGamePauseMenu.Show(PauseMenuOptions.Sharing);
			SetButtonInteractable(false);
		}
	}

	public void OnRecordClicked() {
		ZenriVik.LTGame.Instance.SnapshotController.TakeScreenShotNoPolaroid();
		var analytics = Server.Remote.Services.Get<AnalyticsService>();
		analytics.countScreenshotClick();
		Invoke("OnPhotoClicked", 0.2f);
	}

	void OnEnable() {
	}
}
