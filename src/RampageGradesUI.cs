/*
 * Keeps one grade badge visible at a time among the seven assigned views. Show maps a grade to its
 * view and swaps the active one. ProgressPct forwards progress to whichever view is active. Hide
 * turns off every child view cached in Awake.
 */
using UnityEngine;

public class RampageGradesUI: MonoBehaviour
{
    public RampageGradesUIAnimator Animator;
    public CameraShakeCamera Shake;

    public RampageGradeUI GradeAPlus;
    public RampageGradeUI GradeA;
    public RampageGradeUI GradeB;
    public RampageGradeUI GradeC;
    public RampageGradeUI GradeD;
    public RampageGradeUI GradeE;
    public RampageGradeUI GradeF;
   
    RampageGradeUI m_activeGrade;
    public RampageGradeUI ActiveGrade
    {
        get {return m_activeGrade;}
        set
        {
            // Assigning the same view again does nothing; assigning null only hides the current
            // one.
            if(m_activeGrade != value)
            {
                if(m_activeGrade != null)              
                {                                      
                    m_activeGrade.gameObject.SetActive(false);
                }
                m_activeGrade = value;
                if(m_activeGrade != null)
                {
                    m_activeGrade.gameObject.SetActive(true);
                }
            }
        }
    }

    public float ProgressPct
    {
        set
        {
            if(ActiveGrade != null)
            {
                ActiveGrade.SetProgress(value);
            }
        }
    }

    RampageGradeUI[] m_gradeViews;

    public RampageGradeUI GetGradeUI(EGrades grade)
    {
        switch(grade)
        {
        case EGrades.APlusPlus: return GradeAPlus;
        case EGrades.A: return GradeA;
        case EGrades.B: return GradeB;
        case EGrades.C: return GradeC;
        case EGrades.D: return GradeD;
        case EGrades.E: return GradeE;
        case EGrades.F: return GradeF;
        default:
            break;
        }
        // Grades with no matching case give null, so Show with them hides the current badge.
        return null;
    }

    public void Show(EGrades grade)
    {
        ActiveGrade = GetGradeUI(grade);
    } 

    public void Hide()
    {
        // Covers only the views cached in Awake, and that lookup by default skips inactive
        // children.
        foreach(var grade in m_gradeViews)
        {
            grade.gameObject.SetActive(false);
        }

        // Set on the field rather than the property, so no view is switched back on.
        m_activeGrade = null;
    }

    void Awake()
    {
        m_gradeViews = GetComponentsInChildren<RampageGradeUI>();
        Hide();
    }

    
}
