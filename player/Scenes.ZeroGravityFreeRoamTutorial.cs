// The zero-gravity, free-roam and tutorial parts of the scenes: what each mode's play reads.
using UnityEngine;
using ZenriVik;

public static partial class Scenes
{
    /// <summary>
    /// The core scene's parts for these modes: the main camera's effects, the zero-gravity starting volume's prefab and
    /// intro popup, and the tutorial's respawn point.
    /// </summary>
    static void BuildZeroGravityAndTutorialCore(GameObject root, GameLogic logic)
    {
        var prefabs = Child(root, "ZeroGravityPrefabs");
        prefabs.SetActive(false);
        var start = Child(prefabs, "StartingArea");
        start.AddComponent<BoxCollider>().isTrigger = true;
        ((ZeroGravityModePlay)logic.ZeroGravityModePlay).StartingVolumePrefab = start.AddComponent<StartingAreaVolume>();
        var effects = root.GetComponent<LTGame>().MainCamera.gameObject.AddComponent<CameraEffectController>();
        foreach (var effect in new[] { "_ssao", "_antialiasing", "_bloom", "_depthOfField" })
        {
            Set(effects, effect, effects.gameObject.AddComponent<ImageEffect>());
        }

        effects.FishEyeEffect = effects.gameObject.AddComponent<FishEyePostEffect>();
        effects.gameObject.AddComponent<GlobalFog>().enabled = false;
        // The zero-gravity intro's popup, hidden until played, and the swipe its camera draws.
        var popup = Child(root.GetComponent<LTGame>().HUDView.gameObject, "ZeroGravityIntroPopup");
        popup.SetActive(false);
        var zeroG = popup.AddComponent<ZeroGravityIntroPopup>();
        root.GetComponent<LTGame>().HUDView.ZeroGravityIntroPopup = zeroG;
        zeroG.Animator = popup.AddComponent<Animator>();
        Set(zeroG, "_duration", 2f);
        Set(zeroG, "_swipeDuration", 0.5f);
        var swipe = Child(popup, "SwipeCamera");
        swipe.AddComponent<Camera>().enabled = false;
        zeroG.CameraSwipe = swipe.AddComponent<FullscreenScreenSwipePostEffect>();
        zeroG.CameraSwipe.Material = new Material(null);
        zeroG.CameraSwipe.enabled = false;
        var respawn = Child(root, "TutorialRespawn").transform;
        respawn.position = new Vector3(0f, 0.1f, 0f);
        ((TutorialPlayState)logic.TutorialPlayState)._respawnTransform = respawn;
    }

    /// <summary>
    /// The level's bread: in free roam the one the BreadSpawner makes for the type picked on the
    /// calendar, else the level's own; it rests on the venue's floor, in its corners' reach.
    /// </summary>
    static BreadControl BuildLevelBread(LevelAsset asset, GameObject level)
    {
        if (asset.GameMode != LTGameMode.FreeRoam) return BuildBread(new Vector3(0f, 0.1f, 0f));
        var go = Child(level, "BreadSpawner");
        var types = new System.Collections.Generic.List<GameObject>();
        var prefabs = Child(go, "Breads");
        prefabs.SetActive(false);
        var wholemeal = BuildBread(Vector3.zero).gameObject;
        wholemeal.name = BreadTypes.Wholemeal.ToString();
        wholemeal.transform.SetParent(prefabs.transform, false);
        types.Add(wholemeal);
        var spawner = go.AddComponent<BreadSpawner>();
        Set(spawner, "_breadTypes", types);
        var type = GameManager.Instance != null ? GameManager.Instance._selectedFreeRoamBreadType : BreadTypes.Wholemeal;
        return spawner.SpawnBread(type, new Vector3(0f, 0.1f, 0f), Quaternion.identity).GetComponent<BreadControl>();
    }

    /// <summary>
    /// What a zero-gravity or tutorial level holds beside its bread: the plate, and the zero
    /// gravity with the thrusters' fuel metered, or the tutorial's bread and note volumes.
    /// </summary>
    static void BuildZeroGravityAndTutorialLevel(LevelAsset asset, GameObject level, BreadControl bread)
    {
        if (asset.GameMode != LTGameMode.ZeroGravity && asset.GameMode != LTGameMode.Tutorial) return;
        var plate = Child(level, "Plate");
        plate.transform.position = new Vector3(0f, 1f, 8f);
        plate.AddComponent<BoxCollider>().isTrigger = true;
        plate.AddComponent<GoalPlate>();
        if (asset.GameMode == LTGameMode.ZeroGravity)
        {
            level.AddComponent<ZeroGravity>();
            bread.gameObject.AddComponent<BreadZeroGThrustersController>().EnableFuelConsumption = true;
            return;
        }

        bread.gameObject.AddComponent<TutorialBread>().Model = bread.Model;
        var note = Child(level, "TutorialNote");
        note.transform.position = new Vector3(0f, 1f, 4f);
        note.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        note.GetComponent<BoxCollider>().isTrigger = true;
        note.AddComponent<TutorialNoteVolume>().DepthOfFieldTarget = Child(note, "Focus").transform;
    }
}

/// <summary>A camera's image effect (depth of field, bloom, …): nothing is drawn, it keeps only its enabled state.</summary>
public class ImageEffect : MonoBehaviour
{
}

/// <summary>The standard assets' global fog, which zero gravity finds on the main camera by its type's name.</summary>
public class GlobalFog : ImageEffect
{
}
