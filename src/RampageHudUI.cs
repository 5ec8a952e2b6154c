/*
 * Controls the rampage HUD's widgets as one group. Show and Hide switch them all on or off
 * instantly. Reveal and Conceal run timed animator routines that also bring the countdown timer in
 * and out. Reset zeroes the displays, selects grade F and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using Engine;

public class RampageHudUI: MonoBehaviour
{
    [ExposedMethod("Show")]
    public string TestShow = "Show";

    [ExposedMethod("Hide")]
    public string TestHide = "Hide";
    [SerializeField]
    public Animator _animator;

    public RampageMultiplierUI RampageCommitedScore;
    public RampageMultiplierUI RampageComboBaseScore; 

    [SerializeField]
    private RectTransform _rampageComboTimeBar;

    public RampageScoreUI RampageMultiply;

    public CountdownTimerUI CountdownTimer;
    public RampageGradesUI Grades;

    void Start()
    {
        SetActivateAll(false);
    }

    public void SetActivateAll(bool active)
    {
        // Requires a direct child named TimeBar. Without it Find returns null and this call
        // throws.
        transform.Find("TimeBar").gameObject.SetActive(active);
        RampageCommitedScore.gameObject.SetActive(active);
        RampageComboBaseScore.gameObject.SetActive(active);
        RampageMultiply.gameObject.SetActive(active);
        CountdownTimer.gameObject.SetActive(active);
        Grades.gameObject.SetActive(active);
    }

    public void SetTimerPercentage(float timer)
    {
        _rampageComboTimeBar.localScale = new Vector3(Mathf.Clamp01(timer),1.0f,1.0f);
    }

    public void Reset()
    {
        RampageCommitedScore.Score = 0;
        RampageComboBaseScore.Score = 0;
        RampageMultiply.Score = 0;
        SetTimerPercentage(0.0f);
        // Grade F is selected before hiding, so the next Show starts from it.
        Grades.Show(EGrades.F);
        Hide();
    }

    public void Show()
    {
        SetActivateAll(true);
    }

    public void Hide()
 {
        SetActivateAll(false);
    }

    public void Reveal()
    {
        SetActivateAll(true);
        // Stops a pending hide so it cannot deactivate the widgets mid-show.
        StopAllCoroutines();
        StartCoroutine(ShowRoutine());
    }

    public void Conceal()
    {
        // Stops a pending show. The widgets stay active until the hide animation ends.
        StopAllCoroutines();
        StartCoroutine(HideRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        _animator.enabled = true;
        _animator.SetBool("Visible", true);
        // The timer appears 1.5 s in. The animator is switched off at 2.5 s, after its Visible
        // transition has had that time.
        yield return new WaitForSeconds(1.5f);
        CountdownTimer.Show(false);
        yield return new WaitForSeconds(1.0f);
        _animator.enabled = false;
    }

    private IEnumerator HideRoutine()
    {
        CountdownTimer.Hide(false);
        yield return new WaitForSeconds(0.3f);
        _animator.enabled = true;
        _animator.SetBool("Visible", false);
        // Deactivation waits 3.3 s in total so the hide animation can play.
        yield return new WaitForSeconds(3.0f);
        _animator.enabled = false;
        SetActivateAll(false);
    }
}
