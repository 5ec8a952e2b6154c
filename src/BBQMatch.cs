/*
 * A match lights when it touches a BBQMatchBoxStrip or an already lit match. Once lit, it ignites
 * any BBQGrill it touches. LightMyFire shows the flame and plays the sound only on the first
 * lighting. DeLightMyFire stops the particle emission, sets the lights to zero and disables any
 * BreadTextureEffector under the flame.
 */
using UnityEngine;

public class BBQMatch : MonoBehaviour
{
    [SerializeField]
    private GameObject _fireParticle;
    
    /// <summary>
    /// Public so another match's OnTriggerEnter can read whether this one is lit.
    /// </summary>
    [HideInInspector]
    public bool _ignited = false;

    void Start()
    {
        _fireParticle.SetActive(false);
    }

    void OnTriggerEnter(Collider collision)
    {
        // Checked before the lighting checks, so a match that lights during this same trigger
        // event doesn't ignite the grill until a later contact.
        if (collision.gameObject.GetComponent<BBQGrill>() && _ignited)
        {
            collision.gameObject.GetComponent<BBQGrill>().IgniteBbq();
        }

        if (collision.gameObject.GetComponent<BBQMatch>() && !_ignited)
        {
            // Fire spreads only from a lit match to an unlit one. Two unlit matches stay unlit.
            if (collision.gameObject.GetComponent<BBQMatch>()._ignited)
                LightMyFire();
        }

        if (collision.gameObject.GetComponent<BBQMatchBoxStrip>())
        {
            LightMyFire();
        }
    }

    private void LightMyFire()
    {
        if (!_ignited)
        {
            _ignited = true;
            _fireParticle.SetActive(true);
            var audioService = GameServices.Get<IAudioService>();
            audioService.Play3DSoundFollowingTransform("MatchLit", gameObject.transform);
        }
    }

    private void DeLightMyFire()
    {
        ParticleSystem[] particles = _fireParticle.GetComponentsInChildren<ParticleSystem>();
        Light[] lights = _fireParticle.GetComponentsInChildren<Light>();

        foreach (ParticleSystem particleSystem in particles)
        {
            particleSystem.enableEmission = false;
        }
        foreach (Light light in lights)
        {
            light.intensity = 0;
        }
        if (_fireParticle.GetComponentInChildren<BreadTextureEffector>())
            _fireParticle.GetComponentInChildren<BreadTextureEffector>().enabled = false;
    }

}
