using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The fireworks of the circuit's last checkpoint: a shake as they are lit, then the blast after
/// the fuse, which calls back.
/// </summary>
public class GoalExplosionStart : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private ParticleSystem _explosion;
    [SerializeField]
    private float _fuseTime = 1.0f;

    public void TriggerShake()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Shake");
        }
    }

    public void TriggerExplosion(Action onExploded)
    {
        StartCoroutine(ExplodeRoutine(onExploded));
    }

    private IEnumerator ExplodeRoutine(Action onExploded)
    {
        yield return new WaitForSeconds(_fuseTime);
        if (_explosion != null)
        {
            _explosion.Play();
        }
        if (onExploded != null)
        {
            onExploded();
        }
    }
}
