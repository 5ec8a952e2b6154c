using UnityEngine;

/// <summary>
/// Marks the bread a level hands to the player.
/// </summary>
public class PlayableBread : MonoBehaviour
{
    public BreadControl Bread;

    /// <summary>
    /// Points the game camera at this bread, the one picked for free roam.
    /// </summary>
    public void SetCameraTargetToFreeRoamBread()
    {
        ZenriVik.LTGame.Instance.MasterCamera.Transition(Bread.Camera, Engine.StaticBlendFactor.Full);
    }
}
