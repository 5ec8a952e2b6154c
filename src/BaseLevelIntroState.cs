// BaseLevelIntroState

using UnityEngine;
using ZenriVik.UI;
using ZenriVik.Services;


/// <summary>
/// Level intro state. On entry it takes control of the current level and calls PlayIntroSequence,
/// which is empty here and meant for subclasses. It also sets sound effect volume to zero, and on
/// exit it raises it again through LerpSfxVolume.
/// </summary>
public abstract class BaseLevelIntroState: ZenriVik.GameState
{
    [SerializeField]
    protected LevelIntroSequence m_introSequencePlayer;

    protected override void OnEnter()
    {
        base.OnEnter();
        
		var level = Game.CurrentLevel;
		level.AquireControl();
		
		PlayIntroSequence();
		DoLevelIntroSoundShenanigans(Game);
	}
	
	protected override void OnExit()
	{
		base.OnExit();

		var audioService = GameServices.Get<IAudioService>();
		audioService.LerpSfxVolume(0.8f, 5f);
	}
	
	public static void DoLevelIntroSoundShenanigans(ZenriVik.LTGame game)
	{
		var audioService = GameServices.Get<IAudioService>();
		audioService.SFXVolume = 0f;
	}
	
	protected virtual void PlayIntroSequence()
	{
	}
}
