/*
 * Squeezes a skinned mesh through its first blend shape when struck or pressed, and fires out a
 * spawned strip for each squeeze. Collisions turn the other body's mass and motion into squeeze
 * units added to squeezeAmount. PerformSqueeze sets the blend shape, shrinks the squishy
 * collider's height to match and spawns a tube prefab sized by the rise since oldSqueeze. A
 * coroutine then launches it and switches on its parts over the following frames.
 */
using UnityEngine;
using System.Collections;

public class SqueezeTube : MonoBehaviour {
    private SkinnedMeshRenderer smr;
    [SerializeField]
    private float _forceMultiplier = 10.0f;
    [SerializeField]
    private float _minColliderY = 0.2f;
    [SerializeField]
    private float _minImpactThreshold = 1.0f;
    [SerializeField]
    private float _minContiniousSqueezeThreshold = 0.05f;
    [SerializeField]
    private float _impactDelay;

    [SerializeField]
    private float _tubeRadius = 0.1f;
    [SerializeField]
    private float _tubeEmissionForce = 20;
    /// <summary>
    /// Squeeze level in blend shape weight units: 0 is unsqueezed and 100 is the full shape, and
    /// values beyond are clamped when applied.
    /// </summary>
    private float squeezeAmount;
    private float oldSqueeze;
    
    [SerializeField]
    private Transform _squishyCollider;
    [SerializeField]
    private GameObject _tubePrefab;
    [SerializeField]
    private Transform _tubeEmiterPosition;

    private Vector3 colliderOrigScale;
    private GameObject trGo;
    private TubeRenderer tr;

    [ExposedMethod("ShootTube")]
    public string shootTube = "Shoot Tube";
	void Start () {
        smr = GetComponent<SkinnedMeshRenderer>();
        colliderOrigScale = _squishyCollider.localScale;
	}
	
    void OnCollisionEnter(Collision other)
    {
        // Resyncs from the mesh on each new contact, while the Stay path keeps adding to the
        // running value.
        squeezeAmount = smr.GetBlendShapeWeight(0);

        if (other.gameObject.layer == LayerMask.NameToLayer("Dynamic") ||
            (other.gameObject.layer == LayerMask.NameToLayer("Toast") && squeezeAmount < 100.0f))
        {
            oldSqueeze = squeezeAmount;
            // An impact is measured by the other body's spin about y times its mass, then scaled;
            // for example, spin 2, mass 0.5 and multiplier 10 give 10 units.
            float readImpactInSqueezeUnits = Mathf.Abs(other.rigidbody.angularVelocity.y * other.rigidbody.mass) * _forceMultiplier;
            if (readImpactInSqueezeUnits > _minImpactThreshold)
            {
                squeezeAmount = oldSqueeze + readImpactInSqueezeUnits;
                Debug.Log("// Impact hit:"+readImpactInSqueezeUnits);
                PerformSqueeze();
            }
        }
    }

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Dynamic") ||
            (other.gameObject.layer == LayerMask.NameToLayer("Toast") && squeezeAmount < 100.0f))
        {
            oldSqueeze = squeezeAmount;
            ContactPoint[] contacts = other.contacts;
            // Steady pressure adds mass times the contact normal's y times the frame time, so it
            // builds up gradually while contact lasts.
            float readImpactInSqueezeUnits = Mathf.Abs(other.rigidbody.mass * contacts[0].normal.y * Time.deltaTime) * _forceMultiplier;
            if (readImpactInSqueezeUnits > _minContiniousSqueezeThreshold)
            {
                squeezeAmount += readImpactInSqueezeUnits;

                PerformSqueeze();
            }
        }
    }

    void PerformSqueeze()
    {
        if (smr.GetBlendShapeWeight(0) < 100)
        {
            float newColliderY = ExtensionMethods.Remap(Mathf.Clamp(squeezeAmount, 0.0f, 100.0f), 100, 0, _minColliderY, colliderOrigScale.y);
            _squishyCollider.localScale = new Vector3(colliderOrigScale.x, newColliderY, colliderOrigScale.z);
            smr.SetBlendShapeWeight(0, Mathf.Clamp(squeezeAmount, 0.0f, 100.0f));
            // The segment count is this squeeze's rise, cut to 0..20 and truncated: a rise from 30
            // to 42.7 gives 12.
            ShootTube((int)Mathf.Clamp(squeezeAmount - oldSqueeze, 0, 20));
        }
        StartCoroutine(ContactTimer());
    }

    private void ShootTube(int numSeg)
    {
        if (numSeg < 1)
        {
            return;
        }

        // Five extra segments are added, so even a rise of 1 yields a tube of 6 vertices.
        numSeg += 5;

        trGo = Instantiate(_tubePrefab, _tubeEmiterPosition.position, _tubeEmiterPosition.rotation) as GameObject;
        tr = trGo.GetComponent<TubeRenderer>();
        tr.vertices.Clear();
        for (int i = 0; i < numSeg; i++)
        {
            tr.vertices.Add(new TubeRenderer.TubeVertex(Vector3.zero, _tubeRadius, Color.white));
        }
        tr.RebuildPoints();
        StartCoroutine(ShootTubeTimer());

    }

    IEnumerator ShootTubeTimer()
    {
        // Waits one frame after spawning before collecting the tube's rigidbodies.
        yield return null;
        Rigidbody[] rb = trGo.GetComponentsInChildren<Rigidbody>();
        // Aims mostly along this object's forward with random strength and sideways jitter, plus a
        // fixed world-up lift; force goes only to the first body.
        Vector3 shotVec = transform.forward * Random.Range(0.8f, 1.2f) + transform.right * Random.Range(-0.2f, 0.2f) + new Vector3(0,0.5f,0);
        Debug.Log(shotVec);
        Debug.DrawLine(_tubeEmiterPosition.position, _tubeEmiterPosition.position + shotVec, Color.red, 1.0f);
        rb[0].AddForce(shotVec * _tubeEmissionForce);
        for (int i = 0; i < rb.Length; i++)
        {
            // Only the two end bodies show their meshes, and colliders come on one per frame from
            // first to last.
            if (i == 0 || i == rb.Length - 1)
            {
                rb[i].GetComponent<MeshRenderer>().enabled = true;
            }
            yield return null;
            rb[i].GetComponent<SphereCollider>().enabled = true;
        }
    }

    IEnumerator ContactTimer()
    {
        yield return new WaitForSeconds(_impactDelay);
    }
}
