/*
 * Captures screenshots and short runs of GIF frames. Start registers the assigned SnapshotService
 * with GameServices, and later captures fetch it back from there. A Steam screenshot request or
 * the F12 key takes a full-screen shot, caches it, plays a shutter sound and shows a 256x256
 * polaroid preview. The controller Back or Share button goes through PolaroidView.OnRecordClicked
 * instead. While in game with GIF recording on, Update adds cached frames at
 * SnapshotService.GifFramesPerSecond.
 */
using Steamworks;
using InControl;
using UnityEngine;

using ZenriVik.Server.Analytics;


public class SnapshotController : MonoBehaviour {
	public SnapshotService SnapshotService;
	public SnapshotPolaroidView PolaroidView;
	public SnapshotCache SnapshotCache;

	Texture2D _currentFrame;
	AnalyticsService _analytics;
	float _gifTimer;

	void Start() {
		GameServices.Register<SnapshotService>(SnapshotService);

		Callback<ScreenshotRequested_t>.Create(OnScreenshotRequested);

		if (SteamworksDotNet.Initialized) {
			SteamScreenshots.HookScreenshots(false);
		}
		
		_analytics = Server.Remote.Services.Get<AnalyticsService>();
	}

	public void TakeScreenShotNoPolaroid() {
		OnScreenshotRequested(false);
	}

	void OnScreenshotRequested(ScreenshotRequested_t screenshotRequested) {
		OnScreenshotRequested(true);
	}

	void OnScreenshotRequested(bool showPolaroid) {
		var snapshotService = GameServices.Get<SnapshotService>();

		var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		snapshotService.CaptureFullscreen(ref texture);
		
		SnapshotCache.CacheSnapshot(texture);

		AudioService.PlayUISound("CameraShutter");

		if (showPolaroid) {
			var polaroidTexture = new Texture2D(256, 256, TextureFormat.RGB24, true);
			snapshotService.CapturePolaroidNoOverlays(ref polaroidTexture, 256, 256, screenshot: false);

			PolaroidView.RevealAnimated(polaroidTexture);
		}
	}

	void RecordGif() {
		_gifTimer += Time.deltaTime;

		// With GifFramesPerSecond at 10, a frame is taken once more than 0.1 seconds have built
		// up. The timer then resets to zero, so any extra time is dropped.
		if (_gifTimer > 1f / SnapshotService.GifFramesPerSecond) {
			var snapshotService = GameServices.Get<SnapshotService>();
			SnapshotCache.OnNewGifFrame();

			// Resize to 256x256 (large gifs are a pain to upload/encode correctly)
			var polaroidTexture = SnapshotCache.CurrentGifFrame;

			snapshotService.CapturePolaroidNoOverlays(ref polaroidTexture, 256, 256, screenshot: false);

			_gifTimer = 0;
		}
	}

	void Update() {
		if (GameManager.Instance.inGame == true) {
			if (SnapshotService.GifRecording) {
				RecordGif();
			}
		}
		
		if (Input.GetKeyDown(KeyCode.F12)) {
			Bossalytics.SendEvent("share-screenshot-key");
			_analytics.countScreenshotKey();
			OnScreenshotRequested(true);	
		}
		
		if(GameManager.Instance.Playable){
			if(InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).WasPressed || InputManager.ActiveDevice.GetControl(InControl.InputControlType.Share).WasPressed)
			{
				PolaroidView.OnRecordClicked();
			}
		}
	}
}
