#if UNITY_STANDALONE
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Unlocks achievements using Steamworks.  Must have a valid steam_appid.txt in the root of the project folder.
/// </summary>
public class SteamAchievementsProvider : AchievementsProvider
{
	private HashSet<LTAchievements> _pending = new HashSet<LTAchievements>();
	private bool _ready;

	private Dictionary<LTAchievements, string> _achievementsId = new Dictionary<LTAchievements, string>(); 

	public SteamAchievementsProvider()
	{
		// SteamAchievementsProvider object is created before SteamworksDotNet has been initialized, so we have to
		// wait until it's connected before we check initial achievement status.
		SteamworksDotNet.Connected += OnConnected;

		_achievementsId.Add(LTAchievements.APPOneStoryLevel, "APPOneStoryLevel");
		_achievementsId.Add(LTAchievements.APPOneCheeseHuntLevel, "APPOneCheeseHuntLevel");
		_achievementsId.Add(LTAchievements.APPOneDemolishLevel, "APPOneDemolishLevel");
		_achievementsId.Add(LTAchievements.APPOneCircuitLevel, "APPOneCircuitLevel");
		_achievementsId.Add(LTAchievements.APPOneZeroGravityLevel, "APPOneZeroGravityLevel");
		_achievementsId.Add(LTAchievements.CompleteAllStoryLevels, "CompleteAllStoryLevels");
		_achievementsId.Add(LTAchievements.CompleteAllCheeseHuntLevels, "CompleteAllCheeseHuntLevels");
		_achievementsId.Add(LTAchievements.CompleteAllDemolishLevels, "CompleteAllDemolishLevels");
		_achievementsId.Add(LTAchievements.CompleteAllCircuitLevels, "CompleteAllCircuitLevels");
		_achievementsId.Add(LTAchievements.CompleteAllZeroGravityLevels, "CompleteAllZeroGravityLevels");
		_achievementsId.Add(LTAchievements.APPAllStoryLevels, "APPAllStoryLevels");
		_achievementsId.Add(LTAchievements.APPAllCheeseHuntLevels, "APPAllCheeseHuntLevels");
		_achievementsId.Add(LTAchievements.APPAllDemolishLevels, "APPAllDemolishLevels");
		_achievementsId.Add(LTAchievements.APPAllCircuitLevels, "APPAllCircuitLevels");
		_achievementsId.Add(LTAchievements.APPAllZeroGravityLevels, "APPAllZeroGravityLevels");
		_achievementsId.Add(LTAchievements.LaunchRocket, "LaunchRocket");
		_achievementsId.Add(LTAchievements.BreakTelevision, "BreakTelevision");
		_achievementsId.Add(LTAchievements.TurnOnHairdryer, "TurnOnHairdryer");
		_achievementsId.Add(LTAchievements.TurnOnChainsaw, "TurnOnChainsaw");
		_achievementsId.Add(LTAchievements.TurnOnLawnmower, "TurnOnLawnmower");
		_achievementsId.Add(LTAchievements.StartCar, "StartCar");
		_achievementsId.Add(LTAchievements.StoryRunFullEdibilityWithNoInvincibilityCheat, "StoryRunFullEdibilityWithNoInvincibilityCheat");
		_achievementsId.Add(LTAchievements.CheeseHuntRunFullIntegrity, "CheeseHuntRunFullIntegrity");
		_achievementsId.Add(LTAchievements.ZeroGravityRunLowFuel, "ZeroGravityRunLowFuel");
		_achievementsId.Add(LTAchievements.StoryRunWithInvincibilityCheat, "StoryRunWithInvincibilityCheat");
		_achievementsId.Add(LTAchievements.StoryRunBothSidesWithJam, "StoryRunBothSidesWithJam");
		_achievementsId.Add(LTAchievements.StoryRunLowEdibility, "StoryRunLowEdibility");
		_achievementsId.Add(LTAchievements.AirborneForNSeconds, "AirborneForNSeconds");
		_achievementsId.Add(LTAchievements.ClimbGarbageTruckInStoryMode, "ClimbGarbageTruckInStoryMode");
		_achievementsId.Add(LTAchievements.ToastFromTwoDifferentBurners, "ToastFromTwoDifferentBurners");
		_achievementsId.Add(LTAchievements.KnockSaltDown, "KnockSaltDown");
		_achievementsId.Add(LTAchievements.SkateWithWholemealBread, "SkateWithWholemealBread");
		_achievementsId.Add(LTAchievements.StoryRunBothSidesWithButter, "StoryRunBothSidesWithButter");
		_achievementsId.Add(LTAchievements.BecomeInedible, "BecomeInedible");
	}

	private void OnConnected()
	{
		Callback<UserAchievementStored_t>.Create(OnAchievementStored);
		Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);

		if (!SteamUserStats.RequestCurrentStats())
		{
			Debug.LogWarning("RequestCurrentStats failed");
		}
	}

	private static void OnAchievementStored(UserAchievementStored_t param)
	{
		Debug.Log("Achievement Stored: " + param.m_rgchAchievementName);
	}

	private void OnUserStatsReceived(UserStatsReceived_t param)
	{
		if (param.m_eResult != EResult.k_EResultOK)
		{
			Debug.LogWarning("Steam stats callback: " + param.m_eResult + " " + param.m_nGameID + " " + param.m_steamIDUser);
		}

		_ready = true;

		foreach (LTAchievements achievement in _pending)
		{
			UnlockAchievement(achievement);
		}

		_pending.Clear();
	}

	public void UnlockAchievement(LTAchievements achievement)
	{
		if (_ready)
		{
			if (_achievementsId.ContainsKey(achievement))
			{
				bool wasAlreadyAcquired;

				bool success = SteamUserStats.GetAchievement(_achievementsId[achievement], out wasAlreadyAcquired);

				if (!success)
				{
					Debug.LogWarning("Achievement check call returned false (achieved was " + wasAlreadyAcquired + ")");
					wasAlreadyAcquired = false; // It's not achieved until we know, right?
				}

				if (!wasAlreadyAcquired)
				{
					Debug.Log("Unlocking Steam achievement \"" + achievement + "\" (steam id \"" + _achievementsId[achievement] + "\")");

					bool setStatResult = SteamUserStats.SetAchievement(_achievementsId[achievement]);
					bool storeStatsResult = SteamUserStats.StoreStats();

					if (!setStatResult || !storeStatsResult)
					{
						Debug.LogWarning("Achievement unlock failed for \"" + achievement + "\": " + setStatResult + " " + storeStatsResult);
					}
				}
			}
			else
			{
				Debug.LogWarning("Trying to unlock achievement with no associated ID \"" + achievement + "\"");
			}
		}
		else
		{
			Debug.LogWarning("Unlocking achievement \"" + achievement + "\" before UserStats have been retrieved, caching and waiting for UserStats...");
			_pending.Add(achievement);
		}
	}

}
#endif
