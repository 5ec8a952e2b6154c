/*
 * Forwards checkpoint state to the plate's visuals: a Revealed animator bool for reveal and
 * conceal, and a smash effect on claim. Each is skipped when its reference is unset.
 */
using UnityEngine;

public class CheckpointPlate: MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    public CheckpointSmash CheckpointSmash;

    public void Reveal()
    {
        if(_animator != null)
        {
            _animator.SetBool("Revealed",true);
        }
    }

    public void Conceal()
    {
        if(_animator != null)
        {
            _animator.SetBool("Revealed",false);
        }
    }

    public void Claim()
    {
        if(CheckpointSmash != null)
        {
            CheckpointSmash.Smash();
        }
    }
}
