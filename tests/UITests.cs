/*
 * Builds UI pieces by hand from new GameObjects and checks that they animate and respond. Covered
 * pieces include slide, position, scale and rotate tweeners, the HUD stats bar, menu options and
 * the overlay, main menu navigation with camera moves, the loading fade, leaderboard views and
 * paging, counters, grades and popups, plus two HUD checks inside a running story level. Set
 * writes private fields by reflection, and Play feeds script commands to Program.Run. Objects are
 * mostly built inactive and activated once wired, so their start-up code sees every field already
 * set. The frame counts in the asserts work out at 60 frames to a second.
 */
using System.Reflection;
using Engine;
using UnityEngine;
using Xunit;
using ZenriVik;
using ZenriVik.MainMenu.Signals;
using ZenriVik.UI;

public class UITests : EngineTest
{
    /// <summary>
    /// Runs one command per line, such as "press Escape" or "wait 0.2", through Program.Run and
    /// discards its output.
    /// </summary>
    static void Play(string commands) { Program.Run(new System.IO.StringReader(commands), System.IO.TextWriter.Null); }

    static void Set(object target, string field, object value)
    {
        // Starts at the object's own type and walks up through base types until one declares the
        // field, so private fields declared by a base class can be set too.
        var type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static SlideUITweener SlideX(RectTransform target, float inX, float outX)
    {
        // Scenes.Slide builds the tweener. inX and outX are the x positions for slid in and slid
        // out, as the asserts show.
        return Scenes.Slide(target.gameObject, inX, outX);
    }

    static RectTransform Panel(string name)
    {
        return new GameObject(name).AddComponent<RectTransform>();
    }

    [Fact]
    public void SlideTweenerMovesItsTargetToTheEndPositionOverItsDuration()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var panel = Panel("Panel");
        var tweener = SlideX(panel, 0f, 100f);
        Frames(1);

        // Sliding out over 0.5 s, 15 frames is halfway from 0 to 100, hence the 40 to 60 range.
        // After 35 frames in all, x has reached 100 exactly.
        tweener.SlideOut(0.5f);
        Frames(15);
        Assert.InRange(panel.anchoredPosition.x, 40f, 60f);
        Frames(20);
        Assert.Equal(100f, panel.anchoredPosition.x);
        // With zero duration, SlideIn moves the panel straight back to 0 within two frames.
        tweener.SlideIn(0f);
        Frames(2);
        Assert.Equal(0f, panel.anchoredPosition.x);
    }

    [Fact]
    public void StatsBarShowsAndHidesItsPanels()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var bar = new GameObject("StatsBar").AddComponent<HUDStatsBar>();
        var panels = new[] { Panel("Time"), Panel("Edibility"), Panel("Grip") };
        var animators = new BasicHudElementAnimator[3];
        for (int i = 0; i < 3; i++)
        {
            animators[i] = new GameObject("Animator").AddComponent<BasicHudElementAnimator>();
            // Each animator gets its own slide tweener through its private _tweener field, hidden
            // at −200 and shown at 20.
            Set(animators[i], "_tweener", SlideX(panels[i], -200f, 20f));
        }
        bar.TimeAnimator = animators[0];
        bar.EdibilityAnimator = animators[1];
        bar.GripMeterAnimator = animators[2];
        Frames(1);

        // immediate: true puts every panel at its shown position within two frames. Hide animates
        // and is given 30 frames.
        bar.Show(immediate: true);
        Frames(2);
        Assert.All(panels, p => Assert.Equal(20f, p.anchoredPosition.x));
        bar.Hide();
        Frames(30);
        Assert.All(panels, p => Assert.Equal(-200f, p.anchoredPosition.x));
    }

    static MainMenuOptionUI Options()
    {
        return Scenes.Options(new GameObject("Menu"));
    }

    [Fact]
    public void SettingsOverlayOpensAtAnOptionShowingItsPageAndCloses()
    {
        var options = Options();
        var overlay = new GameObject("Overlay").AddComponent<MainMenuOverlayController>();
        overlay.Overlay = new GameObject("Root");
        overlay.Options = options;
        overlay.Pages = new[]
        {
            new MainMenuOverlayController.Page { Option = OverlayMenuOptions.Settings, Screen = new GameObject("SettingsPage") },
            new MainMenuOverlayController.Page { Option = OverlayMenuOptions.Quit, Screen = new GameObject("QuitPage") },
        };
        // Hide first puts the overlay into a known closed state before the checks.
        overlay.Hide();
        Assert.False(overlay.IsOpen);

        // Show with an option opens the overlay, turns on only that option's page and highlights
        // that option in the list, leaving Start unhighlighted.
        overlay.Show(OverlayMenuOptions.Settings);
        Assert.True(overlay.IsOpen);
        Assert.True(overlay.Overlay.activeSelf);
        Assert.True(overlay.Pages[0].Screen.activeSelf);
        Assert.False(overlay.Pages[1].Screen.activeSelf);
        Assert.True(options.SettingsOption.Highlight.activeSelf);
        Assert.False(options.StartOption.Highlight.activeSelf);

        overlay.Hide();
        Assert.False(overlay.IsOpen);
        Assert.False(overlay.Overlay.activeSelf);
    }

    [Fact]
    public void MenuOptionsStepUpAndDownAlongTheirLinksAndWrap()
    {
        var options = Options();
        // Selection starts at Resume. Stepping back from it wraps round to Quit, and two steps
        // forward from Quit land on Tutorial, with only the selected option highlighted.
        Assert.Equal(OverlayMenuOptions.Resume, options.Selection);
        options.SelectPrevious();
        Assert.Equal(OverlayMenuOptions.Quit, options.Selection);
        options.SelectNext();
        options.SelectNext();
        Assert.Equal(OverlayMenuOptions.Tutorial, options.Selection);
        Assert.True(options.TutorialOption.Highlight.activeSelf);
        Assert.False(options.QuitOption.Highlight.activeSelf);
    }

    /// <summary>A named camera move of the menu: a spline from the origin to the target's fixed camera.</summary>
    static TransitionCamera Move(CameraBase target)
    {
        // Two control points are parented under the spline, the first at the origin and the second
        // at the target camera's position.
        var spline = new GameObject("Path").AddComponent<CurvySpline>();
        for (int i = 0; i < 2; i++)
        {
            var cp = new GameObject("CP" + i);
            cp.transform.SetParent(spline.transform);
            cp.transform.position = i == 0 ? Vector3.zero : target.transform.position;
            cp.AddComponent<CurvySplineSegment>();
        }
        // The move is wired as transition → curve → spline camera → spline. Every link is a
        // private field set by reflection, except the curve's public Camera.
        var splineCamera = new GameObject("SplineCamera").AddComponent<SplineCamera>();
        Set(splineCamera, "_pathSpline", spline);
        var curve = new GameObject("Curve").AddComponent<AnimatedSplineCameraCurve>();
        curve.Camera = splineCamera;
        var transition = new GameObject("Move").AddComponent<AnimatedSplineCameraTransition>();
        Set(transition, "_camera", curve);
        Set(transition, "_target", target);
        return transition;
    }

    [Fact]
    public void MenuScreensMoveOnKeysAndSignalsAfterTheirCameraMoves()
    {
        // The boot scene supplies the game's user. A menu input context, built with a function
        // that always returns true, is declared and added so key presses reach the menu. finally
        // removes it so it does not outlast the test.
        Program.Start(Program.BootScene);
        var context = new MainMenuInputContext(Game.User[0].Input.Devices, () => true);
        Game.User[0].Input.DeclareContext(context);
        AddContext(context);
        try
        {
            var cameras = new GameObject("Cameras");
            // Inactive while its private cameras and moves are set, then activated. The views sit
            // 10 units apart along z, and both moves end at the third view.
            cameras.SetActive(false);
            var camera = cameras.AddComponent<MainMenuCameraController>();
            var views = new CameraBase[3];
            for (int i = 0; i < 3; i++)
            {
                views[i] = new GameObject("View" + i).AddComponent<FixedCamera>();
                views[i].transform.position = new Vector3(0, 0, 10f * (i + 1));
            }
            Set(camera, "_companyLogoCamera", views[0]);
            Set(camera, "_creditsCamera", views[1]);
            Set(camera, "_communityCamera", views[2]);
            camera._companyLogoToGameLogoCamera = Move(views[2]);
            camera._creditsToCommunityCamera = Move(views[2]);
            cameras.SetActive(true);
            var director = new GameObject("Director");
            director.SetActive(false);
            var cameraDirector = director.AddComponent<CameraDirector>();
            cameraDirector.UnityCamera = director.AddComponent<Camera>();
            Set(cameraDirector, "_cameraBlender", director.GetComponent<CameraBlender>());
            Set(cameraDirector, "_activeCamera", camera);
            director.SetActive(true);

            var go = new GameObject("Menu");
            go.SetActive(false);
            var menu = go.AddComponent<MainMenuNavigation>();
            menu.Data = new MainMenuData { Camera = camera };
            var logo = go.AddComponent<CompanyLogoActivity>();
            Set(logo, "_titleScreenDollyCamera", go.AddComponent<DollyZoomCameraModifier>());
            menu.CompanyLogo = logo;
            menu.Title = go.AddComponent<MainMenuUIState>();
            menu.Credits = go.AddComponent<CreditsScreenActivity>();
            menu.Community = go.AddComponent<MainMenuUIState>();
            go.SetActive(true);
            // Activating the menu makes it LTGame's main menu logic.
            Assert.Same(menu, LTGame.MainMenuLogic);

            menu.Goto(MainMenuStates.CompanyLogo);
            // Escape on the company logo leaves the state where it is.
            Play("press Escape\nwait 0.2");
            Assert.Equal(MainMenuStates.CompanyLogo, menu.StateMachine.CurrentState);
            // Space starts the move from the logo camera, which is still running half a second in.
            // The state reaches Title only 1.5 s later, after the move ends.
            Play("press Space\nwait 0.5");
            Assert.True(camera.IsTransitioning);
            Play("wait 1.5");
            Assert.Equal(MainMenuStates.Title, menu.StateMachine.CurrentState);

            menu.Goto(MainMenuStates.Credits);
            Play("wait 0.1");
            // The ViewCommunity signal starts the credits-to-community move at once, but the state
            // stays Credits until the move has played out.
            LTGame.Broadcast(new ViewCommunity());
            Assert.True(camera.IsTransitioning);
            Assert.Equal(MainMenuStates.Credits, menu.StateMachine.CurrentState);
            Play("wait 2");
            Assert.Equal(MainMenuStates.Community, menu.StateMachine.CurrentState);
            // Assert.Throws requires the exact type, so Goto must throw a plain System.Exception
            // here and not a subclass.
            Assert.Throws<System.Exception>(() => menu.Goto(MainMenuStates.LevelSelect));
        }
        finally
        {
            Game.Context.Remove(context);
        }
    }

    [Fact]
    public void LoadingScreenFadesInToCoverTheScreenAndOutAgain()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var go = new GameObject("Loading");
        go.SetActive(false);
        var fade = go.AddComponent<LoadingScreenUI>();
        var image = new GameObject("Image").AddComponent<UnityEngine.UI.Image>();
        // OverlayImage is declared on FullScreenOverlay, so reflection looks it up on that type
        // rather than on LoadingScreenUI.
        typeof(FullScreenOverlay).GetField("OverlayImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(fade, image);
        go.SetActive(true);
        Frames(1);
        Assert.Equal(0f, image.color.a);

        // FadeIn(0.5) brings alpha to about half by 15 frames and to 1 by 35. FadeOut then takes
        // it back to 0 in 35 frames.
        fade.FadeIn(0.5f);
        Frames(15);
        Assert.InRange(image.color.a, 0.3f, 0.7f);
        Frames(20);
        Assert.Equal(1f, image.color.a);
        fade.FadeOut(0.5f);
        Frames(35);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void ArrowKeysStepTheMenuOptionsOnTheCommunityScreen()
    {
        Program.Start(Program.BootScene);
        var context = new MainMenuInputContext(Game.User[0].Input.Devices, () => true);
        Game.User[0].Input.DeclareContext(context);
        AddContext(context);
        try
        {
            var menuObject = new GameObject("Menu");
            menuObject.SetActive(false);
            var menu = menuObject.AddComponent<MainMenuNavigation>();
            menu.Community = menuObject.AddComponent<MainMenuUIState>();
            menu.Credits = menuObject.AddComponent<MainMenuUIState>();
            menuObject.SetActive(true);
            // The menu starts on Credits. A DownArrow there leaves the selection on Resume, so
            // option stepping waits for the Community screen.
            menu.Goto(MainMenuStates.Credits);
            var options = Options();
            var go = new GameObject("Navigation");
            go.SetActive(false);
            Set(go.AddComponent<MainMenuOptionNavigation>(), "_optionUI", options);
            go.SetActive(true);
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(options.StartOption.gameObject);

            Play("press DownArrow\nwait 0.1");
            Assert.Equal(OverlayMenuOptions.Resume, options.Selection);
            menu.Goto(MainMenuStates.Community);
            // On Community, two Down presses and one Up end on Tutorial.
            Play("press DownArrow\nwait 0.1\npress DownArrow\nwait 0.1\npress UpArrow\nwait 0.1");
            Assert.Equal(OverlayMenuOptions.Tutorial, options.Selection);
        }
        finally
        {
            Game.Context.Remove(context);
        }
    }

    [Fact]
    public void GradesIntroPlaysItsPositionTweensAfterTheDelay()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var panel = Panel("Grade");
        var go = new GameObject("Tweens");
        go.SetActive(false);
        var tweener = go.AddComponent<PositionTweener>();
        Set(tweener, "_target", panel);
        // ForceStart puts x at −50 before the tween runs. The tween then ends at 10 over 0.5 s.
        tweener.XAxis = new PositionTweener.Component { Active = true, Tween = new PositionTweener.TweenStyle { ForceStart = true, Start = -50f, Target = 10f, Curve = AnimationCurve.Linear(0, 0, 1, 1) } };
        tweener.YAxis = new PositionTweener.Component { Tween = new PositionTweener.TweenStyle() };
        tweener.ZAxis = new PositionTweener.Component { Tween = new PositionTweener.TweenStyle() };
        tweener.Duration = 0.5f;
        var collection = go.AddComponent<UITweenCollection>();
        collection.Tweens = new UITweener[] { tweener };
        var animator = go.AddComponent<RampageGradesUIAnimator>();
        Set(animator, "_introTweens", collection);
        go.SetActive(true);
        Frames(1);

        animator.PlayIntro(0.5f);
        Frames(20);
        // Twenty frames falls inside the 30-frame (0.5 s) delay, yet x already shows the forced
        // start of −50.
        Assert.Equal(-50f, panel.anchoredPosition.x);
        Frames(30);
        // By frame 50 the tween is 20 of its 30 frames in: −50 + 60 × 20/30 = −10, inside the −40
        // to 0 range.
        Assert.InRange(panel.anchoredPosition.x, -40f, 0f);
        Frames(20);
        // By frame 70 the tween has run its full 0.5 s, so x rests on 10 and the tweener has
        // stopped.
        Assert.Equal(10f, panel.anchoredPosition.x);
        Assert.False(tweener.IsPlaying);
    }

    [Fact]
    public void ZeroGravityPopupFadesTheBackdropAndSwipesTheScreenAfterItsIntro()
    {
        Program.Start(Program.BootScene);
        var backdrop = new GameObject("Backdrop").AddComponent<UnityEngine.UI.Image>();
        var intro = new GameObject("Intro").AddComponent<IntroUI>();
        intro.NoteBackdrop = intro.gameObject.AddComponent<GraphicAlphaTweener>();
        Set(intro.NoteBackdrop, "_graphics", new System.Collections.Generic.List<UnityEngine.UI.Graphic> { backdrop });
        LTGame.Instance.IntroUI = intro;
        var camera = new GameObject("SwipeCamera");
        // The swipe camera and effect start disabled, so the test can see Play switch them on.
        camera.AddComponent<Camera>().enabled = false;
        var swipe = camera.AddComponent<FullscreenScreenSwipePostEffect>();
        swipe.Material = new Material((Shader)null);
        swipe.enabled = false;
        var popup = new GameObject("Popup").AddComponent<ZeroGravityIntroPopup>();
        popup.Animator = popup.gameObject.AddComponent<Animator>();
        popup.CameraSwipe = swipe;
        // Private timings: a 1 s intro, then a 0.5 s swipe.
        Set(popup, "_duration", 1f);
        Set(popup, "_swipeDuration", 0.5f);

        // Play sets the backdrop's alpha to 0 and enables the swipe and its camera straight away.
        popup.Play();
        Assert.Equal(0f, backdrop.canvasRenderer.GetAlpha());
        Assert.True(swipe.enabled && swipe.Camera.enabled);
        // 75 frames is 1.25 s, which is 15 frames into the 30-frame swipe, about halfway. By 105
        // frames the swipe is back to 0, with the effect and camera off.
        Frames(75);
        Assert.InRange(swipe.HorizontalSwipe, 0.2f, 0.8f);
        Frames(30);
        Assert.Equal(0f, swipe.HorizontalSwipe);
        Assert.False(swipe.enabled || swipe.Camera.enabled);
    }

    [Fact]
    public void TheCommunityScreenShowsTheLeaderboardWhoseButtonsTurnItsBoards()
    {
        Program.Start(Program.BootScene);
        var board = new GameObject("Leaderboard");
        board.SetActive(false);
        var view = board.AddComponent<LeaderboardView>();
        var labels = new UnityEngine.UI.Text[2];
        Set(view, "_boardNameLabel", labels[0] = new GameObject("Board").AddComponent<UnityEngine.UI.Text>());
        Set(view, "_gameModeNameLabel", labels[1] = new GameObject("Mode").AddComponent<UnityEngine.UI.Text>());
        Set(view, "_loadingCanvas", new GameObject("Loading"));
        Set(view, "_SortTopToggle", new GameObject("Top").AddComponent<UnityEngine.UI.Toggle>());
        Set(view, "_sortUserToggle", new GameObject("User").AddComponent<UnityEngine.UI.Toggle>());
        // Each tab table gets its own RectTransform and an empty row list before it is handed to
        // the view.
        foreach (var field in new[] { "_allTabView", "_friendTabView" })
        {
            var table = new GameObject(field).AddComponent<LeaderboardTableView>();
            table.RectTransform = table.gameObject.AddComponent<RectTransform>();
            Set(table, "_playerEntries", new System.Collections.Generic.List<LeaderboardViewEntry>());
            Set(view, field, table);
        }
        var controller = board.AddComponent<LeaderboardController>();
        Set(controller, "_view", view);
        var buttons = board.AddComponent<LeaderboardUINavigation>();
        Set(buttons, "_controller", controller);
        board.SetActive(true);
        // The controller is set on LTGame.Instance so the community screen uses it.
        LTGame.Instance.Leaderboard = controller;

        var cameras = new GameObject("Cameras");
        cameras.SetActive(false);
        var camera = cameras.AddComponent<MainMenuCameraController>();
        Set(camera, "_communityCamera", new GameObject("Community").AddComponent<FixedCamera>());
        cameras.SetActive(true);
        var go = new GameObject("Menu");
        go.SetActive(false);
        var menu = go.AddComponent<MainMenuNavigation>();
        menu.Data = new MainMenuData { Camera = camera };
        menu.Community = go.AddComponent<CommunityScreenActivity>();
        go.SetActive(true);

        // Entering Community shows the first board, labelled Tutorial in Story mode. Next moves to
        // kitchen_best_times, shown as Kitchen, and Previous returns to tutorial_best_times.
        menu.Goto(MainMenuStates.Community);
        Assert.Equal(new[] { "Tutorial", "Story" }, System.Array.ConvertAll(labels, t => t.text));
        buttons.NextLeaderboardButton();
        Assert.Equal("kitchen_best_times", controller.LeaderboardId);
        Assert.Equal("Kitchen", labels[0].text);
        buttons.PreviousLeaderboardButton();
        Assert.Equal("tutorial_best_times", controller.LeaderboardId);
    }

    [Fact]
    public void LeaderboardPageFillsItsRowsHighlightsThePlayerAndClearsTheRest()
    {
        var table = new GameObject("Table");
        table.SetActive(false);
        var view = table.AddComponent<LeaderboardTableView>();
        view.EntryHighlightColor = Color.red;
        view.EntryDefaultColor = Color.white;
        var rows = new System.Collections.Generic.List<LeaderboardViewEntry>();
        var names = new UnityEngine.UI.Text[3];
        for (int i = 0; i < 3; i++)
        {
            rows.Add(new GameObject("Row" + i).AddComponent<LeaderboardViewEntry>());
            // Each pass overwrites names[i], so it ends up holding the _nameText text, the last
            // one created.
            foreach (var field in new[] { "_rankText", "_scoreText", "_nameText" })
                Set(rows[i], field, names[i] = new GameObject(field).AddComponent<UnityEngine.UI.Text>());
            Set(rows[i], "_bgImage", new GameObject("Background").AddComponent<UnityEngine.UI.Image>());
        }
        Set(view, "_playerEntries", rows);
        table.SetActive(true);

        view.PopulateLeaderboardTable(new System.Collections.Generic.List<LeaderboardRecordData>
        {
            new LeaderboardRecordData { Rank = "1", Name = "Ann", Score = "01:00" },
            new LeaderboardRecordData { Rank = "2", Name = "Me", Score = "01:05", Highlight = true },
        });
        // Two records for three rows: the spare third row's name is cleared to an empty string.
        Assert.Equal(new[] { "Ann", "Me", "" }, System.Array.ConvertAll(names, t => t.text));
        // Only the record with Highlight set gets EntryHighlightColor. The others get
        // EntryDefaultColor.
        Assert.Equal(Color.red, rows[1].BackgroundImage.color);
        Assert.Equal(Color.white, rows[0].BackgroundImage.color);

        // Pages of 10 around a mid value. A mid of 3 gives the page starting at 1, and a mid of 25
        // gives 20 to 30.
        var pages = new PageIterator(10, 1);
        pages.Mid = 3;
        Assert.Equal(1, pages.Current.Min);
        pages.Mid = 25;
        Assert.Equal(20, pages.Current.Min);
        Assert.Equal(30, pages.Current.Max);
        // Two steps back from the page at 20 end on the page whose Min is 1.
        pages.MovePrevious();
        pages.MovePrevious();
        Assert.Equal(1, pages.Current.Min);
    }

    [Fact]
    public void CrackerCounterShowsCountOverCapacityAndFlashesItsText()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var panel = Panel("Counter");
        var go = new GameObject("CrackerCounter");
        go.SetActive(false);
        var counter = go.AddComponent<CrackerCounterUI>();
        counter.Animator = go.AddComponent<CrackerCounterAnimator>();
        Set(counter.Animator, "_tweener", SlideX(panel, 0f, 300f));
        Set(counter, "_animator", go.AddComponent<Animator>());
        var text = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
        text.color = Color.black;
        text.gameObject.AddComponent<FlashColour>().FlashColor = Color.red;
        Set(counter, "_counterText", text);
        go.SetActive(true);
        // Two frames after activation the panel sits at 300, the slid-out x, so the counter starts
        // hidden.
        Frames(2);
        Assert.Equal(300f, panel.anchoredPosition.x);

        counter.Show();
        // Capacity and count make up the text as count/capacity, here 3/10.
        counter.SetCapacity(10);
        counter.SetCount(3);
        Assert.Equal("3/10", text.text);
        // FlashText sets the flash colour at once. Forty frames later the text is back to its
        // original black, and Show has slid the panel in to 0.
        counter.FlashText();
        Assert.Equal(Color.red, text.color);
        Frames(40);
        Assert.Equal(Color.black, text.color);
        Assert.Equal(0f, panel.anchoredPosition.x);
    }

    [Fact]
    public void RampageGradesShowOneGradeWhoseFillCreepsToItsProgress()
    {
        var go = new GameObject("Grades");
        go.SetActive(false);
        var grades = go.AddComponent<RampageGradesUI>();
        // Builds one grade UI as a child of the grades object, with its own graphic and two fill
        // images.
        System.Func<string, RampageGradeUI> grade = name =>
        {
            var ui = new GameObject(name).AddComponent<RampageGradeUI>();
            ui.transform.SetParent(go.transform);
            ui.GradeGraphic = ui.gameObject.AddComponent<UnityEngine.UI.Image>();
            ui.GradeActualPctFill = new GameObject("Actual").AddComponent<UnityEngine.UI.Image>();
            ui.GradeIncrementPctFill = new GameObject("Increment").AddComponent<UnityEngine.UI.Image>();
            return ui;
        };
        grades.GradeB = grade("B");
        grades.GradeF = grade("F");
        go.SetActive(true);
        // Both grade objects are hidden once the container activates.
        Assert.False(grades.GradeB.gameObject.activeSelf || grades.GradeF.gameObject.activeSelf);

        // Showing B after F leaves only B visible.
        grades.Show(EGrades.F);
        grades.Show(EGrades.B);
        Assert.True(grades.GradeB.gameObject.activeSelf);
        Assert.False(grades.GradeF.gameObject.activeSelf);
        // The increment fill jumps straight to the new progress, while the actual fill creeps
        // towards it and is at 0.1 to 0.4 after 30 frames.
        grades.ProgressPct = 0.5f;
        Assert.Equal(0.5f, grades.GradeB.GradeIncrementPctFill.fillAmount);
        Frames(30);
        Assert.InRange(grades.GradeB.GradeActualPctFill.fillAmount, 0.1f, 0.4f);
        // A value lower than the actual fill moves the actual fill down to it at once.
        grades.ProgressPct = 0.1f;
        Assert.Equal(0.1f, grades.GradeB.GradeActualPctFill.fillAmount);
    }

    [Fact]
    public void ModeIntroPopupMovesScalesAndTurnsItsPanelIntoPlace()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var panel = Panel("Popup");
        var go = new GameObject("Intro");
        go.SetActive(false);
        var linear = AnimationCurve.Linear(0, 0, 1, 1);
        var move = go.AddComponent<PositionTweener>();
        // X is forced to start at −100. No Target is given, and the panel ends at x 0.
        move.XAxis = new PositionTweener.Component { Active = true, Tween = new PositionTweener.TweenStyle { ForceStart = true, Start = -100f, Curve = linear } };
        move.YAxis = move.ZAxis = new PositionTweener.Component { Tween = new PositionTweener.TweenStyle() };
        var scale = go.AddComponent<ScaleTweener>();
        scale.XAxis = new ScaleTweener.Component { Active = true, Tween = new ScaleTweener.TweenStyle { ForceStart = true, Target = 1f, Curve = linear } };
        scale.YAxis = new ScaleTweener.Component { Tween = new ScaleTweener.TweenStyle() };
        var turn = go.AddComponent<RotateTweener>();
        turn.RollTween = new RotateTweener.Component { Active = true, Tween = new RotateTweener.TweenStyle { Target = 90f, Curve = linear } };
        turn.PitchTween = turn.YawTween = new RotateTweener.Component { Tween = new RotateTweener.TweenStyle() };
        foreach (UITweener tweener in new UITweener[] { move, scale, turn })
            Set(tweener, "_target", panel);
        move.Duration = scale.Duration = turn.Duration = 0.5f;
        var popup = go.AddComponent<LevelIntroPopupUI>();
        Set(popup, "_positionTweener", move);
        Set(popup, "_scaleTweener", scale);
        Set(popup, "_rotateTweener", turn);
        go.SetActive(true);
        Frames(1);

        popup.Play();
        // Fifteen frames is half of the 0.5 s each tween takes, so x is near −50 and scale near
        // 0.5.
        Frames(15);
        Assert.InRange(panel.anchoredPosition.x, -70f, -30f);
        Assert.InRange(panel.localScale.x, 0.3f, 0.7f);
        // After 45 frames all three tweens have finished: position 0, scale 1, roll 90°.
        Frames(30);
        Assert.Equal(0f, panel.anchoredPosition.x);
        Assert.Equal(1f, panel.localScale.x);
        Assert.Equal(90f, panel.localRotation.eulerAngles.z, 3);

        // In the second run yaw turns to 45, and roll waits 0.25 s before heading back to 0.
        turn.YawTween = new RotateTweener.Component { Active = true, Tween = new RotateTweener.TweenStyle { Target = 45f, Curve = linear } };
        turn.RollTween.Tween.Delay = 0.25f;
        turn.RollTween.Tween.Target = 0f;
        turn.PlayTween();
        Frames(40);
        // Roll waits 15 frames, then runs 25 of its 30: 90 − 90 × 25/30 = 15°, inside the 5 to 25
        // range.
        Assert.InRange(panel.localRotation.eulerAngles.z, 5f, 25f);
    }

    [Fact]
    public void StatsBarShowsThePlayTimeAndTheEdibilityTheHudIsGiven()
    {
        // Reset so the core loads again for this level.
        LTCore.IsLoaded = false;
        Program.Start("Story_Kitchen");
        Frames(120);
        // Program.Screen lists UI text as "path: text" lines, which the asserts match whole.
        Assert.Contains("LTGame/HUD/StatsBar/Time/timeLabel: 00:01", Program.Screen());
        LTGame.Instance.Bread.health.edibility.Percent = 42f;
        // FlashEdibility pushes the bread's edibility to the label, which shows 42% a frame later.
        LTGame.Instance.HUDView.FlashEdibility();
        Frames(1);
        Assert.Contains("LTGame/HUD/StatsBar/edibilityLabel: 42%", Program.Screen());
    }

    [Fact]
    public void TheBreadsCornerHandlesShowTheirKeysUnderKeyboardAndMouseAndARebindingAtOnce()
    {
        LTCore.IsLoaded = false;
        // The scheme is stored before the level starts, so the handles come up with keyboard keys.
        PlayerPrefs.SetInt("ControlScheme", (int)ControlSchemes.KeyboardAndMouse);
        Program.Start("Story_Kitchen");
        Frames(60);
        // The top-left corner shows 1 as its pivot key and Q as its hold key.
        Assert.Contains("Story_Kitchen/Bread/BreadHandlesUI(Clone)/TL/Label/Pivot/Key: 1", Program.Screen());
        Assert.Contains("Story_Kitchen/Bread/BreadHandlesUI(Clone)/TL/Label/Hold/Key: Q", Program.Screen());
        // The bread rests on the venue's floor, so holding the key shown pivots the corner onto it.
        Play("hold Alpha1\nwait 0.1");
        Assert.Equal("Floor", LTGame.Instance.Bread.GetCorner(BreadCorners.TopLeft).attachJoint.connectedBody.transform.parent.name);
        Play("release Alpha1\nwait 0.1");
        // Rebinding GrabTL to G shows on the hold label one frame later, with no restart of the
        // level.
        Game.User[0].Input.KeyBindings.SetBinding(TraversalKeyBindings.Actions.GrabTL, KeyCode.G);
        Frames(1);
        Assert.Contains("Story_Kitchen/Bread/BreadHandlesUI(Clone)/TL/Label/Hold/Key: G", Program.Screen());
        // The overlays go on, as a level's intro puts them; the option that hides them hides the pivot
        // markers too. Both are put back before the asserts, so no later test inherits them.
        var pivot = LTGame.Instance.Bread.HandlesUI.CornerUIs[0].UI.PivotUI;
        GameManager.Instance.ShowControlOverlays = true;
        // Each setting gets a frame before the pivot marker's Visible is read.
        Frames(1);
        bool shown = pivot.Visible;
        Preferences.ControlsOverlayHidden = 1;
        Frames(1);
        bool hidden = !pivot.Visible;
        Preferences.ControlsOverlayHidden = 0;
        GameManager.Instance.ShowControlOverlays = false;
        Assert.True(shown);
        Assert.True(hidden);
    }
}
