using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// Registers the game's services on startup in Awake, so scripts can look them up from their Start.
/// </summary>
public class LTGameServices : MonoBehaviour {

	[SerializeField]
	private ImageStreamer _imageStreamer;
	[SerializeField]
	private RemoteImageService _remoteImageUploadService;
	[SerializeField]
	private ZenriVik.Services.LevelTransition _levelTransitionService;
    [SerializeField]
    private SharingService _sharingService;
    [SerializeField]
    private AudioFileService _audioFileService;
    [SerializeField]
    private SmashingService _smashingService;
    [SerializeField]
    private AchievementsService _achievementsService;

    /// <summary>
    /// The registration keys are the interfaces or types that callers pass to Get. A service
    /// registered under an interface cannot be found by asking for its concrete type.
    /// </summary>
    protected void Awake() {
		Server.Remote.Services.Register<RemoteImageService>(_remoteImageUploadService);
		Server.Remote.Services.Register<ZenriVik.Server.NoticeboardService>(new ZenriVik.Server.NoticeboardService());
		Server.Remote.Services.Register<ZenriVik.Server.Analytics.AnalyticsService>(new ZenriVik.Server.Analytics.AnalyticsService(new ZenriVik.Server.Analytics.AnalyticsProviderS3()));
		Server.Remote.Services.Register<ZenriVik.Server.Leaderboard.LeaderboardService>(new ZenriVik.Server.Leaderboard.LeaderboardService());
		Server.Remote.Services.Register<ZenriVik.Server.Auth.SteamAuthenticationService>(new ZenriVik.Server.Auth.SteamAuthenticationService());

		GameServices.Register<AchievementsService>(_achievementsService);
        GameServices.Register<IAudioFileService>(_audioFileService);
        GameServices.Register<IAudioService>(new AudioService());
		GameServices.Register<ISharingService>(_sharingService);
        GameServices.Register<ISpawner>(new SpawnerService());
		GameServices.Register<ImageStreamer>(_imageStreamer);
        GameServices.Register<SmashingService>(_smashingService);
		GameServices.Register<ZenriVik.Services.ILevelTransition>(_levelTransitionService);
		GameServices.Register<IErrorService>(new Engine.Services.UserErrorService());
		GameServices.Register<ZenriVik.Services.Steam.SteamService>(new ZenriVik.Services.Steam.SteamService());
	}

}
