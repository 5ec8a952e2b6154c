/*
 * Holds two groups of particle systems, the top and bottom emitters with their children, and lets
 * each group emit a debug burst.
 */
using UnityEngine;

public class SpreadParticle : MonoBehaviour {

    public Spread Spread;

    public ParticleSystem TopEmitter;
    public ParticleSystem BottomEmitter;

    [HideInInspector]
    public ParticleSystem[] Top;

    [HideInInspector]
    public ParticleSystem[] Bottom;

    [SerializeField]
    private int _debugParticlesAmount;

    public float _emissionMultiplier = 1;

    [ExposedMethod("DebugEmitParticlesTop")]
    public string debugEmitParticlesTop = "Debug Emit Particles Top";

    [ExposedMethod("DebugEmitParticlesBottom")]
    public string debugEmitParticlesBottom = "Debug Emit Particles Bottom";


    void Start()
    {
        // GetComponentsInChildren includes the emitter itself, so each array holds it plus every
        // child system; the debug methods rely on Start having filled them.
        Top = TopEmitter.GetComponentsInChildren<ParticleSystem>();
        Bottom = BottomEmitter.GetComponentsInChildren<ParticleSystem>();
    }

    void DebugEmitParticlesTop()
    {
        foreach (var particleSystem in Top)
        {
            // Each system emits the product rounded up, so a multiplier of 1.5 and an amount of 5
            // gives 8 particles.
            particleSystem.Emit(Mathf.CeilToInt(_emissionMultiplier * _debugParticlesAmount));
        }
    }

    void DebugEmitParticlesBottom()
    {
        foreach (var particleSystem in Bottom)
        {
            particleSystem.Emit(Mathf.CeilToInt(_emissionMultiplier * _debugParticlesAmount));
        }
    }
}
