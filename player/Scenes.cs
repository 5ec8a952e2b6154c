// The scenes, built in code in their plainest working form: the objects each scene holds, with the
// serialized fields the game's code reads wired as the editor would.
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public static class Scenes
{
    /// <summary>The core scene, named by c_coreSceneName in LTCoreLoader.cs.</summary>
    public const string Core = "iab_persistent";

    public static void Register()
    {
        PlayerLoop.RegisterScene(Program.BootScene, BuildBoot);
        PlayerLoop.RegisterScene(Core, BuildCore);
    }

    /// <summary>The boot scene only loads the core scene.</summary>
    static void BuildBoot()
    {
        new GameObject("InitialScene").AddComponent<InitialScene>().MainSceneName = Core;
    }

    /// <summary>
    /// The core scene: the game's root (LTGame), kept across scene loads, with the input service, the
    /// main camera and the start-up components, the Steam manager and the game server's client.
    /// </summary>
    static void BuildCore()
    {
        var root = new GameObject("LTGame");
        root.AddComponent<DontDestroyOnLoad>();
        // Before LTGame, so the devices are sampled before the contexts update in each frame.
        root.AddComponent<InputService>();
        var game = root.AddComponent<LTGame>();
        root.AddComponent<CoreInit>();
        root.AddComponent<BuildVersion>();

        var camera = Child(root, "Main Camera");
        camera.tag = "MainCamera";
        game.MainCamera = camera.AddComponent<Camera>();
        var hurtOverlay = Child(root, "HurtOverlay").AddComponent<HurtOverlay>();
        Set(hurtOverlay, "_hurtOverlayImage", hurtOverlay.gameObject.AddComponent<Image>());
        game.HurtOverlay = hurtOverlay;
        game.DoFTarget = Child(root, "DoFTarget").AddComponent<DoFTarget>();

        var debug = Child(root, "Debug");
        debug.AddComponent<DisableDebug>();
        // Inactive in the scene, as DisableDebug expects of its children; it activates them.
        var console = Child(debug, "DebugConsole");
        console.SetActive(false);
        console.AddComponent<DebugConsole>().LogText = Child(console, "Log").AddComponent<Text>();

        new GameObject("SteamManager").AddComponent<SteamworksDotNet>();
        new GameObject("UserService").AddComponent<UserService>().gameObject.AddComponent<DontDestroyOnLoad>();
    }

    /// <summary>
    /// The bread as a level scene holds it: BreadControl and its four corners, the BreadModel (the root
    /// rigidbody "BreadRoot", whose eight sections lie in a 2 by 4 grid, and a rigidbody with an attach
    /// point at each corner), BreadHealth with DynamicBreadTexture, the hurt controller, the keyboard
    /// controller on the first user's traversal context, and the bread's orbit camera. All on layer Toast.
    /// </summary>
    public static BreadControl BuildBread(Vector3 position)
    {
        int toast = LayerMask.NameToLayer("Toast");
        LayerMask everythingButBread = ~(1 << toast);
        var go = new GameObject("Bread");
        go.SetActive(false);
        go.transform.position = position;

        var model = Child(go, "Model").AddComponent<BreadModel>();
        var root = Child(model.gameObject, "BreadRoot");
        root.tag = "BreadRoot";
        model.RootRigidbody = root.AddComponent<Rigidbody>();
        root.AddComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
        var health = go.AddComponent<BreadHealth>();
        var texture = go.AddComponent<DynamicBreadTexture>();
        for (int i = 0; i < 8; i++)
        {
            var sectionGo = Child(root, ((DynamicBreadTexture.BreadSectionBasic)i).ToString());
            sectionGo.transform.localPosition = new Vector3(i % 2 * 0.5f - 0.25f, 0f, i / 2 * 0.25f - 0.375f);
            var section = sectionGo.AddComponent<BreadSection>();
            var box = sectionGo.AddComponent<BoxCollider>();
            box.size = new Vector3(0.5f, 0.1f, 0.25f);
            section.collider = box;
            section.rigidbody = model.RootRigidbody;
            section.section = (DynamicBreadTexture.BreadSectionBasic)i;
            section.dynamicBurnTexture = texture;
            section.breadHealth = health;
            section.smokeParticles = sectionGo.AddComponent<ParticleSystem>();
            section.particleEmissionRate = 10f;
            section.everythingButBread = everythingButBread;
            section.groundCheckDistance = 0.1f;
            sectionGo.AddComponent<SpreadableSection>().Section = section;
        }

        var control = go.AddComponent<BreadControl>();
        var corners = new BreadModel.Corner[4];
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var handles = Child(prefabs, "BreadHandlesUI").AddComponent<BreadHandlesUI>();
        control.corners = new BreadControl.BreadCorner[4];
        for (int i = 0; i < 4; i++)
        {
            var type = (BreadCorners)i;
            var name = type == BreadCorners.BottomLeft ? "BL" : type == BreadCorners.BottomRight ? "BR" : type == BreadCorners.TopLeft ? "TL" : "TR";
            var cornerGo = Child(model.gameObject, type.ToString());
            cornerGo.transform.localPosition = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0f, i < 2 ? -0.5f : 0.5f);
            corners[i] = new BreadModel.Corner { Side = type, Rigidbody = cornerGo.AddComponent<Rigidbody>(), AttatchPoint = Child(cornerGo, "AttachPoint").transform };
            control.corners[i] = new BreadControl.BreadCorner
            {
                CornerType = type,
                pivotAction = (TraversalKeyBindings.Actions)System.Enum.Parse(typeof(TraversalKeyBindings.Actions), "Pivot" + name),
                holdAction = (TraversalKeyBindings.Actions)System.Enum.Parse(typeof(TraversalKeyBindings.Actions), "Grab" + name),
                attachGesture = (TraversalInputContext.Gestures)System.Enum.Parse(typeof(TraversalInputContext.Gestures), "Pivot" + name),
                gripGesture = (TraversalInputContext.Gestures)System.Enum.Parse(typeof(TraversalInputContext.Gestures), "Grab" + name),
                maxXAmount = 30f,
                maxDistanceFromBreadRoot = 2f,
            };
            Child(handles.gameObject, name).AddComponent<BreadCornerHandleUI>().ExpectedCornerType = type;
        }

        model.BottomLeftCorner = corners[0];
        model.BottomRightCorner = corners[1];
        model.TopLeftCorner = corners[2];
        model.TopRightCorner = corners[3];
        Set(control, "_model", model);
        control.HandlesUIPrefab = handles;
        control.health = health;
        control.Distance = root.AddComponent<BreadDistanceTracker>();
        control.everythingButBread = everythingButBread;
        control.attachRadius = 0.2f;
        control.smoothing = 5f;
        control.rootTorquePower = 1f;
        control.maxAngularVelocity = 20f;
        control.bumpPower = 3f;
        control.bumpGap = 0.5f;
        control.dynamicDriveMultiplier = 1f;
        control.totalGrabTime = 3f;
        control.grabTimeIncreaseRate = 1f;
        control.delayBeforeGrabRegenerates = 1f;
        var hurt = go.AddComponent<BreadHurtController>();
        hurt.Bread = control;
        foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = toast;

        var cameraGo = Child(go, "GameCamera");
        var orbit = Child(cameraGo, "OrbitCamera").AddComponent<OrbitCamera>();
        orbit.target = root.transform;
        control.Camera = cameraGo.AddComponent<GameCamera>();
        control.Camera.TensionModifier = Child(cameraGo, "Tension").AddComponent<DollyZoomCameraModifier>();
        control.Camera.ModifierChain = new System.Collections.Generic.List<Engine.CameraModifier> { control.Camera.TensionModifier };
        Set(control.Camera, "_playCamera", orbit);
        var damage = Child(go, "Damage").AddComponent<BreadDamageEffector>();
        damage.Bread = control;
        damage.HurtController = hurt;
        var throb = Child(cameraGo, "Throb").AddComponent<HurtImpactThrob>();
        Set(throb, "_throbAnimator", throb.gameObject.AddComponent<Animator>());
        Set(throb, "_cameraModifier", throb.gameObject.AddComponent<DollyZoomCameraModifier>());
        Set(damage, "_hurtPulseModifier", throb);
        Set(damage, "_vertigoCamera", control.Camera.TensionModifier);
        Set(damage, "_damageTimeCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));

        // The play states' traversal context, as BasePlayState declares it on the first user.
        var user = Game.User[0];
        var traversal = user.Input.Context<TraversalInputContext>();
        if (traversal == null)
        {
            traversal = new TraversalInputContext(user.Input.Devices, () => true, user.Input.KeyBindings);
            user.Input.DeclareContext(traversal);
        }

        if (Game.Context.Get<TraversalInputContext>() == null)
        {
            Game.Context.Add(traversal);
        }

        var controller = Child(go, "Controller");
        Set(controller.AddComponent<BreadLocator>(), "_bread", control);
        var keyboard = controller.AddComponent<KeyboardAndMouseBreadController>();
        Set(keyboard, "_bread", controller.GetComponent<BreadLocator>());
        Set(keyboard, "_input", controller.AddComponent<UserInputInterface>());
        Set(keyboard, "_camera", orbit.gameObject.AddComponent<Camera>());
        // The zero-gravity thrusters' prefabs: a corner thruster with a forward and a side rocket.
        var particles = Child(prefabs, "ThrustParticles");
        particles.AddComponent<ParticleSystem>();
        var rocket = Child(prefabs, "BreadRocket").AddComponent<BreadRocket>();
        Set(rocket, "_zeroGThrustParticleSystemPrefab", particles);
        var thruster = Child(prefabs, "ZeroGThruster").AddComponent<ZeroGCornerThruster>();
        Set(thruster, "_breadRocketPrefab", rocket.gameObject);
        Set(thruster, "_forward", new[] { Child(thruster.gameObject, "Forward").transform });
        Set(thruster, "_right", new[] { Child(thruster.gameObject, "Right").transform });
        Set(keyboard, "_zeroGThrusterPrefab", thruster.gameObject);
        go.AddComponent<PlayableBread>().Bread = control;
        go.SetActive(true);
        return control;
    }

    /// <summary>Sets a serialized private field, as the editor would.</summary>
    static void Set(object target, string field, object value)
    {
        System.Type type = target.GetType();
        System.Reflection.FieldInfo info = null;
        for (; info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        }

        info.SetValue(target, value);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
