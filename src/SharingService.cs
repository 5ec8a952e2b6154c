using Server;
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the save and share flows as coroutines and drives the progress screen while they run.
/// </summary>
public class SharingService : MonoBehaviour, IService, IGameService, ISharingService {
	/// <summary>
	/// These messages are used when sending images to FB and Twitter.
	/// A couple ideas, using tags to make feed posts showup more readily, mentioning I am bread twitter feed.
	/// </summary>
	private string _accompanyingTwitterMessage = "@SampleTitleFeed #ZenriVik";
	
	private string _accompanyingFacebookMessage = "#ZenriVik";
	
	[SerializeField]
	private SharingProgressScreenNavigationView _uploadingScreenNavigation;
	
	/// <summary>
	/// Shares the URL of an uploaded image on the given social network.
	/// </summary>
	/// <param name="network">Network.</param>
	/// <param name="url">URL.</param>
	/// <param name="onShared">On shared.</param>
	public void Share (SocialNetwork network, string url, Action onShared)
	{
		switch (network) {
		case SocialNetwork.Twitter:
			TwitterService.ShareLink (url, _accompanyingTwitterMessage);
			break;
		case SocialNetwork.Facebook:
			// The uploaded URL is passed as both the link and the picture.
			FacebookService.Share(url, url, name: "I am Bread", caption: "I am Bread", description: _accompanyingFacebookMessage);
			break;
		}
		
		// onShared fires right after the share call is handed off, not when the post is confirmed.
		if (onShared != null) {
			onShared();
		}
	}
	
	/// <summary>
	/// Here is our workhorse function, which uploads the image to the server. 
	/// </summary>
	/// <returns>The particular social network coroutine to call.</returns>
	/// <param name="network">Network.</param>
	/// <param name="image">Image.</param>
	/// <param name="onShared">On shared.</param>
	public Coroutine StartSharePNGCoroutine (SocialNetwork network, Texture2D image, Action onShared = null)
	{
		return StartCoroutine (SharePNG (network, image, onShared));
	}
	
	public Coroutine StartShareGifCoroutine (SocialNetwork network, List<Texture2D> image, Action onShared = null)
	{
		return StartCoroutine (ShareGif (network, image, onShared));
	}
	
	/// <summary>
	/// Share the PNG
	/// </summary>
	/// <returns>The coroutine result -- currently without the metadata.</returns>
	/// <param name="network">Network.</param>
	/// <param name="image">Image.</param>
	/// <param name="onShared">On shared.</param>
	public IEnumerator SharePNG (SocialNetwork network, Texture2D image, Action onShared)
	{
		bool gotURL = false;
		RemoteImageService.UploadUrl uploadUrl = null;

		// On failure CancelShare stops every coroutine, so this wait loop ends instead of hanging.
		Remote.Request <RemoteImageService>(
			service => service.GetUploadUrl (ContentTypes.Png, url => {
				uploadUrl = url;
				gotURL = true;
			}, CancelShare),
			() => CancelShare ()
		);
	
		while (!gotURL) {
			yield return null;
		}
		Debug.Log ("got URL");
		_uploadingScreenNavigation.SetProgressText ("Uploading");
		bool imageUploaded = false;
		RemoteImageService remoteService = Remote.Service <RemoteImageService>();
		// A null request here means encoding failed, and the progress loop below would then throw.
		HTTP.Request request = remoteService.UploadAsPngReturnRequest (image, uploadUrl, () => {
			Debug.Log ("Finished upload: Checking that remote file exists for key " + uploadUrl.key);
			remoteService.checkRemoteFileExists (uploadUrl.key, meta => {
				if (meta != null && meta.exists)
				imageUploaded = true;
				else
					CancelShare ();
			});
		});
	
		//We have to poll to update progress bar, since no generic callback with progress exists. 
		while (!imageUploaded) {
			_uploadingScreenNavigation.UpdateLoadingBar (request.UploadProgress);
			yield return null;
		}

		// Share only after existence is confirmed, so the link never points at a missing file.
		Share (network, uploadUrl.url, onShared);
	}

	/// <summary>
	/// Here is where we share the gif, including creating the gif from the list of frames. 
	/// </summary>
	/// <param name="network">Network.</param>
	/// <param name="image">Image.</param>
	/// <param name="onShared">On shared.</param>
	public IEnumerator ShareGif (SocialNetwork network, List<Texture2D> image, Action onShared = null)
	{		
		//Make the Gif
		_uploadingScreenNavigation.ResetLoadingBar ();
		
		Debug.Log ("Making gif");
		_uploadingScreenNavigation.SetProgressText ("Making gif file");
		bool gifMade = false;
		string name = "ZenriVikGif";
		// GIFs go to an "I Am Bread" folder on the desktop, created if missing.
		string path = Environment.GetFolderPath (Environment.SpecialFolder.Desktop);
		string saveDirectoryPath = Path.Combine (path, "I Am Bread");
		if (!Directory.Exists (saveDirectoryPath)) {
			Directory.CreateDirectory (saveDirectoryPath);
		}
		// The GIF must be fully written before upload, because UploadAsGif reads the file back
		// from disk.
		Remote.Service<RemoteImageService>().MakeGif (name, saveDirectoryPath, image, () => {
			gifMade = true;
		},
		progress => {
			_uploadingScreenNavigation.UpdateLoadingBar (progress);		
		});
		
		while (!gifMade) {
			yield return null;
		}
		Debug.Log ("Gif made, connecting to server");
		
		//Then upload
		RemoteImageService.UploadUrl uploadUrl = null;
		bool gotURL = false;
		_uploadingScreenNavigation.SetProgressText ("Connecting");
		_uploadingScreenNavigation.ResetLoadingBar ();
		// On failure CancelShare stops every coroutine, so this wait loop ends instead of hanging.
		Remote.Request <RemoteImageService>(
			service => service.GetUploadUrl(ContentTypes.Gif, url => {
				uploadUrl = url;
				// A null URL cancels the share, since reading uploadUrl.key afterwards would
				// throw.
				if (url == null) {
					Debug.Log ("URL is Null");
					CancelShare();
					return;
				}
				gotURL = true;
			}, CancelShare),
			() => {
				Debug.Log ("Failed.");
				CancelShare();
			}
		);
		
		while (!gotURL) {
			Debug.Log ("Getting URL");
			yield return null;
		}
		_uploadingScreenNavigation.ResetLoadingBar ();
		_uploadingScreenNavigation.SetProgressText ("Uploading");
		Debug.Log ("gif made, uploading");
		bool imageUploaded = false;
		RemoteImageService remoteService = Remote.Service <RemoteImageService>();
			
		HTTP.Request request = remoteService.UploadAsGifReturnRequest (uploadUrl, () => {
			Debug.Log( "Finished upload: Checking that remote file exists for key " + uploadUrl.key );
			remoteService.checkRemoteFileExists(uploadUrl.key, meta => {
				if (meta != null && meta.exists)
					imageUploaded = true;
				else
					CancelShare();
			});
		}); 
		
		while (!imageUploaded) {
			_uploadingScreenNavigation.UpdateLoadingBar (request.UploadProgress);		
			yield return null;
		}

		_uploadingScreenNavigation.SetProgressText ("Success!");
		_uploadingScreenNavigation.SetWorkingIconEnabled (false);
		// The success text names the save folder because the GIF stays on disk after upload.
		_uploadingScreenNavigation.SetSuccessText ("Gif saved to " + saveDirectoryPath);		
		Share (network, uploadUrl.url, onShared);		
	}
	
	/// <summary>
	/// Since this method requires the calculations of many frames, it is asynchronous. 
	/// We change the progress bar and perform an optional method after the gif is done processing.
	/// </summary>
	/// <returns>The gif to disk.</returns>
	/// <param name="image">Image.</param>
	/// <param name="onComplete">On complete.</param>
	public Coroutine StartSaveGifCoroutine(List<Texture2D> image, Action onComplete = null)
	{
		return StartCoroutine(SaveGifToDisk(image, onComplete));
	}
	
	/// <summary>
	/// Builds the GIF on disk only, with no upload.
	/// </summary>
	public IEnumerator SaveGifToDisk(List<Texture2D> image, Action onComplete = null)
	{		
		_uploadingScreenNavigation.ResetLoadingBar ();

		Debug.Log ("Making gif");
		_uploadingScreenNavigation.SetProgressText ("Making gif file");
		bool gifMade = false;
		string name = "ZenriVikGif";
		string path = Environment.GetFolderPath (Environment.SpecialFolder.Desktop);
		string saveDirectoryPath = Path.Combine (path, "I Am Bread");
		if (!Directory.Exists (saveDirectoryPath)) {
			Directory.CreateDirectory (saveDirectoryPath);
		}
		Remote.Service<RemoteImageService>().MakeGif (name, saveDirectoryPath, image, () => {
			gifMade = true;
		},
		progress => {
			_uploadingScreenNavigation.UpdateLoadingBar (progress);		
		});
		
		while (!gifMade) {
			yield return null;
		}

		_uploadingScreenNavigation.SetProgressText ("Success!");
		_uploadingScreenNavigation.SetSuccessText ("Gif saved to " + saveDirectoryPath);
		_uploadingScreenNavigation.SetWorkingIconEnabled (false);
		
		if (onComplete != null)
			onComplete ();
	}

	/// <summary>
	/// Saves to the singular Png file to disk.
	/// </summary>
	/// <param name="image">Image.</param>
	/// <param name="onComplete">On Complete.</param>
	public void SavePngToDisk (Texture2D image, Action onComplete = null)
	{
		_uploadingScreenNavigation.SetProgressText ("Saving image");
		var name = "ZenriVik";
		var saveDirectoryPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Desktop), "I Am Bread");
		Debug.Log (saveDirectoryPath);
		if (!Directory.Exists (saveDirectoryPath)) {
			Directory.CreateDirectory (saveDirectoryPath);
		}
		var filePath = Path.Combine (saveDirectoryPath, name + ".png");
		Debug.Log (filePath);
		// Avoids overwriting: tries ZenriVik.png, then ZenriVik0.png, ZenriVik1.png and so on
		// until a free name is found.
		int i = 0;
		while (File.Exists (filePath)) {
			filePath = Path.Combine (saveDirectoryPath, name + i + ".png");
			i++;
		}
		var snapshotService = GameServices.Get<SnapshotService> ();
		snapshotService.WritePng (filePath, image, image.width, image.height);
		_uploadingScreenNavigation.UpdateLoadingBar (1f);
		_uploadingScreenNavigation.SetProgressText ("Success!");
		_uploadingScreenNavigation.SetSuccessText ("Image saved to " + saveDirectoryPath);
		_uploadingScreenNavigation.SetWorkingIconEnabled (false);
		
		if (onComplete != null)
			onComplete ();
	}
	
	public void CancelShare()
	{
		_uploadingScreenNavigation.ResetLoadingBar ();
		// Stops every coroutine on this component, including a save running alongside.
		StopAllCoroutines ();
	}
}
