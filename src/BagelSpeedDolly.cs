using UnityEngine;

public class BagelSpeedDolly : MonoBehaviour {

    [SerializeField]
    private DollyZoomCameraModifier m_modifier;

    [SerializeField]
    private IntelligentCameraVertical _baseCamera;

    [SerializeField]
    private float m_maxContributionSpeed;

    [SerializeField]
    private AnimationCurve _contributionBySpeedCurve;

    [SerializeField]
    private AnimationCurve _trackingSmoothingRate;

    [SerializeField]
    private FloatRange _trackingRateRange;

    public float BlendUpSpeed = 1.0f;
    public float BlendDownSpeed = 1.0f;

    public float m_desiredContribution;
    public float m_actualContribution;
    private float m_previousContribution;
    private float m_blendDownTime;
    private float m_blendUpTime;

    private BreadControl m_bread;

    void Awake()
    {
        m_bread = GetComponentInParent<BreadControl>();
    }

    // Update is called once per frame
    void Update ()
    {
        var game = ZenriVik.LTGame.Instance;
        if (game == null)
            return;

        var velocity = m_bread.Model.RootRigidbody.velocity;
        // Vertical velocity is dropped so falling or jumping does not change the zoom; only ground
        // speed counts.
        velocity.y = 0;
        var actualSpeed = velocity.magnitude;
        // Speed is scaled to 0..1 against m_maxContributionSpeed and then shaped by the curve,
        // e.g. 6 against a max of 12 gives 0.5.
        var normalized = Mathf.Clamp01(actualSpeed / m_maxContributionSpeed);
        var desiredContribution = (_contributionBySpeedCurve.Evaluate(normalized));

        // The rate depends on direction: a target below last frame's contribution blends at
        // BlendDownSpeed, anything else at BlendUpSpeed.
        var speed = (desiredContribution < m_previousContribution) ? BlendDownSpeed : BlendUpSpeed;
        m_actualContribution = Mathf.Lerp(m_actualContribution, desiredContribution, Time.deltaTime * speed);
        
        m_modifier.Contribution = m_actualContribution;
        m_previousContribution = m_actualContribution;
    }
}
