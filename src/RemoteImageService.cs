/*
 * Gets upload URLs from the game server, PUTs PNG or GIF bytes to them, and asks the server
 * whether the stored file now exists. Each server route first needs a Steam auth ticket, which
 * getUserAuthTicket supplies through a callback, so the route is only sent once a ticket arrives.
 * The content type chosen when the URL is requested is stored on the UploadUrl and later becomes
 * the upload's Content-Type header. GIF uploads read whatever file CaptureTheGIF.filePath names at
 * the moment of the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using UnityEngine;
using Server;
using Newtonsoft.Json; // Used for image upload url response.
using Newtonsoft.Json.Linq;
using ZenriVik.Server.Auth;

public class RemoteImageService : MonoBehaviour, IRemoteService
{
	/// <summary>
	/// Filled from the server's JSON reply: signed_request is the PUT target, url is the link
	/// SharingService shares, and key is the name passed to checkRemoteFileExists. contentType does
	/// not come from the JSON; GetUploadUrl sets it after parsing.
	/// </summary>
	public class UploadUrl
	{
		public ContentTypes contentType;
		
		public string signed_request;
		public string url;
		public string key;
	}
	
	/// <summary>
	/// Parsed from the reply to checkRemoteFileExists, where exists decides whether a share goes
	/// on.
	/// </summary>
	public class RemoteFileMetadata
	{
		public string key;
		public bool exists;
		public Hashtable metadata;
	}
	
	/// <summary>
	/// Maps each content type to its MIME string for the Content-Type header; None has no entry.
	/// </summary>
	private static Dictionary<ContentTypes, string> s_contentTypes;
	
	static RemoteImageService()
	{
		s_contentTypes = new Dictionary<ContentTypes, string>();
		s_contentTypes.Add(ContentTypes.Jpg, "image/jpeg");
		s_contentTypes.Add(ContentTypes.Png, "image/png");
		s_contentTypes.Add(ContentTypes.Gif, "image/gif");
	}
	
	/// <summary>
	/// For a type with no entry, such as None, TryGetValue overwrites the empty-string start value
	/// with null, so null is returned.
	/// </summary>
	private string ContentTypeString(ContentTypes type)
	{
		string response = string.Empty;
		s_contentTypes.TryGetValue(type, out response);
		return response;
	}

	/// <summary>
	/// Throws at once for None; otherwise the result comes later through onResult. onFail runs if
	/// the reply can't be parsed, or if onResult itself throws, since both happen inside the same
	/// try. The response code is not examined.
	/// </summary>
	public void GetUploadUrl(ContentTypes contentType, Action<UploadUrl> onResult, Action onFail = null)
	{
		if (contentType == ContentTypes.None) throw new InvalidEnumArgumentException("contentType");
		UserService.OnResponseHandler callback = delegate(string response, int code) {
			try
			{
				// A JSON reply of null gives a null object here, so the next line throws and the
				// catch calls onFail.
				UploadUrl url = JsonConvert.DeserializeObject<UploadUrl>(response);
				url.contentType = contentType;
				if (onResult != null) onResult(url);			
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				if (onFail != null) onFail();
			}
		};
		
		SteamAuthenticationService steam = Remote.Services.Get<SteamAuthenticationService>();
		getUserAuthTicket( authTicket => {
		string contentString = ContentTypeString(contentType);
		string route = string.Format("/image/auth/get_upload_url?contentType={0}&auth_ticket={1}", contentString, authTicket);
		UserService.Get(route, callback, false);
		});
	}
	
	/// <summary>
	/// If Steam reports no valid user, a new token is requested and passed on when its callback
	/// fires; otherwise the current hex ticket is passed on at once, in the same call.
	/// </summary>
	public void getUserAuthTicket(Action<string> OnUserTicketReceive)
	{
		SteamAuthenticationService steam = Remote.Services.Get<SteamAuthenticationService>();
		if (!steam.isValidUser())
		{
			steam.getToken(delegate(string ticket) {
				OnUserTicketReceive(ticket);
			});
		}
		else
		{
			OnUserTicketReceive(steam.getHexTicket());
		}
	}
	
	/// <summary>
	/// onUploaded runs from the request's completion callback; the result object passed to that
	/// callback is not inspected.
	/// </summary>
	public void UploadToUrl(byte[] content, UploadUrl uploadUrl, Action onUploaded = null)
	{
		HTTP.Request request = new HTTP.Request("PUT", uploadUrl.signed_request);		
		// Asks the storage to make the uploaded object publicly readable, so the shared url can be
		// opened by anyone.
		request.headers.Set("x-amz-acl", "public-read");
		request.headers.Set("Content-Type", ContentTypeString(uploadUrl.contentType));
		request.Bytes = content;
		
		request.Send(delegate(HTTP.Request result) {
			if (onUploaded != null)
				onUploaded();
		});
	}
	
	/// <summary>
	/// Same upload as UploadToUrl, but the request is returned so a caller can poll UploadProgress,
	/// as SharingService does to drive its loading bar.
	/// </summary>
	public HTTP.Request UploadToUrlReturnRequest(byte[] content, UploadUrl uploadUrl, Action onUploaded = null)
	{
		HTTP.Request request = new HTTP.Request("PUT", uploadUrl.signed_request);		
		request.headers.Set("x-amz-acl", "public-read");
		request.headers.Set("Content-Type", ContentTypeString(uploadUrl.contentType));
		request.Bytes = content;
		
		request.Send(delegate(HTTP.Request result) {
			if (onUploaded != null)
				onUploaded();
		});
		return request;
	}
	
	[Obsolete]
	public bool UploadAsPng(Texture2D texture, UploadUrl uploadUrl, Action onUploaded = null)
	{
		// A wrong content type throws before anything is encoded; errors while encoding or sending
		// return false instead.
		if (uploadUrl.contentType != ContentTypes.Png) throw new InvalidEnumArgumentException("uploadUrl.contentType");
		try
		{
			byte[] pngContent = texture.EncodeToPNG();
			UploadToUrlReturnRequest(pngContent, uploadUrl, onUploaded);
		}
		catch
		{
			return false;
		}
		return true;
	}
	
	public HTTP.Request UploadAsPngReturnRequest(Texture2D texture, UploadUrl uploadUrl, Action onUploaded = null)
	{
		// Returns null rather than a request if encoding or sending throws; a wrong content type
		// still throws.
		if (uploadUrl.contentType != ContentTypes.Png) throw new InvalidEnumArgumentException("uploadUrl.contentType");
		try
		{
			byte[] pngContent = texture.EncodeToPNG();
			HTTP.Request request = UploadToUrlReturnRequest(pngContent, uploadUrl, onUploaded);
			return request;
		}
		catch
		{
			return null;
		}
	}
	
	/// <summary>
	/// The key is put into the route path and the ticket into the query string. The reply arrives
	/// asynchronously through the handler below.
	/// </summary>
	public void checkRemoteFileExists(string imageUploadUrl, Action<RemoteFileMetadata> onResult)
	{
		SteamAuthenticationService steam = Remote.Services.Get<SteamAuthenticationService>();
		getUserAuthTicket( authTicket => {
			string route = string.Format("/image/shared/{0}?auth_ticket={1}", imageUploadUrl, authTicket);

			UserService.OnResponseHandler callback = delegate(string response, int code) {
				// onResult is called whether or not the file exists, with null for a reply that
				// carries no metadata, so the caller learns of a failed upload.
				RemoteFileMetadata fileMeta = null;
				try
				{
					fileMeta = JsonConvert.DeserializeObject<RemoteFileMetadata>(response);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				// This only logs; the caller decides what a missing file means.
				if (fileMeta != null && fileMeta.exists){
					Debug.Log(String.Format("File uploaded for key: {0}", fileMeta.key));
				}
				if (onResult != null)
					onResult(fileMeta);
			};
			UserService.Get(route, callback, false);
		});
	}
	
	public void MakeGif(string name, string path, List<Texture2D> textures, 
	                    Action onGifMade = null, Action<float> onFrameProcessed = null)
	{
		/* Create a gif. The onGifMade method is called once the gif
		 * is made, onFrameProcessed after a frame is processed. 
		*/		
		var fileStream = CaptureTheGIF.MakeFile(path, name);
		// The frame delay is the inverse of the configured rate, so 10 frames per second gives 0.1
		// s per frame. The output file is created before encoding starts, and both callbacks are
		// passed through to the encoder.
		CaptureTheGIF.Instance.MakeGif(textures, (1f/GameServices.Get<SnapshotService>().GifFramesPerSecond), fileStream, true,
		                               onGifMade, onFrameProcessed);
	}
	
	public bool UploadAsGif(UploadUrl uploadUrl, Action onUploaded = null)
	{
		if (uploadUrl.contentType != ContentTypes.Gif) throw new InvalidEnumArgumentException("uploadUrl.contentType");
		try
		{	
			// Any failure to read the file, such as a missing file, makes the method return false.
			byte[] gifContent = File.ReadAllBytes (CaptureTheGIF.filePath);
			Debug.Log(gifContent.Length);
			UploadToUrlReturnRequest(gifContent, uploadUrl, onUploaded);
		}
		catch
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Same as UploadAsGif, but returns the request for progress polling, or null if reading or
	/// sending throws.
	/// </summary>
	public HTTP.Request UploadAsGifReturnRequest(UploadUrl uploadUrl, Action onUploaded = null)
	{
		if (uploadUrl.contentType != ContentTypes.Gif) throw new InvalidEnumArgumentException("uploadUrl.contentType");
		try
		{	
			byte[] gifContent = File.ReadAllBytes (CaptureTheGIF.filePath);
			Debug.Log(gifContent.Length);
			HTTP.Request request = UploadToUrlReturnRequest(gifContent, uploadUrl, onUploaded);
			return request;
		}
		catch
		{
			return null;
		}
	}
}
