/*
 * Debug helper that makes every SpreadableSection under this object emit particles of the set
 * Spread and amount, once with each value of the boolean flag.
 */
using UnityEngine;

public class DebugParticles : MonoBehaviour
{
    [SerializeField] private Spread _spread;
    [SerializeField] private int _amount;

    [ExposedMethod("DebugEmitParticlesEverywhere")]
    public string explodePlate = "Debug Particles Everywhere";

    void DebugEmitParticlesEverywhere()
    {
        foreach (SpreadableSection section in GetComponentsInChildren<SpreadableSection>())
        {
            section.EmitSpreadParticle(_spread, true, _amount);
            section.EmitSpreadParticle(_spread, false, _amount);
        }
    }
}
