/*
 * Once a game mode is loaded, turns this object on or off from its GameModes entry, then disables
 * itself. Until then, Update tries again each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenriVik;

public class ToggleByGameMode : MonoBehaviour {
	[HideInInspector]
	public List<bool> GameModes;

	protected void Awake() {
		Check();
	}

	private void Check() {
		LTGameMode? gameMode = LTGame.Instance.SceneManager.LoadedLTGameMode;
		if (gameMode.HasValue) {
			bool active = GameModes[(int)gameMode.Value];
			gameObject.SetActive(active);
			enabled = false;
		}
	}

	protected void Update() {
		Check();
	}
}
