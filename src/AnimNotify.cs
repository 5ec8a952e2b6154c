/*
 * Base notify component: Handle passes the target to OnTrigger, which does nothing unless a
 * subclass overrides it.
 */
using UnityEngine;

public class AnimNotify : MonoBehaviour, IAnimNotify
{
    public void Handle(GameObject target)
    {
        OnTrigger(target);
    }

    protected virtual void OnTrigger(GameObject target)
    {
    }
}
