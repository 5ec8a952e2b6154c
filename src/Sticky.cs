/*
 * Sticks this object onto a toast piece it hits. It makes its rigidbodies kinematic, destroying
 * those found among its children, and moves under the toast's parent. It then applies score,
 * edibility damage, optional weight and a HUD flash.
 */
using UnityEngine;

[RequireComponent(typeof(PickupScore))]
public class Sticky : MonoBehaviour {

    [SerializeField] private PickupScore _scoreValue;
    [SerializeField]
    private float _damage;

    [SerializeField]
    private bool impactsBreadWeight;

    [SerializeField]
    private float addToWeight;

    void Start()
    {
        // A reference set in the inspector wins; otherwise the required PickupScore on this object
        // is used.
        if (_scoreValue != null)
        {
            return;
        }
        _scoreValue = GetComponent<PickupScore>();
    }


    void StickToBread(Collision collision)
    {
        gameObject.EnumerateChildren(o =>
        {
            var rigidBody = o.GetComponent<Rigidbody>();
            if (rigidBody)
            {
                rigidBody.isKinematic = true;
                Destroy(rigidBody);
            }
        }, true);

        GetComponent<Rigidbody>().isKinematic = true;

        Collider collider = GetComponent<Collider>();

        if (collider != null)
        {
            collider.enabled = false;
        }

        transform.gameObject.layer = LayerMask.NameToLayer("StuckToToast");
        transform.parent = collision.transform.parent;
        _scoreValue.AddScore();
        // Edibility drops by _damage each time this object sticks.
        GameManager.Instance.breadHealth.edibility.Percent -= _damage;

        if (impactsBreadWeight)
        {
            GameManager.Instance.breadWeight += addToWeight;
        }
        
        ZenriVik.LTGame.Instance.HUDView.FlashEdibility();
    }

	void OnCollisionEnter(Collision collision)
    {

        // After sticking, this object shares the toast's parent, so later hits against that toast
        // are ignored here.
        if (collision.transform.parent == transform.parent)
        {
            return;
        }


        if (collision.gameObject.layer != LayerMask.NameToLayer("Toast"))
        {
            return;
        }
        StickToBread(collision);
    }
}
