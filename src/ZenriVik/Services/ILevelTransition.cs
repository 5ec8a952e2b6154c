using System;

namespace ZenriVik.Services
{
	/// <summary>
	/// Changes the scene behind a fade: to a level, to the main menu, or the loaded level again.
	/// </summary>
	public interface ILevelTransition : IGameService
	{
		void TransitionTo(LTVenue venue, LTGameMode mode, float fadeInTime, float fadeOutTime, Action onTransitionCompleted);

		void TransitionToMenu(float fadeInTime, float fadeOutTime, Action onTransitionCompleted);

		void Reload(float fadeInTime, float fadeOutTime, Action onTransitionCompleted);
	}
}
