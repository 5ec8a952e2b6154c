/*
 * Holds the bread's root rigidbody, renderer and four corner records. Each physics and collision
 * switch is a single property that pushes its flag to every Rigidbody or Collider
 * EnumerateWithChildren visits. Awake stamps each corner with its side and sets the bodies
 * kinematic. ExecuteInEditMode makes Awake run in the editor too.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BreadModel : MonoBehaviour
{
    [Serializable]
    public struct Corner
    {
        public BreadCorners Side;
        public Rigidbody Rigidbody;
        public Transform AttatchPoint;
    }

    public Rigidbody RootRigidbody;
    public SkinnedMeshRenderer Renderer;

    public Corner BottomLeftCorner;
    public Corner BottomRightCorner;
    public Corner TopLeftCorner;
    public Corner TopRightCorner;

    public bool IsKinematic
    {
        get { return _isKinematic; }
        set
        {
            _isKinematic = value;
            // Stores the flag, then pushes it to each Rigidbody that EnumerateWithChildren visits.
            gameObject.EnumerateWithChildren<Rigidbody>(rb =>
            {
                rb.isKinematic = value;
            });
        }
    }

    public bool IsCollidable
    {
        get { return _isCollidable; }
        set
        {
            _isCollidable = value;
            gameObject.EnumerateWithChildren<Collider>(collider1 =>
            {
                collider1.enabled = value;
            });
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Side is overwritten here, so any value set in the inspector is replaced.
        BottomLeftCorner.Side = BreadCorners.BottomLeft;
        BottomRightCorner.Side = BreadCorners.BottomRight;
        TopLeftCorner.Side = BreadCorners.TopLeft;
        TopRightCorner.Side = BreadCorners.TopRight;
        IsKinematic = true;
    }

    /// <summary>
    /// Returns a copy, since Corner is a struct, so changes to the result do not reach the stored
    /// corner; any value other than the four named sides throws.
    /// </summary>
    public Corner GetCorner(BreadCorners corner)
    {
        switch (corner)
        {
            case BreadCorners.BottomLeft:
                return BottomLeftCorner;

            case BreadCorners.BottomRight:
                return BottomRightCorner;

            case BreadCorners.TopLeft:
                return TopLeftCorner;

            case BreadCorners.TopRight:
                return TopRightCorner;

            default:
                throw new Exception();
        }
    }

    private bool _isKinematic, _isCollidable;
}
