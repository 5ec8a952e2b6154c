/*
 * Plays an AnimationClip through an Animator to move this camera, while its POV comes from the
 * base class's Camera. Start adds an Animator if none exists and freezes it at speed 0, so Play
 * must follow Start. Play restarts the clip's state on layer 0 from the beginning, Pause freezes
 * it, and Stop rewinds and freezes.
 */
using UnityEngine;

public class AnimatedSplineCameraMechanim : AnimatedSplineCameraBase {

    public AnimationClip Clip;
    public RuntimeAnimatorController AnimController;

    private AnimatorOverrideController m_overrideController;
    private Animator m_animator;

    // Use this for initialization
    void Start() {

        m_animator = GetComponent<Animator>();
        if (m_animator == null) {
            m_animator = gameObject.AddComponent<Animator>();
        }
        m_animator.speed = 0;
        m_animator.applyRootMotion = false;
        m_animator.runtimeAnimatorController = AnimController;
        m_animator.enabled = true;
    }

    public override void Play() {
        m_animator.speed = 1;
        // Needs a state named exactly like the clip in AnimController, on layer 0; normalized time
        // 0 restarts it from the beginning.
        m_animator.Play(Clip.name, 0, 0f);
    }

    public override void Pause() {
        m_animator.speed = 0;
    }

    public override void Stop() {
        m_animator.Play(Clip.name, 0, 0f);
        m_animator.speed = 0;
    }

    protected override Engine.POV CalculatePOV() {
        return Camera.POV;
    }
}
