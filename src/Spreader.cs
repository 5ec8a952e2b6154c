/*
 * Awards spread score when a toast section touches this object, through either a trigger or a
 * solid collision. Both paths check the Toast layer and ask the section whether this contact
 * spreads on it. Only then do they add _spreadPointsValuePerSection for this spread to the score.
 */
using UnityEngine;

public class Spreader : MonoBehaviour {

    [SerializeField]
    private Spread _spread;

    [SerializeField]
    private float _spreadPointsValuePerSection = 0.125f;

    [SerializeField]
    private int _emitAmount = 5;

    private void OnTriggerEnter(Collider other)
    {
        // The trigger path reads the layer and section from the collider's attached rigidbody
        // object, while the collision path uses the touched object directly.
        if (other.attachedRigidbody.gameObject.layer == LayerMask.NameToLayer("Toast"))
        {
            SpreadableSection spreadSection = other.attachedRigidbody.gameObject.GetComponent<SpreadableSection>();

            if (spreadSection == null)
            {
                return;
            }

            if (spreadSection.CheckSectionForSpread(this.transform,_spread, _emitAmount))
            {
                ZenriVik.LTGame.Instance.Score.UpdateSpreads(_spread, _spreadPointsValuePerSection);
            }
            
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Toast"))
        {
            SpreadableSection spreadSection = other.gameObject.GetComponent<SpreadableSection>();

            if (spreadSection == null)
            {
                return;
            }

            if (spreadSection.CheckSectionForSpread(this.transform, _spread, _emitAmount))
            {
                ZenriVik.LTGame.Instance.Score.UpdateSpreads(_spread, _spreadPointsValuePerSection);
            }

        }
    }
}
