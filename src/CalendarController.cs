/*
 * Builds and drives the main-menu calendar: a page of weekday slots for the selected game mode,
 * and cursor navigation across three zones (mode tabs, bread types, weekdays). Loading progress,
 * losing the Steam connection and getting it back all lead to PopulateCalendar. PopulateCalendar
 * tears down the old page, builds a day UI for each weekday that has a venue, and resets the
 * cursor. The SelectedGameMode and SelectedDay setters act as gates: they ignore locked modes and
 * locked days, so the navigation methods can ask for any neighbour. Submitting or clicking a day
 * uses the day's integer value as an index into the mode's level list and broadcasts a
 * StartLevelSignal.
 */
using ZenriVik;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CalendarController : MonoBehaviour
{
    // Story from the start: the first assignment in Start is refused until progress has loaded,
    // and the populate that follows the load shows this mode.
    private LTGameMode _selectedGameMode = LTGameMode.Story;
    /// <summary>
    /// Null while no day is highlighted. It is cleared on every page rebuild and set only by the
    /// SelectedDay setter, which takes only unlocked days.
    /// </summary>
    private CalendarWeekdays? _selectedDay = null;
    public CalendarCover CalendarCover;
    [SerializeField]
    private Transform _calendarPagePlane;
    [SerializeField]
    private Transform _breadDisplayPosition;
    [SerializeField]
    private GameObject _calendarPagePrefab;
    [SerializeField]
    private GameObject _comingSoonPrefab;
    [SerializeField]
    private GameObject _lockedPrefab;
    [SerializeField]
    private GameObject _completeInStoryModePrefab;
    [SerializeField]
    private GameObject _storyModeDayUiPrefab;
    [SerializeField]
    private GameObject _freeRoamModeDayUiPrefab;
    [SerializeField]
    private GameObject _cheeseHuntModeDayUiPrefab;
    [SerializeField]
    private GameObject _newLevelParticle;
    [SerializeField]
    private Texture _kitchenScreenshot;
    [SerializeField]
    private Texture _loungeScreenshot;
    [SerializeField]
    private Texture _bedroomScreenshot;
    [SerializeField]
    private Texture _bathroomScreenshot;
    [SerializeField]
    private Texture _garageScreenshot;
    [SerializeField]
    private Texture _gardenScreenshot;
    [SerializeField]
    private Texture _petrolStationScreenshot;
    [SerializeField]
    private Texture _epilogueScreenshot;
    /// <summary>
    /// Fallback that GetVenueScreenshot returns for any venue without its own texture.
    /// </summary>
    [SerializeField]
    private Texture _missingScreenshot;
    [SerializeField]
    private PositionTweener _introTweener;
    [SerializeField]
    private PositionTweener _hideTabsTweener;
    private GameObject _currentCalendarPage;
    private GameObject _currentBreadDisplay;
    /// <summary>
    /// One entry per built day slot. Building stops at the first day without a venue, so the keys
    /// form an unbroken run starting at Monday. The Count - 1 arithmetic in SelectDown relies on
    /// this.
    /// </summary>
    private readonly Dictionary<CalendarWeekdays, InteractableCalendarDayUI> _dayUIs = new Dictionary<CalendarWeekdays, InteractableCalendarDayUI>();
    private CalendarTabsController _tabs;
    private BreadSelectionMenuController _breadTypes;
    /// <summary>
    /// Which zone the directional and submit inputs act on.
    /// </summary>
    private UIArea _cursorCurrentArea;

    public void RevealTabs()
    {
        _introTweener.PlayTween(0f);
    }

    public void HideTabs()
    {
        _hideTabsTweener.PlayTween(0f);
    }

    public void Start()
    {
        // Subscribed before the first SelectedGameMode assignment, so a load that finishes later
        // still triggers a populate.
        LTProgress.Loaded += OnProgressLoaded;
        GameServices.Get<IErrorService>().AddListener<SteamConnectionError>(OnSteamDisconnected);
        _tabs = GetComponentInChildren<CalendarTabsController>();
        _cursorCurrentArea = UIArea.GameModes;
        this.SelectedGameMode = LTGameMode.Story;

        // Runs even when progress is not loaded, in which case every cover mode is marked locked
        // until PopulateCalendar refreshes it.
        RefreshCalendarCover();
    }

    protected void OnDestroy()
    {
        LTProgress.Loaded -= OnProgressLoaded;
        GameServices.Try<IErrorService>(errors => errors.RemoveListener<SteamConnectionError>(OnSteamDisconnected));
    }

    private void OnProgressLoaded()
    {
        // Invoke finds the method by its string name, so renaming PopulateCalendar breaks this
        // call without a compile error. The 0.1 s delay defers the rebuild instead of running it
        // inside the Loaded event.
        Invoke("PopulateCalendar", 0.1f);
    }

    private void OnSteamDisconnected(SteamConnectionError steamConnectionError)
    {
        Debug.LogWarning("Steam is disconnected");
        // The page is rebuilt right away, and again after a short delay once the error reports
        // Resolved.
        steamConnectionError.Resolved += OnSteamConnectionRestored;
        PopulateCalendar();
    }

    private void OnSteamConnectionRestored(IError error)
    {
        // This Resolved subscription is not removed in OnDestroy, so the handler can run after the
        // component is destroyed. Unity's overloaded == reports a destroyed object as null, and
        // the early return avoids calling Invoke on it.
        if (this == null)
        {
            return;
        }

        Invoke("PopulateCalendar", 0.1f);
        Debug.Log("Steam connection restored.");
    }

    public LTGameMode SelectedGameMode
    {
        get
        {
            return _selectedGameMode;
        }

        set
        {
            // A locked mode is ignored without any error, so tab navigation can land on one
            // harmlessly.
            if (!LTProgress.HasUnlockedMode(value))
            {
                return;
            }

            // The null-page check forces the first populate even when the value equals the Story
            // default.
            if (_selectedGameMode != value || _currentCalendarPage == null)
            {
                _selectedGameMode = value;
                PopulateCalendar();
            }
        }
    }

    public void PopulateCalendar()
    {
        // Calls made before loading are dropped; OnProgressLoaded schedules the populate that
        // comes afterwards.
        if (!LTProgress.IsLoaded)
        {
            return;
        }

        CreateAndPopulateCalendarPage();
        // The cursor goes back to the mode tabs. While CheeseHunt is locked, SelectDown pushes it
        // on; for any mode other than FreeRoam that lands on Monday in the weekday zone, if Monday
        // is unlocked.
        _cursorCurrentArea = UIArea.GameModes;
        if (!LTProgress.HasUnlockedMode(LTGameMode.CheeseHunt))
        {
            SelectDown();
        }

        RefreshCalendarCover();
    }

    private void RefreshCalendarCover()
    {
        foreach (CalendarCoverGameMode mode in CalendarCover.GameModes)
        {
            mode.UI.IsLocked = !LTProgress.IsLoaded || !LTProgress.HasUnlockedMode(mode.Mode);
            var gameMode = LTGame.Instance.GameModes[mode.Mode];

            CalendarCoverPhotoUI cp = mode.UI.Target.GetComponent<CalendarCoverPhotoUI>();
            if (cp != null)
            {
                cp.SetTitleImageBackgroundColor(gameMode.Color);
            }
        }
    }

    public static GameObject InstantiateAndParentWithDefaultTransformTo(GameObject prefab, Transform parent)
    {
        // A null prefab yields null, so optional prefabs can be passed in without a check.
        if (prefab != null)
        {
            GameObject newGameObject = (GameObject)Instantiate(prefab);
            var newTransform = newGameObject.transform;
            // Assigning parent keeps the world transform, so the local scale, rotation and
            // position are reset afterwards to put the instance exactly on the parent's origin.
            newTransform.parent = parent;
            newTransform.localScale = Vector3.one;
            newTransform.localRotation = Quaternion.identity;
            newTransform.localPosition = Vector3.zero;
            return newGameObject;
        }

        return null;
    }

    private void CreateAndPopulateCalendarPage()
    {
        // Clears _dayUIs first; otherwise the Add calls below would throw on keys left over from
        // the previous page.
        RemoveCurrentPage();

        _currentCalendarPage = InstantiateAndParentWithDefaultTransformTo(_calendarPagePrefab, _calendarPagePlane);

        CalendarPage calendarPage = _currentCalendarPage.GetComponent<CalendarPage>();

        GameObject breadDisplayUIPrefab = LTGame.Instance.GameModes[_selectedGameMode].BreadDisplayUI;
        // A mode without a bread display prefab gets none; the previous display was already
        // destroyed in RemoveCurrentPage.
        if (breadDisplayUIPrefab != null)
        {
            _currentBreadDisplay = InstantiateAndParentWithDefaultTransformTo(breadDisplayUIPrefab, _breadDisplayPosition);
        }

        // Enum.GetValues returns the weekdays in ascending value order, so slots are filled from
        // Monday onward.
        var weekdays = (CalendarWeekdays[])Enum.GetValues(typeof(CalendarWeekdays));

        var dayUIPrefab = LTGame.Instance.GameModes[_selectedGameMode].DayUI;
        // Without a day UI prefab the page stays empty and _dayUIs has no entries.
        if (dayUIPrefab != null)
        {
            bool areAnyUnclearedLevelsUnlocked = false;
            foreach (var day in weekdays)
            {
                try
                {
                    var venueNullable = LTProgress.GetLTVenueFromDay(day, _selectedGameMode);
                    if (venueNullable == null)
                    {
                        if (day == CalendarWeekdays.Monday)
                        {
                            Debug.LogWarning("CalendarController.CreateAndPopulateCalendarPage: Trying to create page for mode \"" + _selectedGameMode + "\" but it doesn't have any unlocked levels");
                        }

                        // The coming-soon marker goes only on the first day without a venue, and
                        // only when every earlier day's level is cleared. Example: if Monday to
                        // Wednesday are cleared and Thursday has no venue, Thursday gets the
                        // marker; if Tuesday were uncleared, Thursday would stay blank.
                        if (!areAnyUnclearedLevelsUnlocked)
                        {
                            InstantiateAndParentWithDefaultTransformTo(_comingSoonPrefab, calendarPage.GetParentTransformForDay(day));
                        }

                        // Building stops at the first day without a venue, so later days get no
                        // slot at all.
                        break;
                    }

                    var venue = venueNullable.Value;

                    GameObject instance = InstantiateAndParentWithDefaultTransformTo(dayUIPrefab.gameObject, calendarPage.GetParentTransformForDay(day));
                    InteractableCalendarDayUI interactableDayUI = instance.GetComponent<InteractableCalendarDayUI>();
                    interactableDayUI.Initialize(_selectedGameMode, day, venue, GetVenueScreenshot(venue));

                    _dayUIs.Add(day, interactableDayUI);

                    areAnyUnclearedLevelsUnlocked = areAnyUnclearedLevelsUnlocked || !LTProgress.HasLevelBeenCleared(venue, _selectedGameMode);

                    // Epilogue never gets an overlay, even when locked. Other locked days get the
                    // story-mode overlay when story progress is the only blocker, and the generic
                    // locked overlay otherwise.
                    if (!LTProgress.IsLevelUnlocked(venue, _selectedGameMode) && venue != LTVenue.Epilogue)
                    {
                        if (LTProgress.IsLevelLockedSolelyBecauseOfStoryMode(venue, _selectedGameMode))
                        {
                            InstantiateAndParentWithDefaultTransformTo(_completeInStoryModePrefab, calendarPage.GetParentTransformForDay(day));
                        }
                        else
                        {
                            InstantiateAndParentWithDefaultTransformTo(_lockedPrefab, calendarPage.GetParentTransformForDay(day));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    // A bare throw keeps the original stack trace after logging, and it aborts the
                    // remaining days.
                    throw;
                }
            }
        }
    }

    private void RemoveCurrentPage()
    {
        foreach (var dayUI in _dayUIs)
        {
            // Each day UI is notified before its page is destroyed.
            dayUI.Value.OnCalendarPageReplace();
        }

        _dayUIs.Clear();

        _selectedDay = null;
        if (_currentCalendarPage != null)
        {
            Destroy(_currentCalendarPage);
        }

        if (_currentBreadDisplay != null)
        {
            Destroy(_currentBreadDisplay);
        }
    }

    private Texture GetVenueScreenshot(LTVenue venue)
    {
        switch (venue)
        {
            case LTVenue.Kitchen:
                return _kitchenScreenshot;

            case LTVenue.Lounge:
                return _loungeScreenshot;

            case LTVenue.Bedroom:
                return _bedroomScreenshot;

            case LTVenue.Bathroom:
                return _bathroomScreenshot;

            case LTVenue.Garage:
                return _garageScreenshot;

            case LTVenue.Garden:
                return _gardenScreenshot;

            case LTVenue.PetrolStation:
                return _petrolStationScreenshot;

            case LTVenue.Epilogue:
                return _epilogueScreenshot;

            default:
                return _missingScreenshot;
        }
    }

    public CalendarWeekdays SelectedDay
    {
        set
        {
            // Value throws when the day has no venue in this mode. Every caller in this class
            // passes either a day already in _dayUIs or Monday after checking that _dayUIs is
            // non-empty.
            var venue = LTProgress.GetLTVenueFromDay(value, this.SelectedGameMode).Value;

            bool unlocked = LTProgress.IsLevelUnlocked(venue, this.SelectedGameMode);

            // A locked day is ignored entirely: the selection and the cursor zone both stay as
            // they were.
            if (!unlocked)
            {
                return;
            }

            // Re-selecting the current day skips the highlight calls but still moves the cursor
            // into the weekday zone.
            if (_selectedDay != value)
            {
                if (!_dayUIs.ContainsKey(value))
                {
                    throw new Exception("CalendarController.SelectedDay setter: trying to set to day \"" + value + "\" that doesn't have an UI");
                }

                // The old day is deselected before the new one is selected, so only one day UI is
                // highlighted through this setter.
                if (_selectedDay.HasValue)
                {
                    _dayUIs[_selectedDay.Value].OnDeselected();
                }

                _selectedDay = value;
                _dayUIs[_selectedDay.Value].OnSelected();
            }

            _cursorCurrentArea = UIArea.Weekdays;
        }
    }

    public void SelectRight()
    {
        switch (_cursorCurrentArea)
        {
            case UIArea.GameModes:
                {
                    // The setter may refuse a locked tab; the particle and MainMenuState calls
                    // below then act on the unchanged mode.
                    SelectedGameMode = _tabs.GetTabToTheRightOf(_selectedGameMode);
                    _tabs.HideNewUnlockParticle(SelectedGameMode);
                    MainMenuState.SelectedMode = _selectedGameMode;
                    break;
                }

            case UIArea.BreadTypes:
                {
                    // The bread menu is looked up again on each press, so the reference follows
                    // whichever bread menu is currently among the children.
                    _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                    _breadTypes.SelectBreadRight();
                    _breadTypes.CurrentSelectedButton.SelectBread();
                    break;
                }

            case UIArea.Weekdays:
                {
                    // Right does nothing from Thursday, the end of the top row, or from Sunday. A
                    // right neighbour without a UI is skipped, and a locked one is refused by the
                    // setter.
                    if (_selectedDay != CalendarWeekdays.Thursday && _selectedDay != CalendarWeekdays.Sunday)
                    {
                        var newDay = _selectedDay.Value + 1;
                        if (_dayUIs.ContainsKey(newDay))
                        {
                            SelectedDay = newDay;
                        }
                    }

                    break;
                }

            default:
                Debug.LogWarning("CalenderController.SelectLeft: Unknown cursor area \"" + _cursorCurrentArea + "\"");
                break;
        }
    }

    public void SelectLeft()
    {
        switch (_cursorCurrentArea)
        {
            case UIArea.GameModes:
                SelectedGameMode = _tabs.GetTabToTheLeftOf(_selectedGameMode);
                _tabs.HideNewUnlockParticle(SelectedGameMode);
                MainMenuState.SelectedMode = _selectedGameMode;
                break;
            case UIArea.BreadTypes:
                _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                _breadTypes.SelectBreadLeft();
                _breadTypes.CurrentSelectedButton.SelectBread();
                break;
            case UIArea.Weekdays:
                // Monday and Friday start the two rows. No ContainsKey check is needed here: built
                // days run unbroken from Monday, so the left neighbour of any built day is also
                // built.
                if (_selectedDay != CalendarWeekdays.Monday && _selectedDay != CalendarWeekdays.Friday)
                {
                    SelectedDay = _selectedDay.Value - 1;
                }

                break;
            default:
                Debug.LogWarning("CalenderController.SelectLeft: Unknown cursor area \"" + _cursorCurrentArea + "\"");
                break;
        }
    }

    public void SelectUp()
    {
        Debug.Log(_cursorCurrentArea);
        switch (_cursorCurrentArea)
        {
            case UIArea.GameModes:
                break;
            case UIArea.BreadTypes:
                _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                if (_breadTypes != null)
                {
                    _breadTypes.CurrentSelectedButton.GamepadDeHighlight();
                }

                _cursorCurrentArea = UIArea.GameModes;
                break;
            case UIArea.Weekdays:
                // Days after Thursday sit in the bottom row and move up by four, for example
                // Saturday to Tuesday. From the top row the cursor leaves the weekdays.
                if (_selectedDay.Value > CalendarWeekdays.Thursday)
                {
                    var newDay = _selectedDay.Value - 4;
                    SelectedDay = newDay;
                }
                else
                {
                    _cursorCurrentArea = UIArea.BreadTypes;
                    // Outside FreeRoam the recursion passes straight through the BreadTypes case,
                    // which sends the cursor on to the mode tabs.
                    if (SelectedGameMode != LTGameMode.FreeRoam)
                    {
                        SelectUp();
                    }
                    else
                    {
                        // Uses the _breadTypes reference cached by an earlier lookup instead of
                        // fetching it here.
                        _breadTypes.CurrentSelectedButton.GamepadHighlight();
                    }
                }

                break;
            default:
                Debug.LogWarning("CalenderController.SelectUp: Unknown cursor area \"" + _cursorCurrentArea + "\"");
                break;
        }
    }

    public void SelectDown()
    {
        switch (_cursorCurrentArea)
        {
            case UIArea.GameModes:
                _cursorCurrentArea = UIArea.BreadTypes;
                MainMenuState.SelectedMode = _selectedGameMode;
                // Outside FreeRoam the recursion continues through the bread zone into the
                // weekdays.
                if (SelectedGameMode != LTGameMode.FreeRoam)
                {
                    SelectDown();
                }
                else
                {
                    _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                    _breadTypes.CurrentSelectedButton.GamepadHighlight();
                }

                break;
            case UIArea.BreadTypes:
                _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                if (_breadTypes != null)
                {
                    _breadTypes.CurrentSelectedButton.GamepadDeHighlight();
                }

                // With no day UIs or no unlocked Monday, the cursor stays on bread types.
                if (_dayUIs.Count > 0)
                {
                    if (!_selectedDay.HasValue)
                    {
                        SelectedDay = CalendarWeekdays.Monday;
                    }

                    if (_selectedDay.HasValue)
                    {
                        _cursorCurrentArea = UIArea.Weekdays;
                    }
                }

                // Only free roam shows bread types; elsewhere the cursor goes back to the mode tabs.
                if (_cursorCurrentArea == UIArea.BreadTypes && SelectedGameMode != LTGameMode.FreeRoam)
                {
                    _cursorCurrentArea = UIArea.GameModes;
                }

                break;
            case UIArea.Weekdays:
                // Monday to Wednesday move down by four. Example: with Monday to Saturday built
                // (Count 6), Wednesday + 4 is Sunday, which has no UI; 6 exceeds Friday's value,
                // so with Monday as 0 the cursor goes to day value 5, Saturday.
                if (_selectedDay.Value < CalendarWeekdays.Thursday)
                {
                    var newDay = _selectedDay.Value + 4;

                    if (_dayUIs.ContainsKey(newDay))
                    {
                        SelectedDay = newDay;
                    }
                    else if (_dayUIs.Count > (int)CalendarWeekdays.Friday)
                    {
                        SelectedDay = (CalendarWeekdays)(_dayUIs.Count - 1);
                    }
                }
                else if (_selectedDay == CalendarWeekdays.Thursday)
                {
                    SelectedDay = (CalendarWeekdays)(_dayUIs.Count - 1);
                }

                break;
            default:
                Debug.LogWarning("CalenderController.SelectDown: Unknown cursor area \"" + _cursorCurrentArea + "\"");
                break;
        }
    }

    public void OnSubmit()
    {
        switch (_cursorCurrentArea)
        {
            case UIArea.GameModes:
                {
                    SelectDown();
                    _tabs.HideNewUnlockParticle(SelectedGameMode);
                    MainMenuState.SelectedMode = _selectedGameMode;
                    break;
                }

            case UIArea.BreadTypes:
                {
                    _breadTypes = GetComponentInChildren<BreadSelectionMenuController>();
                    // Applies the highlighted bread, then moves the cursor down into the weekdays.
                    _breadTypes.CurrentSelectedButton.SelectBread();
                    _breadTypes.CurrentSelectedButton.GamepadDeHighlight();
                    SelectDown();
                    break;
                }

            case UIArea.Weekdays:
                {
                    // The day's integer value indexes the mode's level list, so the list order
                    // must follow the weekday order. Because a locked day cannot be selected, only
                    // unlocked levels are started from here.
                    var levels = new List<LevelAsset>(LTGame.Instance.GameModes[_selectedGameMode].Levels);
                    if (_selectedDay.HasValue)
                    {
                        var venue = levels[(int)_selectedDay.Value].Venue;
                        LTGame.Broadcast(new StartLevelSignal(venue, _selectedGameMode));
                    }

                    break;
                }
        }
    }

    public void OnCalendarDayClicked(CalendarWeekdays day)
    {
        // Uses the same day-to-level index mapping as OnSubmit. A day value past the end of the
        // level list throws ArgumentOutOfRangeException.
        var levels = new List<LevelAsset>(LTGame.Instance.GameModes[_selectedGameMode].Levels);
        var venue = levels[(int)day].Venue;
        LTGame.Broadcast(new StartLevelSignal(venue, _selectedGameMode));
    }

    public void OnBack()
    {
        LTGame.Broadcast(new ZenriVik.MainMenu.Signals.ViewCommunity());
    }

    protected void Update()
    {
        // Runs every frame so the tabs are updated against the current mode.
        _tabs.UpdateTabs(_selectedGameMode);
    }

    /// <summary>
    /// Cursor zones, in the top-to-bottom order that SelectUp and SelectDown walk through.
    /// </summary>
    private enum UIArea
    {
        GameModes,
        BreadTypes,
        Weekdays
    }
}
