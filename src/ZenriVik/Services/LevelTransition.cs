/*
 * Runs screen-covered transitions to a level, a reload or the main menu. Each public method
 * unpauses the game and stops this component's running transition first, so a later call replaces
 * an earlier one. Every routine fades the loading screen in and waits inDuration, then clears the
 * camera director and asks SceneManager to load. It polls a flag each frame until the load
 * callback sets it, then runs onComplete and fades the screen out.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenriVik.Services;

namespace ZenriVik.Services
{
	public class LevelTransition : MonoBehaviour, IService, IGameService, ILevelTransition
	{
		[SerializeField]
		private Engine.CameraDirector _camera;
		[SerializeField]
		private LoadingScreenUI _fadeController;
		[SerializeField]
		private SceneManager _sceneManager;

		public void Reload(float inDuration, float outDuration, Action onComplete)
		{
			GameManager.Instance.UnpauseGame();
			// This stops only this component's coroutines. A load already handed to SceneManager
			// keeps running there, and its callback then sets a flag that no routine is polling.
			StopAllCoroutines();
			StartCoroutine(ReloadRoutine(inDuration, outDuration, onComplete));
		}
		public void TransitionTo(LTVenue venue, LTGameMode mode, float inDuration, float outDuration, Action onComplete)
		{
			GameManager.Instance.UnpauseGame();
			StopAllCoroutines();
			StartCoroutine(TransitionRoutine(venue, mode, inDuration, outDuration, onComplete));
		}

		public void TransitionToMenu(float inDuration, float outDuration, Action onComplete)
		{
			GameManager.Instance.UnpauseGame();
			StopAllCoroutines();
			StartCoroutine(MenuTransitionRoutine(inDuration, outDuration, onComplete));
		}

		private IEnumerator MenuTransitionRoutine(float inDuration, float outDuration, Action onComplete)
		{
			_fadeController.FadeIn(inDuration);
			yield return new WaitForSeconds(inDuration);
			
			_camera.Clear();

			bool loaded = false;
			_sceneManager.LoadMainMenu(() => { loaded = true; });

			while (!loaded)
			{
				yield return null;
			}

			// The master camera switches to the menu camera once the menu scene exists, before
			// onComplete runs.
			LTGame.Instance.MasterCamera.Transition(LTGame.MainMenuLogic.Data.Camera, Engine.StaticBlendFactor.Full);

			if (onComplete != null)
				onComplete();

			_fadeController.FadeOut(outDuration);
			yield return new WaitForSeconds(outDuration);
		}

		private IEnumerator ReloadRoutine(float inDuration, float outDuration, Action onComplete)
		{
			_fadeController.FadeIn(inDuration);
			yield return new WaitForSeconds(inDuration);

			_camera.Clear();

			bool loaded = false;
			_sceneManager.ReloadLevel(() => { loaded = true; });


			while (!loaded)
			{
				yield return null;
			}

			// A fixed 1.5 seconds is added after the reload, on top of SceneManager's own
			// post-unload delay.
			yield return new WaitForSeconds(1.5f);
			
			if (onComplete != null)
				onComplete();

			_fadeController.FadeOut(outDuration);
			yield return new WaitForSeconds(outDuration);
		}

		private IEnumerator TransitionRoutine(LTVenue venue, LTGameMode mode, float inDuration, float outDuration, Action onComplete)
		{
			_fadeController.FadeIn(inDuration);
			
			yield return new WaitForSeconds(inDuration);
			
			_camera.Clear();

			bool loaded = false;

			// Only the venue is compared. With no level loaded, LoadedLTVenue is null and never
			// equals venue, so the first load goes through LoadLevel.
			if (_sceneManager.LoadedLTVenue == venue)
			{
				_sceneManager.ReloadLevel(() => { loaded = true; });
			}
			else
			{
				_sceneManager.LoadLevel(venue, mode, level => { loaded = true;});
			}

			while (!loaded)
			{
				yield return null;
			}

			if (onComplete != null)
				onComplete();

			_fadeController.FadeOut(outDuration);
			yield return new WaitForSeconds(outDuration);
		}
	}
}
