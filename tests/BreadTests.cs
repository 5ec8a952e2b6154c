/*
 * Each test drives a fresh bread through frames with held or pressed keys and hand-sent collision
 * and trigger messages, then checks its corners, velocities, health, texture, camera and HUD. The
 * constructor sets up the game: it registers audio services over a library of named clips, builds
 * the game object with a camera, depth-of-field target and hurt overlay, sets an inactive level to
 * story mode, and builds and unfreezes the bread. Dispose releases the keys the tests hold and
 * unregisters the services that some tests add. The reflection helpers Get and Set reach private
 * fields, and Box and Hit make the colliders and collisions that the messages carry.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenriVik;

/// <summary>
/// The bread of a level scene (Scenes.BuildBread) and the props acting on it. Physics is not simulated:
/// the collision and trigger messages are sent here in the engine's place.
/// </summary>
public class BreadTests : EngineTest, IDisposable
{
    /// <summary>
    /// The bread every test acts on. xUnit creates a new class instance for each test, so every
    /// test gets a newly built bread and starts from its own setup.
    /// </summary>
    readonly BreadControl m_bread;

    public BreadTests()
    {
        var library = new GameObject("Audio");
        // The loop makes one child AudioFile per id under the library object. Each file's private
        // _clip field gets a one-second clip named after the id, and the FireCracklingLoop id is
        // the one the BBQ test later finds as a sound.
        foreach (var id in new[] { "BreadAttach", "BreadDettach", "BreadAttachDynamic", "BreadDettachDynamic", "BreadBurning", "BreadRocket", "BreadHurting", "FireCracklingLoop" })
        {
            var file = new GameObject(id).AddComponent<AudioFile>();
            file.transform.SetParent(library.transform, false);
            Set(file, "_clip", new AudioClip(id, 1f));
        }

        // The service is added to the library only after the clip children exist. Its private
        // _mixer is filled by reflection, and Dispose unregisters it along with the audio service.
        var files = library.AddComponent<AudioFileService>();
        Set(files, "_mixer", new UnityEngine.Audio.AudioMixer());
        GameServices.Register<IAudioFileService>(files);
        GameServices.Register<IAudioService>(new AudioService());
        var core = new GameObject("LTGame");
        core.AddComponent<InputService>();
        var game = core.AddComponent<LTGame>();
        game.MainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        // Unity's Camera.main looks cameras up by the MainCamera tag.
        game.MainCamera.tag = "MainCamera";
        game.DoFTarget = core.AddComponent<DoFTarget>();
        game.HurtOverlay = core.AddComponent<HurtOverlay>();
        // The overlay's private image is a plain Image on the game object. The hurt test later
        // reads this image's colour alpha to see the red pulse.
        Set(game.HurtOverlay, "_hurtOverlayImage", core.AddComponent<UnityEngine.UI.Image>());
        GameManager.Instance.inGame = true;
        GameManager.Instance.Mode = LTGameMode.Story;
        // The level of a level scene, its loading left asleep.
        var level = new GameObject("Level");
        // The object is deactivated before Level is added, so Unity calls none of the level's
        // Awake, OnEnable or Start while the tests run.
        level.SetActive(false);
        game.CurrentLevel = level.AddComponent<Level>();
        // The game's current mode and the level's mode are assigned in one chained statement. The
        // zero-gravity test switches both together in the same way.
        LTGame.Instance.CurrentMode = game.CurrentLevel.GameMode = LTGameMode.Story;
        // The bread is built at the origin, and the walls, floors, burners and volumes of the
        // tests are placed around that point.
        m_bread = Scenes.BuildBread(Vector3.zero);
        // Two frames let the bread's components run their startup before the constructor changes
        // them.
        Frames(2);
        // The level unfreezes the bread's bodies once its venue has loaded.
        m_bread.Model.IsKinematic = false;
        // The game manager's breadHealth is pointed at this bread's health component.
        GameManager.Instance.breadHealth = m_bread.health;
    }

    /// <summary>Sends a contact to a body each physics step, after its counter has cleared, as the engine would.</summary>
    class Contact : MonoBehaviour
    {
        /// <summary>
        /// The body that receives OnCollisionStay, and the collider it is told it touches.
        /// </summary>
        public GameObject Body;
        public Collider Other;

        /// <summary>
        /// Sending from FixedUpdate delivers the stay message once per physics step. Hit places the
        /// contact at the other collider's position with an upward normal.
        /// </summary>
        void FixedUpdate() { Body.SendMessage("OnCollisionStay", Hit(Other)); }
    }

    /// <summary>The level's spawner, as SpawnerService hands spawns to the level.</summary>
    class Spawner : ISpawner
    {
        /// <summary>
        /// Position and rotation are ignored, so the clone keeps the prefab's own transform. The
        /// prefab must be a Component, such as the smash test's Transform, or the cast throws.
        /// </summary>
        public GameObject Spawn(UnityEngine.Object prefab, Vector3 position, Quaternion rotation) { return ((Component)UnityEngine.Object.Instantiate(prefab)).gameObject; }
        /// <summary>
        /// Spawns through the method above, then returns the clone's component of type T, or null
        /// if it has none.
        /// </summary>
        public T Spawn<T>(UnityEngine.Object prefab, Vector3 position, Quaternion rotation) where T : Component { return Spawn(prefab, position, rotation).GetComponent<T>(); }
    }

    static T Get<T>(object target, string field)
    {
        // Only private instance fields declared on the target's runtime type are found. For a
        // misspelled or inherited private field, GetField returns null and the following GetValue
        // throws NullReferenceException.
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    static void Set(object target, string field, object value)
    {
        // Like Get, but it writes. A value that does not match the field's type makes SetValue
        // throw ArgumentException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    void IDisposable.Dispose()
    {
        // Runs after every test. It releases the two keys the tests hold down, clears the session
        // level that two tests set, and removes any traversal input context.
        Input.Release(KeyCode.Alpha3);
        Input.Release(KeyCode.UpArrow);
        LTGame.Instance.Session.Level = null;
        // Get is called twice, so Remove runs only when a context is present.
        if (Game.Context.Get<TraversalInputContext>() != null) Game.Context.Remove(Game.Context.Get<TraversalInputContext>());
        // Services are unregistered with null. Only the smash test registers ISpawner and
        // SmashingService.
        GameServices.UnRegister<ISpawner>(null);
        GameServices.UnRegister<SmashingService>(null);
        GameServices.UnRegister<IAudioService>(null);
        GameServices.UnRegister<IAudioFileService>(null);
        // This explicit interface method cannot be called by simple name, so this call resolves to
        // a public Dispose and does not recurse.
        Dispose();
    }

    /// <summary>
    /// Creates a named object at a world position on the given layer, with a box collider of the
    /// given size, and returns the collider. The box is solid unless a test sets isTrigger, and it
    /// has no rigidbody unless a test adds one.
    /// </summary>
    static Collider Box(string name, Vector3 position, Vector3 size, int layer = 0)
    {
        var go = new GameObject(name);
        go.layer = layer;
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    static Collision Hit(Collider other, Vector3 velocity = default(Vector3))
    {
        // The collision carries the given collider and a relative velocity, zero unless given. Its
        // single contact sits at the other collider's position with an upward normal, and tests
        // pass it to OnCollisionEnter or OnCollisionStay in the engine's place.
        return new Collision { collider = other, relativeVelocity = velocity, contacts = new[] { new ContactPoint { point = other.transform.position, normal = Vector3.up } } };
    }

    [Fact]
    public void HoldingACornersPivotKeyOnASurfaceJoinsItAndReleasingDetaches()
    {
        // Alpha3 is held here for the bottom-left corner. The wall box sits right on that corner's
        // attach point, so the corner has a surface to join.
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        var wall = Box("Wall", corner.attachPoint.position, Vector3.one * 0.2f);
        Input.Hold(KeyCode.Alpha3);
        Frames(2);
        Assert.True(corner.attached);
        // The joint's connected body is a child of the wall's transform, not the wall collider
        // itself.
        Assert.Same(wall.transform, corner.attachJoint.connectedBody.transform.parent);
        Input.Release(KeyCode.Alpha3);
        Frames(2);
        Assert.False(corner.attached);
        // Releasing the key removes the joint component from the corner's rigidbody, not just its
        // connection.
        Assert.Null(corner.rb.GetComponent<ConfigurableJoint>());
    }

    [Fact]
    public void TheStickSteersInTheAirAndBumpsOnTheGround()
    {
        var root = m_bread.Model.RootRigidbody;
        // UpArrow stands for the stick pushed forward, held for all 40 frames.
        Input.Hold(KeyCode.UpArrow);
        Frames(40);
        // Airborne: air control pushes along the stick made camera-relative (the camera looks along +z, down at the bread).
        Assert.True(root.velocity.y > 0f);
        // The velocity must lie within one degree of the play camera's up axis.
        Assert.InRange(Vector3.Angle(m_bread.Camera.PlayCamera.transform.up, root.velocity), 0f, 1f);
        // This is the velocity just before grounding. The bump is measured as the change in z from
        // here.
        var before = root.velocity;
        var contact = new GameObject("Ground").AddComponent<Contact>();
        contact.Body = root.gameObject;
        // A wide floor one unit below the bread. Contact repeats its stay message every physics
        // step, so the bread is grounded without physics.
        contact.Other = Box("Floor", new Vector3(0f, -1f, 0f), new Vector3(10f, 1f, 10f));
        Frames(6);
        Assert.False(m_bread.IsAirborne);
        // (Besides one last step of air control before the contact grounds it.)
        Assert.Equal(m_bread.bumpPower, root.velocity.z - before.z, 1);
    }

    [Fact]
    public void GripDrainsFasterOnASlippySurfaceAndLetsGoOfEverythingWhenEmpty()
    {
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        var wall = Box("Wall", corner.attachPoint.position, Vector3.one * 0.2f);
        // A factor of 2 on the held wall's slippiness makes the grip drain faster than on a plain
        // surface.
        wall.gameObject.AddComponent<SlippySurface>().gripDecayMultiplier = 2f;
        Input.Hold(KeyCode.Alpha3);
        // After 78 frames the grip still holds and GrabTime lies between 0.01 and 0.5. Twenty
        // frames later it has run out, GrabTime is 0 and the corner is loose.
        Frames(78);
        Assert.True(corner.attached);
        Assert.InRange(m_bread.GrabTime, 0.01f, 0.5f);
        Frames(20);
        Assert.False(corner.attached);
        Assert.Equal(0f, m_bread.GrabTime);
        // Alpha3 stays held for ten more frames, yet the corner does not re-attach while its grip
        // is empty.
        Frames(10);
        Assert.False(corner.attached);
    }

    [Fact]
    public void ABurnerUnderASectionToastsItsBottomFaceAndTheToastMeterShowsIt()
    {
        var meterGo = new GameObject("ToastMeter");
        meterGo.AddComponent<RectTransform>();
        var meter = meterGo.AddComponent<ToastMeter>();
        // The meter's private texts and images for both faces are filled from the side names. For
        // example, _bottom gives _bottomToastPercentage and _bottomToastImage.
        foreach (var side in new[] { "_bottom", "_top" })
        {
            var text = new GameObject(side).AddComponent<UnityEngine.UI.Text>();
            text.gameObject.AddComponent<UnityEngine.UI.Outline>();
            Set(meter, side + "ToastPercentage", text);
            Set(meter, side + "ToastImage", new GameObject(side + "Image").AddComponent<RectTransform>());
        }

        // A trigger box sits just below the origin, under the bread, and its effector burns at
        // strength 60.
        var burner = Box("Hob", new Vector3(0f, -0.1f, 0f), Vector3.one);
        burner.isTrigger = true;
        var effector = burner.gameObject.AddComponent<BreadTextureEffector>();
        effector.burnStrength = 60f;
        var section = m_bread.sections.First(s => s.section == DynamicBreadTexture.BreadSectionBasic.BL);
        // The BL section receives the trigger message directly, as the engine would send it when
        // the section enters the box.
        section.SendMessage("OnTriggerEnter", burner);
        Frames(30);
        // The burning sound fades in while the burn goes on.
        Assert.Equal(1f, Get<Assets.Scripts.Core.IAudioHandle>(section, "_burningSfx").Volume);
        Frames(30);
        var texture = m_bread.health.GetComponent<DynamicBreadTexture>();
        // Only the bottom sub-section BBL toasts past half. The top sub-section TBL and the top
        // toast state stay at zero.
        Assert.True(texture.GetToastStateForSection(DynamicBreadTexture.BreadSection.BBL) > 0.5f);
        Assert.Equal(0f, texture.GetToastStateForSection(DynamicBreadTexture.BreadSection.TBL));
        Assert.Equal(0f, m_bread.health.toastStateTop);
        var percent = Get<UnityEngine.UI.Text>(meter, "_bottomToastPercentage").text;
        // The shown percentage is the bottom toast relative to
        // BreadHealth.MinimumCoverageToEndLevel, capped at 99 and formatted without decimals. For
        // example, a toast of 0.1 against a coverage of 0.5 shows 20%.
        Assert.Equal(Mathf.Min(99f, 100f * m_bread.health.toastStateBottom / BreadHealth.MinimumCoverageToEndLevel).ToString("0") + "%", percent);
        // Without this check, an unburnt face showing 0% would pass the equality above.
        Assert.NotEqual("0%", percent);
    }

    [Fact]
    public void AHardHitSmashesASmashableThroughTheQueueAndBroadcastsIt()
    {
        // Only this test registers a spawner and the smashing service, and Dispose unregisters
        // both afterwards.
        GameServices.Register<ISpawner>(new Spawner());
        var service = new GameObject("Smashing").AddComponent<SmashingService>();
        GameServices.Register<SmashingService>(service);
        var prefabs = new GameObject("Prefabs");
        // The parent of the Shards template is inactive, and the template only serves as the
        // prefab that Spawner clones.
        prefabs.SetActive(false);
        var vase = Box("Vase", new Vector3(5f, 0f, 0f), Vector3.one);
        vase.gameObject.AddComponent<Rigidbody>();
        var smashable = vase.gameObject.AddComponent<Smashable>();
        // The threshold is 4: the first hit at 3 along x leaves the vase whole, and the second at
        // 5 smashes it.
        smashable.smashThreshold = 4f;
        smashable.smashPoint = vase.transform;
        smashable.smashedPrefab = new GameObject("Shards").transform;
        smashable.smashedPrefab.SetParent(prefabs.transform);
        Set(smashable, "_maSoundFile", "");
        SmashableSmashedSignal smashed = null;
        Action<SmashableSmashedSignal> listener = s => smashed = s;
        LTGame.ListenForSignal(listener);
        try
        {
            Frames(190);
            var hit = Hit(m_bread.Model.RootRigidbody.GetComponent<Collider>(), Vector3.right * 3f);
            vase.SendMessage("OnCollisionEnter", hit);
            Assert.False(smashable.dead);
            hit = Hit(m_bread.Model.RootRigidbody.GetComponent<Collider>(), Vector3.right * 5f);
            vase.SendMessage("OnCollisionEnter", hit);
            Frames(1);
            // Unity's overloaded == reports a destroyed object as null, so the vase is gone one
            // frame after the smash goes through the queue.
            Assert.True(vase == null);
            Assert.Same(smashable, smashed.Smashable);
            // The recorded smasher is the very Collision instance that was sent.
            Assert.Same(hit, smashed.Smashable.Smasher);
            // Unity appends "(Clone)" to instantiated objects, so it is stripped before comparing
            // names.
            Assert.Equal("Shards", smashed.New.name.Replace("(Clone)", ""));

            var plate = Box("Plate", new Vector3(-5f, 0f, 0f), Vector3.one).gameObject.AddComponent<SmashInstantly>();
            Set(plate, "smashedPrefab", new GameObject("Pieces"));
            Set(plate, "_maSoundFile", "");
            plate.SendMessage("OnCollisionEnter", hit);
            plate.SendMessage("OnCollisionEnter", hit);
            // The plate is hit twice with the same collision, yet exactly one Pieces clone exists,
            // so the second hit on a smashed plate spawns nothing.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Pieces(Clone)");
        }
        finally
        {
            // Unsubscribing in finally keeps a failed assertion from leaving this listener on
            // LTGame's signals during later tests.
            LTGame.UnListenForSignal(listener);
        }
    }

    [Fact]
    public void HurtingDrainsEdibilityAndTheBreadBecomesInedibleOnce()
    {
        int inedible = 0;
        // Counts the inedible signals for this bread only.
        Action<BreadBecameInedibleSignal> listener = s => { if (s.Bread == m_bread) inedible++; };
        LTGame.ListenForSignal(listener);
        try
        {
            var knife = Box("Knife", Vector3.zero, Vector3.one * 0.1f);
            knife.gameObject.AddComponent<Hurter>();
            // The knife's Hurter enters the first section and keeps hurting until the exit message
            // below.
            m_bread.sections[0].SendMessage("OnTriggerEnter", knife);
            Frames(60);
            // After 60 frames of hurt, edibility lies between 75 and 85 percent and no inedible
            // signal has fired yet.
            Assert.InRange(m_bread.health.edibility.Percent, 75f, 85f);
            Assert.Equal(0, inedible);
            // The feedback: the red overlay pulses in and the vertigo dolly zoom builds up.
            Assert.True(LTGame.Instance.HurtOverlay.OverlayImage.color.a > 0f);
            Assert.True(m_bread.Camera.TensionModifier.Contribution > 0f);
            Assert.True(m_bread.Camera.POV.FOV > 70f);
            // Once the hurt stops, the overlay fades within seconds.
            m_bread.sections[0].SendMessage("OnTriggerExit", knife);
            Frames(150);
            Assert.True(LTGame.Instance.HurtOverlay.OverlayImage.color.a < 0.1f);
            // The knife enters again, and 250 frames drain edibility to exactly 0. The counter
            // stays at one, so the signal fires once even though the hurt goes on.
            m_bread.sections[0].SendMessage("OnTriggerEnter", knife);
            Frames(250);
            Assert.Equal(0f, m_bread.health.edibility.Percent);
            Assert.Equal(1, inedible);
        }
        finally
        {
            LTGame.UnListenForSignal(listener);
        }
    }

    [Fact]
    public void ACheeseSliceTouchingTheBreadsStickySurfaceSticksToItAndIsCollected()
    {
        // Both sticky boxes go on the StickySurface layer, which is looked up by name.
        int sticky = LayerMask.NameToLayer("StickySurface");
        var breadSurface = Box("Sticky", Vector3.zero, new Vector3(1f, 0.1f, 1f), sticky);
        breadSurface.gameObject.AddComponent<StickySurface>();
        // The bread's sticky surface is parented to the root body and keeps its world position.
        breadSurface.transform.SetParent(m_bread.Model.RootRigidbody.transform, true);
        var slice = new GameObject("Cheese");
        slice.transform.position = new Vector3(0.2f, 0.3f, 0f);
        slice.AddComponent<Rigidbody>();
        var sliceSurface = Box("Underside", slice.transform.position, Vector3.one * 0.1f, sticky);
        sliceSurface.transform.SetParent(slice.transform, true);
        // Turned 180 degrees about x, so the slice's surface faces down towards the bread's.
        sliceSurface.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
        sliceSurface.gameObject.AddComponent<StickySurface>();
        var cheese = slice.AddComponent<StickyCheeseSlice>();
        // The slice's surface is told it entered the bread's surface, which sticks the whole slice
        // in a single frame.
        sliceSurface.SendMessage("OnTriggerEnter", breadSurface);
        Frames(1);
        Assert.True(cheese.Collected);
        Assert.Same(m_bread.Model.RootRigidbody.transform, slice.transform.parent);
        // Sticking removes the slice's rigidbody, parents the slice to the bread's root and
        // disables its surface collider.
        Assert.Null(slice.GetComponent<Rigidbody>());
        Assert.False(sliceSurface.enabled);
        // The slice's surface ends at world y 0 to three decimals, the height of the bread's
        // surface.
        Assert.Equal(0f, sliceSurface.transform.position.y, 3);
    }

    [Fact]
    public void ATutorialNoteTheBreadIsInPullsTheFocusUntilItLeaves()
    {
        // TutorialBread is added to the bread and given the bread's model.
        var tutorial = m_bread.gameObject.AddComponent<TutorialBread>();
        tutorial.Model = m_bread.Model;
        var note = Box("Note", Vector3.zero, Vector3.one * 3f);
        var volume = note.gameObject.AddComponent<TutorialNoteVolume>();
        volume.DepthOfFieldTarget = new GameObject("Page").transform;
        volume.DepthOfFieldTarget.position = new Vector3(0f, 0f, 5f);
        // One frame lets the new components start before the trigger arrives.
        Frames(1);
        var breadCollider = m_bread.Model.RootRigidbody.GetComponent<Collider>();
        note.SendMessage("OnTriggerEnter", breadCollider);
        Frames(1);
        Assert.Same(volume.DepthOfFieldTarget, LTGame.Instance.DoFTarget.Target);
        // The DoF target takes the page as its target and also moves to the page's position.
        Assert.Equal(new Vector3(0f, 0f, 5f), LTGame.Instance.DoFTarget.transform.position);
        note.SendMessage("OnTriggerExit", breadCollider);
        Frames(1);
        // Leaving the note hands the focus back to the bread's root body.
        Assert.Same(m_bread.Model.RootRigidbody.transform, LTGame.Instance.DoFTarget.Target);
    }

    [Fact]
    public void DoublePressingACornersGrabKeyCarriesALooseObjectAndAgainDropsIt()
    {
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        var cup = Box("Cup", corner.attachPoint.position, Vector3.one * 0.2f);
        var body = cup.gameObject.AddComponent<Rigidbody>();
        // Two E presses six frames apart, then two frames for the grab to take effect.
        Action doublePress = () => { Input.Press(KeyCode.E); Frames(6); Input.Press(KeyCode.E); Frames(2); };
        doublePress();
        Assert.True(corner.dynamicAttach);
        Assert.Same(body, corner.carryJoint.connectedBody);
        // Carrying uses a carry joint to the cup's rigidbody and does not count as the corner
        // being attached.
        Assert.False(corner.attached);
        // Twenty frames pass before the second double press, which drops the cup and removes the
        // joint.
        Frames(20);
        doublePress();
        Assert.False(corner.dynamicAttach);
        Assert.Null(corner.rb.GetComponent<ConfigurableJoint>());
    }

    [Fact]
    public void AStickyItemHittingTheToastSticksToItCostingEdibilityWhichTheHudFlashes()
    {
        // Sets a kitchen story session for this test, which Dispose clears afterwards.
        LTGame.Instance.Session.Level = new LevelSession(LTVenue.Kitchen, LTGameMode.Story);
        var hud = new GameObject("HUD");
        hud.SetActive(false);
        LTGame.Instance.HUDView = hud.AddComponent<HUDView>();
        var label = new GameObject("Edibility").AddComponent<UnityEngine.UI.Text>();
        // The label flashes red. The last assert reads its colour straight after the hit, with no
        // frame in between.
        label.gameObject.AddComponent<FlashColour>().FlashColor = Color.red;
        Set(LTGame.Instance.HUDView, "_edibilityLabel", label);
        var gum = new GameObject("Gum");
        gum.AddComponent<Rigidbody>();
        Set(gum.AddComponent<Sticky>(), "_damage", 10f);
        Frames(1);
        float edibility = m_bread.health.edibility.Percent;
        var section = m_bread.sections[0];
        // One hit lowers edibility by exactly the gum's _damage of 10 and parents the gum to the
        // section's parent.
        gum.SendMessage("OnCollisionEnter", Hit(section.collider));
        Assert.Equal(edibility - 10f, m_bread.health.edibility.Percent, 3);
        Assert.Same(section.transform.parent, gum.transform.parent);
        Assert.Equal(Color.red, label.color);
    }

    [Fact]
    public void HoldingTheMouseShowsTheDragPadInPlaceOfTheCursorUntilLetGo()
    {
        var go = new GameObject("DragPad");
        // The object stays inactive while the pad's private references are wired, so its startup
        // runs only after all of them are set.
        go.SetActive(false);
        var pad = go.AddComponent<VirtualDPad>();
        var scheme = LTGame.Instance.Player.ControlSelection;
        scheme.ActiveScheme = ZenriVik.ControlSchemes.KeyboardAndMouse;
        Set(pad, "_controlScheme", scheme);
        // The keyboard-and-mouse controller is taken from the scene the bread build made.
        Set(pad, "_controller", UnityEngine.Object.FindObjectOfType<KeyboardAndMouseBreadController>());
        Set(pad, "_virtualDPad", go.AddComponent<UnityEngine.UI.Image>());
        var group = go.AddComponent<CanvasGroup>();
        Set(pad, "_canvasGroup", group);
        Set(pad, "_baseTransform", go.GetComponent<RectTransform>());
        Set(pad, "_dpadBaseTransform", go.GetComponent<RectTransform>());
        Set(pad, "_renderer", go.AddComponent<SpriteRenderer>());
        Set(pad, "_stretchAnimator", go.AddComponent<Animator>());
        go.SetActive(true);
        Input.Hold(KeyCode.Mouse0);
        // Holding Mouse0 for 30 frames hides the cursor and fades the pad's group above 0.9 alpha.
        // Releasing it for 30 frames restores the cursor and fades the group below 0.1.
        Frames(30);
        Assert.False(LTGame.Instance.Cursor.Visible);
        Assert.True(group.alpha > 0.9f);
        Input.Release(KeyCode.Mouse0);
        Frames(30);
        Assert.True(LTGame.Instance.Cursor.Visible);
        Assert.True(group.alpha < 0.1f);
    }

    [Fact]
    public void AKnifeSpreadsJamOnTheFaceItTouchesOnce()
    {
        LTGame.Instance.Session.Level = new LevelSession(LTVenue.Kitchen, LTGameMode.Story);
        var knife = new GameObject("Knife");
        knife.transform.position = new Vector3(-0.25f, 0.5f, -0.375f);
        Set(knife.AddComponent<Spreader>(), "_spread", Spread.Jam);
        var section = m_bread.sections.First(s => s.section == DynamicBreadTexture.BreadSectionBasic.BL);
        knife.SendMessage("OnCollisionEnter", Hit(section.collider));
        // The same contact is sent twice, yet the top jam stays at 0.125, so a second touch
        // spreads nothing more.
        knife.SendMessage("OnCollisionEnter", Hit(section.collider));
        var texture = m_bread.health.GetComponent<DynamicBreadTexture>();
        Assert.Equal(0.125f, texture.jamPercentTop);
        // Neither the bottom face nor the butter layer gets any spread.
        Assert.Equal(0f, texture.jamPercentBottom + texture.butterPercentTop);
    }

    [Fact]
    public void AToasterToastsBothSidesOfTheBreadInsideAndPopsItWhenDone()
    {
        // A tall trigger slot around the bread, with an effector that burns both sides at strength
        // 60.
        var slot = Box("Toaster", Vector3.zero, new Vector3(1f, 2f, 1f));
        slot.isTrigger = true;
        var effector = slot.gameObject.AddComponent<BreadTextureEffector>();
        effector.bothSides = true;
        effector.burnStrength = 60f;
        var toaster = slot.gameObject.AddComponent<ToasterActivator>();
        Set(toaster, "_launcher", slot.gameObject.AddComponent<Launcher>());
        Frames(1);
        // The toaster is told the bread's root collider entered, and each section is told it
        // entered the slot.
        slot.SendMessage("OnTriggerEnter", m_bread.Model.RootRigidbody.GetComponent<Collider>());
        foreach (var section in m_bread.sections) section.SendMessage("OnTriggerEnter", slot);
        Frames(30);
        Assert.InRange(m_bread.health.toastStateTop, 0.01f, 0.99f);
        // After 30 frames both faces are part-toasted to exactly the same state.
        Assert.Equal(m_bread.health.toastStateTop, m_bread.health.toastStateBottom);
        Assert.False(m_bread.health.IsToasted);
        Frames(270);
        // After 270 more frames the bread is toasted, and the launcher has popped it at 5 upward.
        Assert.True(m_bread.health.IsToasted);
        Assert.Equal(5f, m_bread.Model.RootRigidbody.velocity.y, 3);
    }

    [Fact]
    public void ABoosterPadPushesACircuitRacerAlongItsForwardAxis()
    {
        var root = m_bread.Model.RootRigidbody;
        root.gameObject.AddComponent<CircuitRacer>();
        var pad = Box("Booster", Vector3.zero, Vector3.one);
        // Turned 90 degrees about y, so the pad's forward axis is world +x.
        pad.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        pad.gameObject.AddComponent<BoosterPad>().BoostForce = 4f;
        pad.SendMessage("OnTriggerStay", root.GetComponent<Collider>());
        Frames(3);
        // One stay message gives the root 4 along x and nothing along z, which is BoostForce along
        // the pad's forward.
        Assert.Equal(4f, root.velocity.x, 3);
        Assert.Equal(0f, root.velocity.z, 3);
    }

    [Fact]
    public void AWindVolumeBlowsTheBreadAlongItsDirectionWhileItIsInside()
    {
        var root = m_bread.Model.RootRigidbody;
        var turbulence = root.GetComponent<AirTurbulence>();
        var volume = Box("Wind", Vector3.zero, Vector3.one * 4f);
        var wind = volume.gameObject.AddComponent<WindVolume>();
        // The wind's direction is the volume's own unrotated transform, so it blows along +z.
        wind.WindDirection = volume.transform;
        wind.Strength = 10f;
        Frames(1);
        // The wind volume has made its collider a trigger by the first frame.
        Assert.True(volume.isTrigger);
        volume.SendMessage("OnTriggerStay", root.GetComponent<Collider>());
        // While the bread stays inside, the turbulence's wind force is Strength along +z, which is
        // (0, 0, 10).
        Assert.Equal(new Vector3(0f, 0f, 10f), turbulence.WindForce);
        Frames(30);
        Assert.True(root.velocity.z > 1f);
        volume.SendMessage("OnTriggerExit", root.GetComponent<Collider>());
        // Exiting sets the wind force straight back to zero.
        Assert.Equal(Vector3.zero, turbulence.WindForce);
    }

    [Fact]
    public void AnInedibleBreadRespawnsWholeAtTheRespawnPointAndCanStillCarry()
    {
        var volume = new GameObject("Respawn").AddComponent<RespawnVolume>();
        volume.RespawnPoint = new GameObject("Point").transform;
        volume.RespawnPoint.position = new Vector3(3f, 1f, 0f);
        var knife = Box("Knife", Vector3.zero, Vector3.one * 0.1f);
        knife.gameObject.AddComponent<Hurter>();
        m_bread.sections[0].SendMessage("OnTriggerEnter", knife);
        // Over 310 frames the hurt empties edibility and the bread respawns. Edibility is back to
        // 100, the hurter is cleared, the model stands at the respawn point and its bodies are not
        // frozen.
        Frames(310);
        Assert.Equal(100f, m_bread.health.edibility.Percent);
        Assert.Null(m_bread.sections[0].hurter);
        Assert.Equal(new Vector3(3f, 1f, 0f), m_bread.Model.transform.position);
        Assert.False(m_bread.Model.IsKinematic);
        // It can still carry a loose object.
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        Box("Cup", corner.attachPoint.position, Vector3.one * 0.2f).gameObject.AddComponent<Rigidbody>();
        // The same double press as the carrying test still grabs the cup after the respawn.
        Input.Press(KeyCode.E); Frames(6); Input.Press(KeyCode.E); Frames(2);
        Assert.True(corner.dynamicAttach);
    }

    [Fact]
    public void InZeroGravityTheStickFiresTheCentreThrustersAndAHeldCornerItsOwnUsingFuel()
    {
        // The game's mode and the level's mode are switched to zero gravity together.
        LTGame.Instance.CurrentMode = LTGame.Instance.CurrentLevel.GameMode = LTGameMode.ZeroGravity;
        var root = m_bread.Model.RootRigidbody;
        Input.Hold(KeyCode.UpArrow);
        Frames(30);
        var thrusters = m_bread.GetComponent<BreadZeroGThrustersController>();
        var up = m_bread.corners[0].ZeroGCornerThruster.transform.up;
        // The forward stick moves the root along the first corner thruster's up axis.
        Assert.True(Vector3.Dot(root.velocity, up) > 0f);
        float fuel = thrusters.Fuel;
        Assert.True(fuel > 0f);
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        var rootVelocity = root.velocity;
        Input.Hold(KeyCode.Alpha3);
        Frames(30);
        // Holding the corner's key leaves the root velocity unchanged, while the corner body moves
        // along its own thruster's forward.
        Assert.Equal(rootVelocity, root.velocity);
        Assert.True(Vector3.Dot(corner.rb.velocity, corner.ZeroGCornerThruster.transform.forward) > 0f);
        // Over those 30 frames Fuel grows by at least 0.01, and by no more than the reading taken
        // before the key was held.
        Assert.InRange(thrusters.Fuel - fuel, 0.01f, fuel);
    }

    [Fact]
    public void BurnersSwitchOnABumpedThermostatHeatsTheBoilerAndAStruckMatchLightsTheBBQ()
    {
        var dial = new GameObject("Thermostat").AddComponent<ThermostatDial>();
        Set(dial, "_heatGaugeTransform", new GameObject("Gauge").transform);
        var boiler = new GameObject("Boiler").AddComponent<Boiler>();
        var hob = new GameObject("Hob").AddComponent<BreadTextureEffector>();
        // The hob starts at zero rate and strength. Once the thermostat is on, the boiler copies
        // its own 2 and 30 into the hob.
        hob.burnRate = hob.burnStrength = 0f;
        Set(boiler, "_heatNeedle", new GameObject("Needle").transform);
        Set(boiler, "_thermostatDial", dial);
        Set(boiler, "_burners", new[] { hob });
        Set(boiler, "_burnRate", 2f);
        Set(boiler, "_burnStrength", 30f);
        Set(boiler, "_heatHaze", boiler.gameObject.AddComponent<ParticleSystem>());
        Frames(2);
        Assert.Equal(0f, hob.burnStrength);
        Assert.False(dial.IsThermostatOn);
        // A bump from the bread's collider switches the dial on, and 60 frames later the hob
        // carries the boiler's values.
        dial.SendMessage("OnCollisionEnter", Hit(m_bread.Model.RootRigidbody.GetComponent<Collider>()));
        Frames(60);
        Assert.Equal(2f, hob.burnRate);
        Assert.Equal(30f, hob.burnStrength);

        var grill = Box("Grill", Vector3.zero, Vector3.one).gameObject.AddComponent<BBQGrill>();
        var burner = Box("Burner", Vector3.zero, Vector3.one);
        Set(grill, "_grillBurner", burner);
        Set(grill, "_fireParticles", new System.Collections.Generic.List<GameObject>());
        Set(grill, "_coalMaterial", new Material((Shader)null));
        Set(grill, "_coalHeatTime", 1f);
        var matches = new BBQMatch[2];
        for (int i = 0; i < 2; i++)
        {
            matches[i] = new GameObject("Match").AddComponent<BBQMatch>();
            Set(matches[i], "_fireParticle", new GameObject("Flame"));
        }

        Frames(1);
        Assert.False(burner.enabled);
        // An unlit match touching the grill leaves its burner off.
        matches[0].SendMessage("OnTriggerEnter", grill.GetComponent<Collider>());
        Assert.False(burner.enabled);
        // Striking match 0 on the strip lights it. A collider on match 0 then lets it light match
        // 1 on contact.
        matches[0].SendMessage("OnTriggerEnter", Box("Strip", Vector3.zero, Vector3.one).gameObject.AddComponent<BBQMatchBoxStrip>().GetComponent<Collider>());
        matches[1].SendMessage("OnTriggerEnter", matches[0].gameObject.AddComponent<BoxCollider>());
        Assert.True(matches[1]._ignited);
        matches[1].SendMessage("OnTriggerEnter", grill.GetComponent<Collider>());
        Assert.True(burner.enabled);
        // A second lit match reaching the lit grill still leaves a single crackling-loop sound.
        matches[0].SendMessage("OnTriggerEnter", grill.GetComponent<Collider>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name == "Sound - FireCracklingLoop");
    }

    [Fact]
    public void FallingOnTheMovingRoadKnocksTheBreadUpOnceAndTheCarMovesOn()
    {
        var roadGo = new GameObject("Road");
        // The road stays inactive while the epilogue is wired to it.
        roadGo.SetActive(false);
        var road = roadGo.AddComponent<DynamicRoad>();
        road.RecycleRoad = true;
        new GameObject("Epilogue").AddComponent<BreadRoadKill>().Road = road;
        var surface = Box("Tarmac", new Vector3(0f, -1f, 0f), new Vector3(10f, 1f, 10f)).gameObject.AddComponent<MovingRoadSurface>();
        var root = m_bread.Model.RootRigidbody;
        surface.SendMessage("OnCollisionEnter", Hit(root.GetComponent<Collider>()));
        // Two contacts on the tarmac: the car is displaced, road recycling stops, and the root
        // velocity is exactly (0, 10, -1), as after one knock.
        surface.SendMessage("OnCollisionEnter", Hit(root.GetComponent<Collider>()));
        Assert.True(road.DisplaceCar);
        Assert.False(road.RecycleRoad);
        Assert.Equal(new Vector3(0f, 10f, -1f), root.velocity);
    }

    [Fact]
    public void PhysicalPropsAForkStabsHeadOnADoorIsPushedShutAHangingGroupFallsOnItsFirstHit()
    {
        var fork = new GameObject("Fork");
        var stabber = fork.AddComponent<Stabber>();
        Set(stabber, "_objectRigidbody", fork.AddComponent<Rigidbody>());
        Set(stabber, "_velocityRequired", 2f);
        Set(stabber, "_stabAngleRange", 20f);
        var table = Box("Table", Vector3.zero, Vector3.one);
        var tableBody = table.gameObject.AddComponent<Rigidbody>();
        // Builds collisions with the table that have a chosen contact normal and relative velocity
        // and no contact point.
        Func<Vector3, Vector3, Collision> hit = (normal, velocity) => new Collision { collider = table, relativeVelocity = velocity, contacts = new[] { new ContactPoint { normal = normal } } };
        // An upward normal at speed 5 is not head-on, and a head-on normal at speed 1 is under
        // _velocityRequired 2, so neither stabs. Head-on at 5 joins the fork to the table.
        fork.SendMessage("OnCollisionEnter", hit(Vector3.up, Vector3.forward * 5f));
        fork.SendMessage("OnCollisionEnter", hit(new Vector3(0f, 0f, -1f), Vector3.forward * 1f));
        Assert.Null(fork.GetComponent<FixedJoint>());
        fork.SendMessage("OnCollisionEnter", hit(new Vector3(0f, 0f, -1f), Vector3.forward * 5f));
        Assert.Same(tableBody, fork.GetComponent<FixedJoint>().connectedBody);

        var door = Box("Door", Vector3.zero, Vector3.one);
        var doorBody = door.gameObject.AddComponent<Rigidbody>();
        var closer = new GameObject("Closer").AddComponent<DoorCloser>();
        Set(closer, "_doorRigidbody", doorBody);
        Set(closer, "_forceMagnitude", 50f);
        closer.SendMessage("OnTriggerStay", door);
        // One stay pushes the door by _forceMagnitude for one fixed step. For example, with a
        // fixedDeltaTime of 0.02 the z velocity is 1.
        Assert.Equal(50f * Time.fixedDeltaTime, doorBody.velocity.z, 3);

        var rack = new GameObject("Rack");
        var pans = new Rigidbody[2];
        for (int i = 0; i < 2; i++)
        {
            pans[i] = new GameObject("Pan").AddComponent<Rigidbody>();
            pans[i].isKinematic = true;
            pans[i].transform.SetParent(rack.transform);
        }
        // A rack turned sideways: the push follows the hit's world velocity, not the rack's axes.
        rack.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

        // One hit on the first pan with velocity (1, 2, 0) releases the group. The sibling becomes
        // non-kinematic with velocity (0.8, 0, 0), and the hit pan is unparented.
        pans[0].gameObject.AddComponent<DetatchableSuspendedObject>().SendMessage("OnCollisionEnter", hit(Vector3.up, new Vector3(1f, 2f, 0f)));
        Assert.False(pans[1].isKinematic);
        Assert.Equal(new Vector3(0.8f, 0f, 0f), pans[1].velocity);
        Assert.Null(pans[0].transform.parent);
    }
}
