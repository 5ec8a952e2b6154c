using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;
using ZenriVik.Server.Auth;
using Steamworks;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Manages initializing and running callbacks
/// </summary>
public class SteamworksDotNet: MonoBehaviour
{

	/// <summary>
	/// Passed to RestartAppIfNecessary, which may relaunch the process through the Steam client.
	/// </summary>
	private const uint ZenriVikAppId = 0u;


	private static SteamworksDotNet m_instance;

	/// <summary>
	/// Has the API been successfully initialized
	/// </summary>
	public static bool Initialized { get { return m_instance != null && m_instance.m_bInitialized; } }
	
	/// <summary>
	/// Broadcasts when network connection is established
	/// </summary>
	public static event Action Connected;

	private bool m_bInitialized;
	private SteamAPIWarningMessageHook_t SteamAPIWarningMessageHook;
	
	/// <summary>
	/// Logs warning messages raised by the Steam API
	/// </summary>
	private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
	{
		Debug.LogWarning(pchDebugText);
	}

	private bool m_isConnecting;
	private SteamConnectionError m_connectionError;


	/// <summary>
	/// Starts the coroutine to connect to Steam if it can
	/// </summary>
	private void AttemptConnection()
	{
		if (m_isConnecting)
		{
			return;
		}

		StartCoroutine(ConnectRoutine());
	}

	private IEnumerator ConnectRoutine()
	{
		// Set before the first yield so AttemptConnection from Update cannot start a second
		// routine.
		m_isConnecting = true;
		
		// This must always be first, if it returns true the process will be re-launched from the steam client
		try
		{
			// Must run before SteamAPI.Init; when it returns true this instance quits and Steam
			// relaunches it.
			if( SteamAPI.RestartAppIfNecessary(new AppId_t(ZenriVikAppId)) )
			{
				Application.Quit();
				m_isConnecting = false;
				yield break;
			}
		}
		catch(DllNotFoundException e)
		{ // We catch this exception here, as it will be the first occurrence of it.
			Debug.LogError("[Steamworks] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
			Application.Quit();
			// m_isConnecting stays true here, so no retry is attempted while the app quits.
			yield break;
		}

		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		// Valve's documentation for this is located here:
		// https://partner.steamgames.com/documentation/bootstrap_error
		bool initialized = SteamAPI.Init();
		// On failure Update retries every frame because m_bInitialized stays false.
		if( !initialized )
		{
			Debug.LogWarning("[Steamworks] SteamAPI_Init() failed", this);
			m_isConnecting = false;
			yield break;
		}

		SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
		SteamClient.SetWarningMessageHook(SteamAPIWarningMessageHook);

		// Waits half a second before testing the client so Steam can finish starting.
		yield return new WaitForSeconds(0.5f);

		try
		{
			InteropHelp.TestIfAvailableClient();
			
			m_bInitialized = true;
			m_isConnecting = false;
			// Connected is raised only after m_bInitialized is set, so handlers see Initialized as
			// true.
			GameExtensions.SafeInvoke(Connected);
		}
		catch(Exception)
		{
			m_bInitialized = false;
			m_isConnecting = false;
		}
	}

	private void Awake()
	{
		// Survives scene loads so callbacks and the connection persist for the whole session.
		DontDestroyOnLoad(gameObject);
		AttemptConnection();
		// Subscribing after starting the coroutine is fine because the routine yields before
		// raising Connected.
		Connected += OnConnected;
	}

	private void OnConnected()
	{
		Debug.Log("Caching Steam token");
		SteamAuthenticationService t = Server.Remote.Services.Get<SteamAuthenticationService>();
		t.getToken(delegate(string token)
		{
			Debug.Log("Steam token cached");
		}, null);

		// Clears the error reported when the connection was lost, once it comes back.
		if (m_connectionError != null)
			m_connectionError.Resolve();
	}

	private void Update()
	{
		if (!m_bInitialized)
		{
			AttemptConnection();
		}
		else if(!m_isConnecting)
		{
			try
			{
				// Polls the client every frame to detect Steam closing or losing connection.
				InteropHelp.TestIfAvailableClient();
			}
			catch(Exception)
			{
				m_bInitialized = false;
				// Something went wrong - it's one of these:
				//
				//     a) Steam has been closed
				//     b) Steam has been AppID restarted
				//     c) Steam is losing connectivity
				//
				// In most cases you just need to shut down the plugin and wait
				// for Steam to start back up, or expect a AppID restart.
				m_connectionError = new SteamConnectionError();
				// The kept reference lets OnConnected resolve this error on reconnect.
				GameServices.Get<IErrorService>().Report(m_connectionError);

			}
		}
	}

	private void OnEnable()
	{
		if (m_instance == null)
		{
			// The first instance becomes the static one; later instances still run their own
			// connection logic.
			m_instance = this;
		}
		
		if(!Initialized)
			return;

		if (SteamAPIWarningMessageHook == null)
		{
			SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(SteamAPIWarningMessageHook);
		}

		Debug.Log(SteamFriends.GetPersonaName());
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		SteamAuthenticationService service = Server.Remote.Services.Get<SteamAuthenticationService>();
		if (service != null)
			service.cancelTicket();
		
		if(!m_bInitialized)
			return;
		
		// Shutdown only after a successful init; the auth ticket is cancelled either way.
		SteamAPI.Shutdown();

	}

	private void FixedUpdate()
	{
		// Callbacks run on the fixed step, only while initialized.
		if(!m_bInitialized)
			return;

		// Runs all the callbacks Steamworks triggered since last update
		SteamAPI.RunCallbacks();
	}
}
