/*
 * Base for checkpoints. While IsActive, a rigidbody entering the trigger claims the checkpoint
 * once for its racer and broadcasts a CheckpointReaced signal; subclasses supply the visuals.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CheckpointMarkupBase: MonoBehaviour
{
    public bool IsActive;

    /// <summary>
    /// Every racer that has claimed this checkpoint, in claim order.
    /// </summary>
    private List<CircuitRacer>  m_users = new List<CircuitRacer>();

    private void OnTriggerEnter(Collider other) 
    {
        if(IsActive && other.attachedRigidbody != null)
        {
            var body = BreadBody.Find(other);
            CircuitRacer bread = body.GetComponent<CircuitRacer>();
            // The racer's own list makes each checkpoint count once per racer, however many
            // colliders of its body enter.
            if(bread != null && !bread.ClaimedCheckpoints.Contains(this))
            {
                bread.ClaimedCheckpoints.Add(this);
                m_users.Add(bread);

                ZenriVik.LTGame.Broadcast(new CheckpointReaced(this, bread));
            }
        }
    }

    public virtual void Activate()
    {
        IsActive = true;
    } 

    public virtual void Deactivate()
    {
        IsActive = false;
    }

    public abstract void HighlightAsNext();

    public abstract void Claim();
}
