/*
 * Fades a BreadTextureEffector's burn rate up while bread is inside this trigger and down once it
 * leaves. It also launches the bread when the bread's health reports it toasted.
 */
using UnityEngine;

/// <summary>
/// Add me to objects which should wake up the toaster burning effect.
/// </summary>
public class ToasterActivator : MonoBehaviour
{
    [SerializeField]
    private Launcher _launcher;
    private BreadTextureEffector _burner;
    private bool _breadPresent;

    private float _maxBurnRate;
    
	protected void Start ()
	{
        _burner = GetComponent<BreadTextureEffector>();
	    // The inspector value becomes the ceiling, and burning starts at zero.
	    _maxBurnRate = _burner.burnRate;
        _burner.burnRate = 0;
	}

    protected void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "BreadRoot")
        {
            _breadPresent = true;
            m_bread = other.gameObject.GetComponentInParent<BreadControl>();
            if (m_bread != null)
            {
                m_bread.health.Toasted += OnBreadToasted;
            }
        }
    }

    BreadControl m_bread = null;
    
    void OnBreadToasted()
    {
        _launcher.Launch(m_bread.Model.RootRigidbody);
    }

    protected void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "BreadRoot")
        {
            if (m_bread != null)
            {
                // Unsubscribing on exit keeps a departed bread's toasting from launching it.
                m_bread.health.Toasted -= OnBreadToasted;
            }
            _breadPresent = false;
            m_bread = null;
        }
    }

    protected void FixedUpdate()
    {
	    // The lerp factor 1 - 0.25^dt closes 75% of the gap per second whatever the step; at dt
	    // 0.02 it is about 0.027.
	    _burner.burnRate = Mathf.Lerp(_burner.burnRate, _breadPresent ? _maxBurnRate : 0f, 1f - Mathf.Pow(0.25f, Time.fixedDeltaTime));
    }
}
