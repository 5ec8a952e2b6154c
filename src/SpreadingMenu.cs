/*
 * Drives the sharing screen, where a captured screenshot or GIF is previewed, posted to Twitter or
 * Facebook, or saved to disk. InitScreen must run before any share or save, because it fetches the
 * sharing service and sets the toggles, previews and button states from the SnapshotCache.
 * Starting a share or save sets _uploading, opens the progress screen and hides the sharing panel;
 * OnShared or CancelShare clears the flag. While the flag is set, share, save and back are
 * ignored, and Escape or Action2 cancels instead.
 */
using Assets.Scripts.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZenriVik.Server.Analytics;

public class SpreadingMenu : MonoBehaviour, IUIScreen {

	[SerializeField]
	private Toggle _screenshotToggle;
	[SerializeField]
	private Toggle _gifToggle;
	[SerializeField]
	private Toggle _polaroidToggle;
	[SerializeField]
	private Toggle _fullscreenToggle;
	[SerializeField]
	private Toggle _gifRecordingToggle;
	[SerializeField]
	private Button _twitterButton;
	[SerializeField]
	private Button _facebookButton;
	[SerializeField]
	private Button _saveToDiskButton;
	[SerializeField]
	private RawImage _snapshotImage;
	[SerializeField]
	private RawImage _gifImage;
	[SerializeField]
	private SnapshotCache _snapshotCache;
	[SerializeField]
	private SharingProgressScreenNavigationView _uploadingScreenNavigation;
	[SerializeField]
	private Text _noScreenshotMessage;
	[SerializeField]
	private GameObject _sharingViewPanel;
	[SerializeField]
	private PauseMenuController _pauseMenuController;

	private AnalyticsService _analytics;
	private ISharingService _sharingService;
	/// <summary>
	/// The index of the GIF frame on show, and the unscaled time since it last changed. Unscaled
	/// time keeps the preview running even when Time.timeScale is 0.
	/// </summary>
	private int _currentGifFrame = 0;
	private float _gifPreviewFrameTimer = 0;
	private bool _uploading;

	private void Start() {
		_analytics = Server.Remote.Services.Get<AnalyticsService>();
	}

	/// <summary>
	/// Advances one frame every 1/GifFramesPerSecond seconds, e.g. 0.1 s at 10 fps, and wraps to
	/// frame 0 after the last. The timer resets to zero instead of subtracting the interval, so a
	/// long frame drops its surplus rather than catching up.
	/// </summary>
	private void ShowGifPreview(List<Texture2D> frames) {
		_gifPreviewFrameTimer += Time.unscaledDeltaTime;
		if(_gifPreviewFrameTimer >= 1f / GameServices.Get<SnapshotService>().GifFramesPerSecond) {
			_currentGifFrame++;
			if(_currentGifFrame >= frames.Count) {
				_currentGifFrame = 0;
			}
			_gifImage.texture = frames[_currentGifFrame];
			_gifPreviewFrameTimer = 0;
		}
	}

	/// <summary>
	/// Shows frame 0 and unlocks the GIF toggle when frames exist; otherwise it hides the image and
	/// locks the toggle.
	/// </summary>
	private void ResetGifPreviewToStartFrame() {
		_currentGifFrame = 0;
		if(_snapshotCache.GifFramesList().Count > 0) {
			_gifToggle.interactable = true;
			_gifImage.enabled = true;
			_gifImage.texture = _snapshotCache.GifFramesList()[0];
		} else { 
			HideGifImage();
		}
	}

	private void HideGifImage() {
		_gifToggle.interactable = false;
		_gifImage.enabled = false;
	}

	private void SetSnapshotPreviewImage() {
		if(_snapshotCache.CurrentSnapshot() != null) {
			_snapshotImage.enabled = true;
			// Sets the preview width to keep the snapshot's aspect ratio at the current height. A
			// 1920×1080 snapshot in a 270-high image gives a ratio of 4 and a width of 480.
			float widthToHeigthRationImage = _snapshotCache.CurrentSnapshot().height / _snapshotImage.rectTransform.sizeDelta.y;
			_snapshotImage.rectTransform.sizeDelta = new Vector2(_snapshotCache.CurrentSnapshot().width / widthToHeigthRationImage, _snapshotImage.rectTransform.sizeDelta.y);
			_snapshotImage.texture = _snapshotCache.CurrentSnapshot();
		} else {
			_snapshotImage.enabled = false;
		}
	}

	public bool Uploading() {
		return _uploading;
	}

	public void ToggleGifRecording() {
		SnapshotService snapshotService = GameServices.Get<SnapshotService>();
		// Without a registered SnapshotService the toggle only produces a log message.
		if(snapshotService != null) {
			snapshotService.GifRecording = _gifRecordingToggle.isOn;
		} else {
			Debug.Log("No snapshot service found!");
		}
	}

	public void SaveToDiskClicked() {
		// _uploading is set before the save starts, so repeat clicks are ignored until OnShared or
		// CancelShare clears it. A screenshot takes precedence over a GIF when both toggles are
		// on.
		if(!_uploading) {
			_uploadingScreenNavigation.gameObject.SetActive(true);
			_uploadingScreenNavigation.OpenProgressScreen();
			_uploading = true;
			Bossalytics.SendEvent("share-save-to-disk");
			if(_screenshotToggle.isOn) {
				if(_snapshotCache.CurrentSnapshot() != null) {
					_sharingService.SavePngToDisk(_snapshotCache.CurrentSnapshot(), OnShared);
				}
			} else if(_gifToggle.isOn) {
				_sharingService.StartSaveGifCoroutine(_snapshotCache.GifFramesList(), OnShared);
			}
			_sharingViewPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Used by both network buttons. The image argument matters only in screenshot mode; GIF mode
	/// reads its frames straight from the cache.
	/// </summary>
	private void ShareToSocialNetwork(SocialNetwork network, Texture2D image) {
		_uploadingScreenNavigation.gameObject.SetActive(true);
		_uploadingScreenNavigation.OpenProgressScreen();
		_uploading = true;
		if(_screenshotToggle.isOn) {
			if(image != null) {
				_sharingService.StartSharePNGCoroutine(network, image, OnShared);
			} else {
				Debug.Log("no image to share!");
			}
		} else if(_gifToggle.isOn) {
			_sharingService.StartShareGifCoroutine(network, _snapshotCache.GifFramesList(), OnShared);
		}
		_sharingViewPanel.SetActive(false);
	}

	/// <summary>
	/// Passed as the completion callback to every save and share call. It leaves the progress
	/// screen open, and BackButtonPressed later closes it.
	/// </summary>
	private void OnShared() {
		_uploading = false;
		_uploadingScreenNavigation.UpdateLoadingBar(1f);
		_uploadingScreenNavigation.SetButtonText("Close");
	}

	private void SetNetworkButtonsInteractableIfContentToShare() {
		// The buttons unlock if either a snapshot or at least one GIF frame exists, whichever
		// toggle is on.
		if(_snapshotCache.CurrentSnapshot() == null && _snapshotCache.GifFramesList().Count == 0) {
			_twitterButton.interactable = false;
			_facebookButton.interactable = false;
			_saveToDiskButton.interactable = false;
		} else {
			_twitterButton.interactable = true;
			_facebookButton.interactable = true;
			_saveToDiskButton.interactable = true;
		}
	}

	public void TwitterButtonPressed() {
		if(!_uploading) {
			Bossalytics.SendEvent("share-twitter");
			// _analytics is fetched in Start, so Start must have run before a press.
			_analytics.countTwitterShare();
			ShareToSocialNetwork(SocialNetwork.Twitter, _snapshotCache.CurrentSnapshot());
		}
	}

	public void FacebookButtonPressed() {
		if(!_uploading) {
			Bossalytics.SendEvent("share-facebook");
			_analytics.countFacebookShare();
			ShareToSocialNetwork(SocialNetwork.Facebook, _snapshotCache.CurrentSnapshot());
		}
	}

	/// <summary>
	/// Returns from the progress screen to the sharing panel.
	/// </summary>
	public void BackButtonPressed() {
		if(!_uploading) {
			_sharingViewPanel.SetActive(true);
			_uploadingScreenNavigation.gameObject.SetActive(false);
		}
	}

	private void CheckIfScreenshotTaken() {
		Debug.Log (_snapshotCache.CurrentSnapshot() == null);
		// Selects screenshot mode when a snapshot exists. Otherwise it forces GIF mode and shows
		// the no-screenshot message, even if there are no GIF frames either.
		if(_snapshotCache.CurrentSnapshot() != null) {
			_noScreenshotMessage.enabled = false;
			_screenshotToggle.interactable = true;
			_screenshotToggle.isOn = true;
			_gifToggle.isOn = false;
		} else {
			_screenshotToggle.interactable = false;
			_noScreenshotMessage.enabled = true;
			_screenshotToggle.isOn = false;
			_gifToggle.isOn = true;
		}
	}

	/// <summary>
	/// Runs whatever the state of _uploading, and resets the progress UI so the sharing panel is
	/// visible again.
	/// </summary>
	public void CancelShare() {
		Bossalytics.SendEvent("share-upload-cancelled");
		_sharingService.CancelShare();
		_uploading = false;
		_uploadingScreenNavigation.ResetLoadingBar();
		_uploadingScreenNavigation.gameObject.SetActive(false);
		_sharingViewPanel.SetActive(true);
	}

	public void InitScreen() {
		_sharingService = GameServices.Get<ISharingService>();
		if(_sharingService == null) {
			Debug.Log("No Sharing Service found");
			return;
		}
		// Order matters: CheckIfScreenshotTaken sets the toggles before the previews and buttons
		// are refreshed. The early return above leaves the screen uninitialised.
		CheckIfScreenshotTaken();
		ResetGifPreviewToStartFrame();
		SetSnapshotPreviewImage();
		SetNetworkButtonsInteractableIfContentToShare();
		SnapshotService snapshotService = GameServices.Get<SnapshotService>();
		// Mirrors the service's current recording state into the toggle so it starts in sync.
		_gifRecordingToggle.isOn = snapshotService.GifRecording;
	}

	private void Update() {
		// The frame list is read again every frame, so newly recorded frames join the loop, and
		// the index wraps to 0 if the list shrinks.
		if(_snapshotCache.GifFramesList().Count > 0) {
			ShowGifPreview(_snapshotCache.GifFramesList());
		}
		// Cancelling an upload takes priority; going back happens only when idle and the pause
		// menu has focus.
		if(Input.GetKeyDown(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action2.WasPressed) {
			if(Uploading()) {
				CancelShare();
			} else if(_pauseMenuController.CurrentFocus == PauseMenuController.PauseMenuFocus.PauseMenu) {
				BackButtonPressed();
			}
		}
	}
}
