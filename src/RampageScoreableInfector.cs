/*
 * Turns physics impacts into score events and spreads itself between colliding bodies. An impact
 * faster than 4 units per second scores once per component by broadcasting the first contact
 * point. A struck Dynamic-layer body gets its own copy, which scores at once if the impact was
 * fast enough.
 */
using UnityEngine;
using ZenriVik;

public class RampageImpactScoreSignal: Engine.Systems.FSM.IStateSignal
{
    public readonly Vector3 ImpactPosition;

    public RampageImpactScoreSignal(Vector3 position)
    {
        ImpactPosition = position;
    }
}

public class RampageScoreableInfector: MonoBehaviour 
{ 
    const float ScoreVelocityThreshold = 4f;

    bool _scored;

    protected void OnCollisionEnter(Collision collision)
    {
        OnCollision(collision);
    }

    protected void OnCollisionStay(Collision collision)
    {
        OnCollision(collision);
    }

    private void OnCollision(Collision collision)
    {
        bool scoreable = collision.relativeVelocity.magnitude > ScoreVelocityThreshold;
        // Toast-layer objects never score themselves but still pass the component on.
        if(scoreable && !_scored && gameObject.layer != LayerMask.NameToLayer("Toast"))
        {
            Score(collision.contacts[0].point);
        }

        var rigidbody = collision.rigidbody;
        // The existing-component check keeps a body from being infected twice.
        if(rigidbody != null && rigidbody.gameObject.layer == LayerMask.NameToLayer("Dynamic") && rigidbody.GetComponent<RampageScoreableInfector>() == null)
        {
            var infected = rigidbody.AddComponent<RampageScoreableInfector>();
            if(scoreable)
            {
                infected.Score(collision.contacts[0].point);
            }
        }
    }

    void Score(Vector3 contactPoint)
    {
        _scored = true;
        LTGame.Broadcast(new RampageImpactScoreSignal(contactPoint));
    }
}
