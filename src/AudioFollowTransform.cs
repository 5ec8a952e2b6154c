/*
 * Keeps a sound's GameObject at a target's position each frame and removes itself once the target
 * is destroyed, leaving the sound at the last copied spot; a null target adds nothing.
 */
using UnityEngine;

public class AudioFollowTransform : MonoBehaviour
{
    Transform _target = null;

    void Update()
    {
        if (_target == null)
        {
            Destroy(this);
            return;
        }

        transform.position = _target.position;
    }

    public static void Create(GameObject parent, Transform target)
    {
        if (target != null)
        {
            var dc = parent.AddComponent<AudioFollowTransform>();
            dc._target = target;
        }
        else
        {
            Debug.LogWarning("Creating AudioFollowTransform with a null target");
        }
    }
}
