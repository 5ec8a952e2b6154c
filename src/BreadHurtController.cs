using System.Linq;
using UnityEngine;
using ZenriVik;

/// <summary>
/// Times how long any section of the bread is being hurt and lowers its edibility meanwhile;
/// each time edibility reaches zero, <see cref="BreadBecameInedibleSignal"/> is raised once.
/// </summary>
public class BreadHurtController : MonoBehaviour
{
    public BreadControl Bread;

    /// <summary>Edibility lost per second of hurting.</summary>
    public float EdibilityLossPerSecond = 20f;

    /// <summary>Seconds of hurting before the hurt effects reach full strength.</summary>
    public float HurtRampDuration = 1f;

    public float HurtDuration { get; private set; }

    private bool m_inedible;

    protected void Update()
    {
        m_inedible &= Bread.health.edibility.Percent <= 0f;
        if (!GameManager.Instance.Playable || Bread.sections.All(section => !section.IsHurting))
        {
            HurtDuration = 0f;
            return;
        }

        HurtDuration += Time.deltaTime;
        BreadEdibility edibility = Bread.health.edibility;
        edibility.Percent -= EdibilityLossPerSecond * Time.deltaTime;

        if (!m_inedible && edibility.Percent <= 0f)
        {
            m_inedible = true;
            var signal = new BreadBecameInedibleSignal(Bread);
            LTGame.Broadcast(signal);
            if (LTGame.Instance && LTGame.Instance.GameLogic != null)
            {
                LTGame.Instance.GameLogic.SendSignal(signal);
            }
        }
    }
}
