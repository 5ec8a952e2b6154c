/*
 * Lights the grill once. Start hides the burner collider and fire objects and sets the coal
 * material's emission to 0. IgniteBbq turns them on, plays the lit sound and the looping crackle,
 * and starts HeatCoals. HeatCoals raises the emission to _coalHeatEmissionStrength over about
 * _coalHeatTime seconds, one step per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BBQGrill : MonoBehaviour
{

    [SerializeField]
    private Collider _grillBurner;
    [SerializeField]
    private List<GameObject> _fireParticles;
    [SerializeField]
    private Material _coalMaterial;
    [SerializeField]
    private float _coalHeatTime;
    [SerializeField]
    private float _coalHeatEmissionStrength;

    [ExposedMethod("IgniteBbq")]
    public string igniteBbq = "Ignite BBQ";

    private bool _isLit;

    void Start()
    {
        _grillBurner.enabled = false;
        _coalMaterial.SetFloat("_EmissionLM", 0);
        foreach (GameObject fireParticle in _fireParticles)
        {
            fireParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Calling this again after the grill is lit does nothing, so the coal heating coroutine and
    /// both sounds, including the looping crackle, start only once.
    /// </summary>
    public void IgniteBbq()
    {
        if (_isLit)
        {
            return;
        }
        _isLit = true;
        _grillBurner.enabled = true;
        foreach (GameObject fireParticle in _fireParticles)
        {
            fireParticle.SetActive(true);
        }
        StartCoroutine(HeatCoals());

		var audioService = GameServices.Get<IAudioService>();
		audioService.Play3DSoundFollowingTransform("BBQLit", gameObject.transform);
		audioService.Play3DSoundFollowingTransform("FireCracklingLoop", gameObject.transform, true);
    }

    private IEnumerator HeatCoals()
    {
        float t = 0;
        while (t < 1)
        {
            // t grows by this frame's share of _coalHeatTime. For example, with 2 seconds and 0.02
            // second frames it adds 0.01 per frame and reaches 1 after about 100 frames. Lerp
            // clamps t, so an overshoot still ends at full strength. A zero heat time makes t
            // infinite, so the loop ends after one frame.
            t += Time.deltaTime/_coalHeatTime;
            var str = Mathf.Lerp(0, _coalHeatEmissionStrength, t);
            _coalMaterial.SetFloat("_EmissionLM", str);
            yield return null;
        }

    }

}
