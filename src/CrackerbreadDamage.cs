using UnityEngine;
using ZenriVik;

/// <summary>
/// The crackerbread's integrity in the cheese hunt: each fall cracks it a step, and at none left it
/// smashes.
/// </summary>
public class CrackerbreadDamage : MonoBehaviour
{
    [SerializeField]
    private float _fallDamagePercent = 25f;

    [SerializeField]
    private BreadControl _bread;

    /// <summary>
    /// What is left of the bread, from 100 (whole) to 0.
    /// </summary>
    public float DamageLevelPercent = 100f;

    public void TakeFallDamage()
    {
        DamageLevelPercent = Mathf.Max(0f, DamageLevelPercent - _fallDamagePercent);
        LTGame.Broadcast(new BreadCrackedFromFall(_bread));
        if (DamageLevelPercent <= 0f)
        {
            LTGame.Broadcast(new BreadSmashed(_bread));
        }
    }
}
