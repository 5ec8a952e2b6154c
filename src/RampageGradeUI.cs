/*
 * Shows a grade badge with two fills. The increment fill jumps to the target progress, and Update
 * eases the actual fill toward it every frame. SetProgress sets the target. Upgrade fills to full,
 * waits for the eased fill to arrive, then plays the upgrade animation.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using Engine;

public class RampageGradeUI: MonoBehaviour
{
    public Image Background;

    public Image GradeGraphic;
    public Image GradeActualPctFill;
    public Image GradeIncrementPctFill;

    [SerializeField]
    private RampageGradeUIAnimator _animator;

    private float m_desiredProgress;
    private float m_actualProgress;

    public float IncrementSpeed = 1.0f;
    public float BaseSwipe = 1.0f;

    [ExposedMethod("SetProgress")]
    public string TestSetValue = "Set Value";

    [ExposedMethod("Upgrade")]
    public string TestUpgradeAnimation = "TestUpgrade";

    public float Progress
    {
        get {return m_desiredProgress;}
        private set
        {
            m_desiredProgress = Mathf.Clamp01(value);
            GradeIncrementPctFill.fillAmount = Progress;
        }
    }

    private float ActualProgress
    {
        get {return m_actualProgress;}
        set
        {
            m_actualProgress = Mathf.Clamp01(value);
            GradeActualPctFill.fillAmount = m_actualProgress;
        }
    }

    public void SetProgress(float percent)
    {
        transform.localScale = Vector3.one;

        percent = Mathf.Clamp01(percent);
        // Lowering the target snaps the actual fill down at once, so only increases animate.
        if(percent < ActualProgress)
        {
            ActualProgress = percent;
        }

        Progress = percent;
    }

    public void Upgrade()
    {
        StartCoroutine(UpgradeRoutine());
    }

    private IEnumerator UpgradeRoutine()
    {
        transform.localScale = Vector3.one;
        Progress = 1.0f;
        // Polled each frame. The eased fill nears 1 gradually, so AlmostEquals is given a
        // tolerance of 0.01.
        while(!m_actualProgress.AlmostEquals(1.0f,0.01f))
        {
            yield return null;
        }

        PlayUpgradeAnimation();
    }

    private void PlayUpgradeAnimation()
    {
        _animator.PlayUpgradeAnimation();
    }

    private void Update()
    {
        // Closes a fraction deltaTime times IncrementSpeed of the gap. Easing from 0.2 toward 1
        // with a 0.02 s frame and speed 1 gives 0.216.
        ActualProgress = Mathf.Lerp(m_actualProgress,m_desiredProgress,Time.deltaTime*IncrementSpeed);

        GradeGraphic.fillAmount = BaseSwipe;
    }
}
