using UnityEngine;

/// <summary>
/// A bread section that takes spreads: the face a spreader touches is covered, and the spread's
/// particles burst from that face.
/// </summary>
public class SpreadableSection : MonoBehaviour
{
    public BreadSection Section;

    /// <summary>Covers the face toward the spreader; true when it was not already covered.</summary>
    public bool CheckSectionForSpread(Transform spreader, Spread spread, int emit)
    {
        bool top = Vector3.Dot(spreader.position - transform.position, transform.up) > 0f;
        int face = (int)Section.section + (top ? 0 : 8);
        var type = spread == Spread.Jam ? DynamicBreadTexture.Type.Jam : DynamicBreadTexture.Type.Butter;
        if (!Section.dynamicBurnTexture.Spread((DynamicBreadTexture.BreadSection)face, type))
        {
            return false;
        }

        EmitSpreadParticle(spread, top, emit);
        return true;
    }

    public void EmitSpreadParticle(Spread spread, bool top, int amount)
    {
        foreach (SpreadParticle particle in GetComponentsInChildren<SpreadParticle>())
        {
            if (particle.Spread == spread)
            {
                (top ? particle.TopEmitter : particle.BottomEmitter).Emit(Mathf.CeilToInt(particle._emissionMultiplier * amount));
            }
        }
    }
}
