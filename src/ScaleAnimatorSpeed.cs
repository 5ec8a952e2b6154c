/*
 * Copies Speed onto the Animator's speed every frame, so changes apply at once.
 */
using UnityEngine;

public class ScaleAnimatorSpeed : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    public float Speed = 1f;

    private void Update()
    {
        _animator.speed = Speed;
    }
}
