/*
 * Sends HTTP GET and POST requests to a game server through a singleton MonoBehaviour, running
 * each request as a coroutine and passing the response text and status code to a callback. The
 * static Get methods forward to the instance. GET uses ApiHost unless a hostname is given, while
 * POST uses ApiHost and sends the Hashtable encoded as JSON. processAnswer decides which responses
 * reach the callback and whether a request that failed with a SecurityException is sent again
 * after a socket policy prefetch. GetTemplate and GetTemplateWithStatus wrap a GET and parse a 200
 * body into a JObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HTTP;
using Newtonsoft.Json.Linq;

public class UserService : MonoBehaviour
{
	private const string apiHostAddress = "http://api.game-backend.example/";

	/// <summary>
	/// Where those requests are sent: the named host, unless the player or a test points it at the
	/// loopback stand-in of the game's server.
	/// </summary>
	public static string ApiHost = apiHostAddress;
	
	/// <summary>
	/// When debug is set, each 200 response body is logged before the callback runs.
	/// </summary>
	public bool developer;
	public bool debug;
	public bool spoof;

	public delegate void OnResponseHandler(string response, int statusCode);
	
	private static UserService _instance;
	/// <summary>
	/// Resolved from Singleton on first use and cached; Awake registers this component with
	/// Singleton.
	/// </summary>
	public static UserService Instance 
	{
		get
		{
			return _instance ?? (_instance = Singleton.Get<UserService>());
		}
	}

	void Awake()
    {
		Singleton.Set(this);
    }

	#region OnEnable/OnDisable
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	#endregion

	#region Drivers/Helpers
	/// <summary>
	/// These forward to Instance, so each request runs as a coroutine on that component and stops
	/// if its GameObject is deactivated or destroyed.
	/// </summary>
	public static void Get(string request, OnResponseHandler callback, bool disconnectOnFail)
	{
		Instance.DoGet(request, callback, disconnectOnFail);
	}
	public static void Get(string hostname, string request, OnResponseHandler callback, bool disconnectOnFail)
	{
		Instance.DoGet(hostname, request, callback, disconnectOnFail);
	}
	public void DoGet(string request, OnResponseHandler callback, bool disconnectOnFail)
	{
		StartCoroutine(WWWGet(null, request, callback, disconnectOnFail));
	}
	public void DoGet(string hostname, string request, OnResponseHandler callback, bool disconnectOnFail)
	{
		StartCoroutine(WWWGet(hostname, request, callback, disconnectOnFail));
	}
	public void DoPost(string request, OnResponseHandler callback, Hashtable data, bool disconnectOnFail)
	{
		StartCoroutine(WWWPost(request, callback, data, disconnectOnFail));
	}
	
	public void DoGet(string request, OnResponseHandler callback)
	{
		DoGet(request, callback, false);
	}
	public void DoPost(string request, OnResponseHandler callback, Hashtable data)
	{
		DoPost(request, callback, data, false);
	}
	#endregion
	
	#region Request Handling
	private IEnumerator WWWGet(string hostname, string req, OnResponseHandler callback, bool disconnectOnFail)
	{
		// The loop repeats only when processAnswer returns true. On the first pass the flag is
		// false, so processAnswer may retry. If that request throws a SecurityException and the
		// prefetch succeeds, a fresh request is sent with retry now disallowed, so a second
		// SecurityException goes to the error path. At most two requests are sent.
		bool crossdomainSecurityException = false;
		do
		{
			Request request = null;
			if (hostname == null)
				request = CreateGetRequest(ApiHost, req);
			else
				request = CreateGetRequest(hostname, req);
		
			yield return request.Send();
			crossdomainSecurityException = processAnswer(request, callback, disconnectOnFail, !crossdomainSecurityException);
		}
		while (crossdomainSecurityException);
	}
	private IEnumerator WWWPost(string req, OnResponseHandler callback, Hashtable data, bool disconnectOnFail)
	{
		bool crossdomainSecurityException = false;
		do
		{
			Request request = CreatePostRequest(req, data);
			yield return request.Send();
			crossdomainSecurityException = processAnswer(request, callback, disconnectOnFail, !crossdomainSecurityException);
		}
		while (crossdomainSecurityException);
	}
	/// <summary>
	/// Returns true only to ask the caller to resend. With no exception, a 200 reaches the
	/// callback, a 440 is only logged, and any other code is logged when disconnectOnFail is set.
	/// Otherwise that code reaches the callback with its body: a 404 with disconnectOnFail false
	/// calls callback(body, 404).
	/// </summary>
	private bool processAnswer(Request request, OnResponseHandler callback, bool disconnectOnFail, bool tryPrefetchingSocketPolicyIfMissing)
	{
		if (request.exception == null)
		{
			Response resp = request.response;
			
			int statusCode = resp.status;
			string responseText = resp.Text;
			
			if (statusCode == 200)
			{
				if (debug)
				{
					Debug.Log(responseText);
				}
				if (callback != null)
					callback(responseText, statusCode);
			}
			else if (statusCode == 440)
			{
				// ignore this request, we're about to get disconnected
				Debug.Log("440 Disconnecting");
			}
			else if (disconnectOnFail)
			{
				// server disconnect
				Debug.Log(request.uri + "\n" + statusCode + " - request failed, disconnecting...");
			}
			else if (callback != null)
			{
				callback(responseText, statusCode);
			}
		}
		else
		{
			// A retry needs all three conditions: a SecurityException, retry still allowed, and a
			// prefetch reporting success. Otherwise the failure is handled below.
			if(request.exception is System.Security.SecurityException && tryPrefetchingSocketPolicyIfMissing && PrefetchSocketPolicy())
			{
				return true;
			}
			
			// A request that threw reaches the callback with an empty response and status 0,
			// unless disconnectOnFail is set.
			if (disconnectOnFail)
			{
				// http/network error, or possibly server disconnect
				Debug.Log(request.uri + "\nrequest failed with exception, disconnecting...");
			}
			else if (callback != null)
			{
				callback(string.Empty, 0);
			}

			Debug.Log(request.uri + "\n" + request.exception.ToString());
		}
		
		return false;
	}
	
	private static bool PrefetchSocketPolicy()
	{
		// Uses the first address that DNS returns for ApiHost's host, even when a request went to
		// another hostname. The 500 is the prefetch timeout in milliseconds.
		Uri uri = new Uri(ApiHost);
		string host = System.Net.Dns.GetHostAddresses(uri.Host)[0].ToString();
		int port = 0;
		string message = "Trying to prefetch socket policy from " + host + " on port " + port;
		Debug.Log(message);
		bool result = UnityEngine.Security.PrefetchSocketPolicy(host, port, 500);
		message = "Socket policy prefetch returned " + result; 
		Debug.Log(message);
		return result;
	}
	
	private Request CreateGetRequest(string hostAddress, string req)
	{
		// Host and request are joined by plain concatenation before escaping, so any separating
		// slash must come from one of them.
		Request request = new Request("GET", Uri.EscapeUriString(hostAddress + req));
		Debug.Log("GET: " + request.uri);
		return request;
	}
	private Request CreatePostRequest(string req, Hashtable data)
	{
		string jsonEncodedData = MiniJSON.jsonEncode(data);
		
		// Unlike GET, the POST URL is not escaped and always targets ApiHost.
		Request request = new Request("POST", ApiHost + req);
		request.headers.Add("Content-Type", "application/json");
		request.headers.Add("Content-Length", jsonEncodedData.Length.ToString());
		request.Text = jsonEncodedData;
		Debug.Log("POST: " + request.uri + "\n" + jsonEncodedData);
		return request;
	}
	
	
	
	
	public delegate void JObjectCallback(JObject data);
	
	public delegate void JObjectCallbackWithStatus(JObject data, bool success);

	/// <summary>
	/// On a non-200 status the error is logged and the callback is not called. A 200 body that is
	/// not valid JSON makes JObject.Parse throw inside the response handler.
	/// </summary>
	private void GetTemplate(JObjectCallback callback, string url, string errorMessage)
	{
		DoGet(url, (response, code) =>
		      {
			if (code == 200)
			{
				callback(JObject.Parse(response));
			}
			else
			{
				Debug.LogError(errorMessage);
				return;
			}
		});
	}
	
	/// <summary>
	/// Unlike GetTemplate, a failure still invokes the callback, with null data and success false,
	/// and is logged as a warning.
	/// </summary>
	private void GetTemplateWithStatus(JObjectCallbackWithStatus callback, string url, string errorMessage)
	{
		DoGet(url, (response, code) =>
		      {
			if (code == 200)
			{
				callback(JObject.Parse(response), true);
			}
			else
			{
				Debug.LogWarning(errorMessage);

				callback(null, false);
				return;
			}
		});
	}
	#endregion
}
