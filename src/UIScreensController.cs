/*
 * Holds the menu and in-game UI roots and deactivates them in Awake, so each screen starts hidden
 * until something enables it. OpenScreen, SwitchToScreen, OnEnable, ShowWinScreen and
 * ShowLoseScreen have empty bodies, so PreviousScreen keeps its default and only the deactivation
 * has any effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIScreensController : MonoBehaviour {

	[SerializeField]
	private GameObject _mainMenu;
	[SerializeField]
	private GameObject _leaderboards;
	[SerializeField]
	private GameObject _settings;
	[SerializeField]
	private GameObject _levelSelect;
	[SerializeField]
	private GameObject _pauseMenu;
	[SerializeField]
	private GameObject _sharingMenu;
	[SerializeField]
	private GameObject _uploadingProgresScreen;
	[SerializeField]
	private GameObject _gameOverScreen;
	[SerializeField]
	private GameObject _winScreen;
	[SerializeField]
	private GameObject _inGameUI;

	public MainMenuOverlayController MainMenuUIController;
	private GameObject _currentMenuScreen;
	private UIScreen _previousScreen;

	[SerializeField]
	private EventSystem _eventSystem;

	public UIScreen PreviousScreen {
		get { return _previousScreen; }
	}

	public EventSystem EventSystem {
		get { return _eventSystem; }
	}

	/// <summary>
	/// Each call only deactivates one object, but an unassigned field throws and leaves the screens
	/// after it active.
	/// </summary>
	private void DisableUIScreensOnStart() {
		_mainMenu.SetActive(false);
		_leaderboards.SetActive(false);
		_settings.SetActive(false);
		_levelSelect.SetActive(false);
		_pauseMenu.SetActive(false);
		_sharingMenu.SetActive(false);
		_uploadingProgresScreen.SetActive(false);
		_inGameUI.SetActive(false);
		_gameOverScreen.SetActive(false);
		_winScreen.SetActive(false);
	}

	private void OpenScreen(GameObject screen) {
	}

	public void SwitchToScreen(UIScreen screen) {
	}

	private void OnEnable() {
	}

	public void ShowWinScreen() {
	}

	public void ShowLoseScreen() {
	}

	private void Awake() {
		DisableUIScreensOnStart();
	}
}
