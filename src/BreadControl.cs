/*
 * Drives a physics-based slice of bread whose corners can either latch onto surfaces or carry
 * loose rigidbodies, and pushes its root rigidbody with steering, air, bump and explosive forces.
 * Awake links each serialized BreadCorner to the model's corner rigidbody and attach point and
 * indexes it by type. Start adds a collision counter to every child rigidbody and a dummy
 * transform to each controllable corner. After that, Update looks for grip candidates, tracks
 * whether the bread is airborne and spends or refills grab time. FixedUpdate applies the forces
 * other code queued in SteeringForce, AirForce, BumpForce and ExplosiveForce, then clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class BreadControl : MonoBehaviour
{
    [Serializable]
    public class BreadCorner
    {
        /// <summary>
        /// Key for the owner's corner dictionary; Awake uses Dictionary.Add, so two entries with
        /// the same type make it throw.
        /// </summary>
        public BreadCorners CornerType;
        public Transform attachPoint;
        public Rigidbody rb;
        public bool enabled = true; // Assigned in code based on if the corner can be controlled or not for this bread
        /// <summary>
        /// Starts as identity in Start; Update eases it toward the dummy's rotation only while the
        /// corner is not attached.
        /// </summary>
        public Quaternion target;

        // Render purposes
        [HideInInspector]
        public Transform dummy;

        /// <summary>
        /// Attached fires on every Attach call, but Detached and Released fire only when Detach or
        /// DetachDynamic actually ends a grip.
        /// </summary>
        public event Action<BreadCorner> Attached;
        public event Action<BreadCorner> Detached;
        public event Action<BreadCorner> Grabbed;
        public event Action<BreadCorner> Released; // This complements the "Grabbed" event. The reason this is on release as just "Detached" is because "Detached" is also called when "Bread" is attached

        public Engine.Input.Devices.Generic.Buttons genericGamepadGrabButton;
        public Engine.Input.Devices.Generic.Buttons genericGamepadPivotButton;

        public TraversalKeyBindings.Actions pivotAction;
        public TraversalKeyBindings.Actions holdAction;

        public KeyCode inputKey;
        public KeyCode holdKey;

        /// <summary>
        /// Set by Attach and cleared by Detach; OnFixedUpdate also clears it once the helper
        /// rigidbody has been destroyed.
        /// </summary>
        public bool attached;
        public ConfigurableJoint attachJoint;
        public ConfigurableJoint carryJoint;

        /// <summary>
        /// True from GrabDynamic until DetachDynamic; OnFixedUpdate ends it when the carried body
        /// disappears.
        /// </summary>
        public bool dynamicAttach;
        /// <summary>
        /// Overwritten every Update by DetectNearbyAttachments, so it always reflects what is in
        /// reach this frame, or null.
        /// </summary>
        public Collider gripPoint;

        public TraversalInputContext.Gestures attachGesture;
        public TraversalInputContext.Gestures gripGesture;

        public ZeroGCornerThruster ZeroGCornerThruster;

        /// <summary>
        /// Kinematic helper body that Attach creates under the surface; IsAttatchedTo matches on
        /// its parent, and Detach destroys its GameObject.
        /// </summary>
        private Rigidbody attachmentRb;

        /// <summary>
        /// Degrees the dummy is turned about its X axis on Attach and GrabDynamic, and the angle
        /// used by Bend.
        /// </summary>
        public float maxXAmount;
        public float maxDistanceFromBreadRoot; // This value determines how far out the bread corner can extend from the bread model's root. If this would go beyond this value, the extension is clamped to only go as far the max distance allows

        public bool IsAttatched
        {
            get
            {
                return attached;
            }
        }

        public bool IsGrabbing
        {
            get
            {
                // Unity's destroyed-object null check applies here, and Destroy takes effect at
                // the end of the frame, so this can stay true for the rest of the frame in which
                // DetachDynamic ran.
                return (carryJoint != null && carryJoint.connectedBody != null); 
            }
        }

        // NOTE: This uses the actual transform and not the rigidbody
        public bool IsGrabbingOn(Transform otherTransform, bool includeChildren = false)
        {
            // A transform without a Rigidbody yields null here, and connectedBody is already
            // required to be non-null, so such a transform never matches.
            bool found = (carryJoint != null && carryJoint.connectedBody != null && carryJoint.connectedBody == otherTransform.GetComponent<Rigidbody>());
            if(!includeChildren)
            {
                return found;
            }

            // Each transform handed over by EnumerateChildren is tested without further recursion
            // and the results are ORed, so one matching child is enough.
            otherTransform.EnumerateChildren((GameObject child) =>
            {
                found |= IsGrabbingOn(child.transform, false);
            }, true);
            
            return found;
        }

        // NOTE: This uses the actual transform and not the rigidbody
        public bool IsAttatchedTo(Transform otherTransform, bool includeChildren = false)
        {
            // The match is on the transform passed to Attach, because the helper rigidbody is
            // parented directly under it.
            bool found = (attachmentRb != null && attachmentRb.transform.parent != null && attachmentRb.transform.parent == otherTransform);
            if (!includeChildren)
            {
                return found;
            }

            otherTransform.EnumerateChildren((GameObject child) =>
            {
                found |= IsAttatchedTo(child.transform, false);
            }, true);

            return found;
        }

        public void DetachDynamic()
        {
            // Remembering the old state keeps the sound and Released to one per real release; a
            // second call only destroys an already-missing joint.
            var stateChanged = dynamicAttach;
            if (dynamicAttach)
            {
                GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("BreadDettachDynamic", this.attachPoint);
            }

            dynamicAttach = false;
            UnityEngine.Object.Destroy(carryJoint);

            if (stateChanged && Released != null)
            {
                Released(this);
            }
        }

        public void Detach()
        {
            // Same pattern as DetachDynamic: the sound and Detached event fire only when an
            // attachment actually ends.
            var stateChanged = attached;
            if (attached)
            {
                GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("BreadDettach", this.attachPoint);
            }
            attached = false;
            if (attachmentRb != null)
            {
                // Destroying the whole helper object also removes it from the surface's hierarchy,
                // so IsAttatchedTo stops matching.
                UnityEngine.Object.Destroy(attachmentRb.gameObject);
            }
            UnityEngine.Object.Destroy(attachJoint);

            if (stateChanged && Detached != null)
            {
                Detached(this);
            }
        }

        public void Attach(Transform attachmentTransform)
        {
            // No check for an existing attachment is made here; AttemptAttach refuses when
            // attached is already true.
            attached = true;

            GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("BreadAttach", this.attachPoint);

            // Update resets the dummy's world rotation to identity every frame, so this turn lasts
            // only until the next Update.
            dummy.Rotate(maxXAmount, 0, 0);

            // The joint goes on the corner's own rigidbody: all three linear axes are locked and
            // all three angular axes are free.
            attachJoint = rb.gameObject.AddComponent<ConfigurableJoint>();
            attachJoint.xMotion = ConfigurableJointMotion.Locked;
            attachJoint.yMotion = ConfigurableJointMotion.Locked;
            attachJoint.zMotion = ConfigurableJointMotion.Locked;
            attachJoint.angularXMotion = ConfigurableJointMotion.Free;
            attachJoint.angularYMotion = ConfigurableJointMotion.Free;
            attachJoint.angularZMotion = ConfigurableJointMotion.Free;
    
            // All constraints are frozen and the body is kinematic, so it works as an immovable
            // anchor that follows its parent surface's transform.
            attachmentRb = new GameObject().AddComponent<Rigidbody>();
            attachmentRb.mass = 100;
            attachmentRb.drag = 0;
            attachmentRb.angularDrag = .05f;
            attachmentRb.useGravity = true;
            attachmentRb.isKinematic = true;
            attachmentRb.interpolation = RigidbodyInterpolation.Extrapolate;
            attachmentRb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            attachmentRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
    
            // Zeroed under the surface's transform; with autoConfigureConnectedAnchor the
            // connected anchor is computed from the current pose, so the corner holds where it is
            // instead of snapping to the surface origin.
            attachmentRb.transform.parent = attachmentTransform;
            attachmentRb.transform.localPosition = Engine.Constants.Vector3.Zero;
            attachmentRb.transform.localRotation = Engine.Constants.Quaternion.Identity;
            attachJoint.connectedBody = attachmentRb;
            attachJoint.autoConfigureConnectedAnchor = true;
            // The anchor is in the corner rigidbody's local space and takes attachPoint's
            // localPosition as that point.
            attachJoint.anchor = attachPoint.localPosition;

            if (Attached != null)
            {
                Attached(this);
            }
        }

        /// <summary>
        /// Unlike Attach, the joint connects straight to the other body, so it is dragged along and
        /// its mass pulls on the bread. AttemptGrabDynamic checks that no carry grip exists before
        /// calling this.
        /// </summary>
        public void GrabDynamic(Rigidbody otherRb)
        {
            this.dummy.Rotate(this.maxXAmount, 0, 0);

            this.carryJoint = this.rb.gameObject.AddComponent<ConfigurableJoint>();

            GameServices.Get<IAudioService>().Play3DSoundFollowingTransform("BreadAttachDynamic", this.attachPoint);

            carryJoint.xMotion = ConfigurableJointMotion.Locked;
            carryJoint.yMotion = ConfigurableJointMotion.Locked;
            carryJoint.zMotion = ConfigurableJointMotion.Locked;

            carryJoint.angularXMotion = ConfigurableJointMotion.Free;
            carryJoint.angularYMotion = ConfigurableJointMotion.Free;
            carryJoint.angularZMotion = ConfigurableJointMotion.Free;

            this.dynamicAttach = true;
            carryJoint.connectedBody = otherRb;
            carryJoint.autoConfigureConnectedAnchor = true;
            carryJoint.anchor = this.attachPoint.localPosition;

            if (Grabbed != null)
            {
                Grabbed(this);
            }
        }

        public void ReleaseDynamic()
        {
            DetachDynamic();
        }

        /// <summary>
        /// Turns the dummy by maxXAmount degrees about the given axis in its own space; Update
        /// undoes it next frame.
        /// </summary>
        public void Bend(Vector3 rotateVector)
        {
            dummy.Rotate(rotateVector, maxXAmount, Space.Self);
        }

        public Collider DetectNearbyAttachments(float attachRadius, LayerMask mask)
        {
            // Cleared first so that a sphere that hits nothing leaves no stale grip point.
            gripPoint = null;

            var hitColliders = Physics.OverlapSphere(this.attachPoint.position, attachRadius, mask);

            // Triggers and colliders whose tag contains "NoGrip" are skipped, and only the first
            // remaining hit is kept. The order of OverlapSphere results is not specified, so with
            // several candidates, which one wins is not fixed.
            var withoutTriggerColliders = from collider1 in hitColliders where !collider1.isTrigger && !collider1.tag.Contains("NoGrip") select collider1;
            var enumerator = withoutTriggerColliders.GetEnumerator();
            gripPoint = enumerator.MoveNext() ? enumerator.Current : null;
            return gripPoint;
        }

        public bool CanPivot
        {
            get
            {
                // An attached corner can always pivot; a free corner can pivot when a surface is
                // in reach and it is not carrying something.
                return IsAttatched || (!dynamicAttach && gripPoint != null);
            }
        }

        public bool CanGrabSomething
        {
            get
            {
                // Needs a grip point with a non-static rigidbody whose tag lacks "NoHold", and the
                // corner must not be on a surface.
                return !IsAttatched && gripPoint != null && gripPoint.attachedRigidbody != null && !gripPoint.attachedRigidbody.gameObject.isStatic && !gripPoint.attachedRigidbody.tag.Contains("NoHold");
            }
        }

        /// <summary>
        /// Called from BreadControl.FixedUpdate for each corner before forces are computed, so a
        /// grip whose helper or carried body was destroyed elsewhere ends through the normal path
        /// with its sound and event.
        /// </summary>
        public void OnFixedUpdate()
        {
            if(attached && attachmentRb == null)
            {
                Detach();
            }

            if(dynamicAttach && carryJoint.connectedBody == null)
            {
                DetachDynamic();
            }
        }
    }

    /// <summary>
    /// Filled once in Awake from corners; GetCorner and the IsGrabbingOn/IsAttatchedTo queries read
    /// it.
    /// </summary>
    private Dictionary<BreadCorners, BreadCorner> m_cornersByType = new Dictionary<BreadCorners, BreadCorner>(4);

    public BreadModel Model {
        get { return _model; }
    }

    public List<BreadSection> sections = new List<BreadSection>();

    [SerializeField]
    private InputInterface _input = null;

    public int PlayerIndex;
    /// <summary>
    /// Grip stamina: full in Start, drained in Update while anything is held and refilled after a
    /// delay when nothing is.
    /// </summary>
    public float GrabTime { get; private set;}

    public float GrabTimePercentage {
        get {
            // For example, totalGrabTime 5 and GrabTime 2 give 0.4.
            return GrabTime / totalGrabTime;
        }
    }

    [SerializeField]
    private BreadModel _model;

    [SerializeField]
    private GameObject _invincibilityParticleSystemParent;

    private BreadHandlesUI _handlesUI;

    public BreadHandlesUI HandlesUI
    {
        get { return _handlesUI; }
    }

    public GameCamera Camera;
    public BreadDistanceTracker Distance;
    public BreadHealth health;

    /// <summary>
    /// Write-only; GetComponentsInChildren without arguments finds only colliders on active objects
    /// under this GameObject.
    /// </summary>
    public bool CollidersEnabled
    {
        set
        {
            { 
                var colliders = this.gameObject.GetComponentsInChildren<Collider>();
                foreach (var collider1 in colliders)
                {
                    collider1.enabled = value;
                }

            }
        }
    }

    /// <summary>
    /// Serialized per corner; Awake fills in attachPoint and rb from the model, so inspector values
    /// for those are overwritten.
    /// </summary>
    public BreadCorner[] corners; // Index with enum

    public BreadHandlesUI HandlesUIPrefab;

    public float attachRadius;
    /// <summary>
    /// Per-second rate for the Update lerp of each corner's target rotation.
    /// </summary>
    public float smoothing;
    public float maxXAmount;
    public float maxZAmount;

    /// <summary>
    /// Layer mask for grip detection and for the collision counters that decide IsAirborne.
    /// </summary>
    public LayerMask everythingButBread;
    public Rigidbody rootRb;
    /// <summary>
    /// Multiplies SteeringForce at the start of the drive step in FixedUpdate.
    /// </summary>
    public float rootTorquePower;
    public float maxAngularVelocity;
    public BreadRocket[] ZeroGCentreThrusters { get; set; }

    public ForceMode bumpForceMode = ForceMode.Impulse;
    /// <summary>
    /// A zero component removes that root-local axis from a bump; any non-zero value keeps it.
    /// </summary>
    public Vector3 bumpAxis = Vector3.one;

    private Player _owner;

    /// <summary>
    /// The possession hooks run only when the owner really changes: first for the old owner, then
    /// for the new one, skipping null.
    /// </summary>
    public Player Owner
    {
        get { return _owner;  }
        set
        {
            if (_owner != value)
            {
                if (_owner != null)
                {
                    OnUnPossessed(_owner);
                }

                _owner = value;

                if (_owner != null)
                {
                    OnPossessed(_owner);
                }
            }
        }
    }

    public void OnUnPossessed(Player player)
    {
    }

    public void OnPossessed(Player player)
    {
    }

    [HideInInspector]
    public Vector3 ExplosiveForce;

    public Player Player
    {
        get
        {
            return ZenriVik.LTGame.Instance.Players.PlayerList[PlayerIndex];
        }
    }

    /// <summary>
    /// Point where the drive force is applied; recomputed every FixedUpdate and drawn by
    /// OnDrawGizmos.
    /// </summary>
    private Vector3 forcePosition;

    private bool bumped = false;
    /// <summary>
    /// A bump must have a magnitude above this to be accepted or applied.
    /// </summary>
    private float bumpOn = .25f;
    public float bumpPower;
    /// <summary>
    /// Seconds that must pass after an accepted bump before another is accepted.
    /// </summary>
    public float bumpGap;

    public BreadControl.ForceTypes AirForceType = ForceTypes.Directional;
    public float MinAirtimeToAirControl = 0.1f;
    public float MinSpeedToConsiderAirborne = 1f;
    public float AirForceInfluence = 1f;

    /// <summary>
    /// Cleared only when air control is applied, so a value set while grounded stays until the
    /// bread has been airborne for MinAirtimeToAirControl.
    /// </summary>
    public Vector3 AirForce = Vector3.zero;

    public Vector3 m_bumpImpulse = Vector3.zero;

    /// <summary>
    /// Reset to zero at the end of the drive step in each FixedUpdate, so callers must set it again
    /// every physics step.
    /// </summary>
    public Vector3 SteeringForce = Vector3.zero;

    public float xAngle = 0f;
    public float zAngle = 0f;
    private float lastBump = 0f;

    public float dynamicDriveMultiplier;

    public float HandleScale = 1.0f;

    public bool GrabTimeEnabled = true;
    public bool AllowGrabs = true;
    public bool SpaceToast;

    /// <summary>
    /// Only direction matters once accepted, since FixedUpdate normalizes it and scales it by
    /// bumpPower.
    /// </summary>
    public Vector3 BumpForce
    {
        get { return m_bumpImpulse; }
        set {
            // For example, with bumpGap 1 and a bump accepted at t=3, a strong value at t=3.5 is
            // stored as zero and one at t=4.1 is accepted. lastBump is stamped on acceptance, not
            // when the force is applied.
            var isStrongEnough = value.magnitude > bumpOn;

            if (isStrongEnough && CanBump())
            {
                lastBump = Time.time;
                this.m_bumpImpulse = value;
            }
            else
            {
                this.m_bumpImpulse = Engine.Constants.Vector3.Zero;
            }
        }
    }

    public float totalGrabTime;
    public float grabTimeIncreaseRate;
    public float delayBeforeGrabRegenerates;
    public float GripDecayRateMultiplier = 1.0f;

    /// <summary>
    /// Refreshed at the end of each Update from the corners' grip flags.
    /// </summary>
    public bool RotateDriveActive { get; private set; }
    public bool DynamicDriveActive { get; private set; }

    /// <summary>
    /// Seconds since grips were released; grab time refills only after it reaches
    /// delayBeforeGrabRegenerates.
    /// </summary>
    private float regenerateGrabTimer;

    private bool CanBump()
    {
        return Time.time > (lastBump + bumpGap);
    }

    public BreadCorner GetCorner(BreadCorners cornerType)
    {
        // Returns null for a type that no corner entry used.
        BreadCorner result;
        m_cornersByType.TryGetValue(cornerType, out result);
        return result;
    }

    public bool IsGrabbingOn(Transform otherTransform, ref List<BreadCorner> out_corners, bool includeChildren = false)
    {
        // The query is deferred, so it runs again for Count; with a list given, each corner is
        // tested twice. Matches are appended to out_corners without clearing it.
        var allActiveLimbs = from corner in m_cornersByType where corner.Value.IsGrabbingOn(otherTransform, includeChildren) select corner;

        if (out_corners != null)
        {
            foreach (var limb in allActiveLimbs)
            {
                out_corners.Add(limb.Value);
            }
        }

        return allActiveLimbs.Count() != 0;
    }

    public bool IsGrabbingOn(Transform otherTransform, bool includeChildren = false)
    {
        var allActiveLimbs = from corner in m_cornersByType where corner.Value.IsGrabbingOn(otherTransform, includeChildren) select corner;
        return allActiveLimbs.Count() != 0;
    }

    public bool IsAttatchedTo(Transform otherTransform, bool includeChildren = false)
    {
        return (from corner in m_cornersByType where corner.Value.IsAttatchedTo(otherTransform, includeChildren) select corner).Any();
    }

    public bool IsFalling
    {
        get { return m_isFalling; }
    }

    public float FallTime
    {
        get { return m_fallTime; }
    }

    public bool InvincibilityCheat
    {
        get;
        private set;
    }
		
    /// <summary>
    /// Runs before Start, which relies on rootRb, the corner rigidbodies and the corner dictionary
    /// being set here.
    /// </summary>
    void Awake()
    {
        var rootRigidBody = _model.RootRigidbody;
        // Every BreadSection under the root gets this BreadBody, which points back to this
        // controller.
        var breadBody = rootRigidBody.AddComponent<BreadBody>();
        breadBody.Controller = this;

        var allBreadSections = rootRigidBody.GetComponentsInChildren<BreadSection>();
        if(allBreadSections.Length > 0)
        {
            foreach(var section in allBreadSections)
            {
                section.Body = breadBody;
                sections.Add(section);
            }
        }

        rootRb = rootRigidBody;
        // Kept asleep until Start wakes it after the rigidbody settings are applied.
        rootRb.Sleep();

        _handlesUI = gameObject.Spawn(HandlesUIPrefab);

        foreach (BreadCorner corner in corners)
        {
            var modelCorner = _model.GetCorner(corner.CornerType);
            corner.attachPoint = modelCorner.AttatchPoint;
            corner.rb = modelCorner.Rigidbody;
            // Corners whose model part has no rigidbody are disabled, and later loops skip them by
            // checking rb.
            corner.enabled = modelCorner.Rigidbody != null;
            m_cornersByType.Add(corner.CornerType, corner);

            _handlesUI.SetCorner(corner.CornerType, corner, HandleScale);
        }
    }

    protected void Start()
    {
        // One collision counter per child rigidbody, so IsAirborne sees contacts on any part of
        // the bread.
        rootRb.maxAngularVelocity = maxAngularVelocity;
        var allRigidbodies = GetComponentsInChildren<Rigidbody>();
        _collisionsCounters = new BreadSectionCollisionCounter[allRigidbodies.Length];
        for (int i = 0; i < allRigidbodies.Length; i++)
        {
            //for sleeping, game will sleep too often for no reason when it detects a slight hesitation
            allRigidbodies[i].sleepThreshold = 0;    
            _collisionsCounters[i] = allRigidbodies[i].gameObject.AddComponent<BreadSectionCollisionCounter>();
            _collisionsCounters[i].LayerMask = everythingButBread;
        }

        foreach (BreadCorner corner in corners)
        {
            //If the corner can't be controlled, continue
            if (corner.rb == null)
                continue;

            // Parented to the corner rigidbody with identity local transform; Update's target
            // smoothing and the attach/grab turn act on it.
            corner.dummy = new GameObject("dummyCorner").transform;
            corner.dummy.transform.parent = corner.rb.transform;
            corner.dummy.transform.localPosition = Vector3.zero;
            corner.dummy.transform.localRotation = Quaternion.identity;
            corner.dummy.transform.localScale = Vector3.one;

            corner.target = new Quaternion(0, 0, 0, 1);
        }

        // Grab time starts full, so the first grab is allowed right away.
        GrabTime = totalGrabTime;
        rootRb.WakeUp();
    }

    public void TeleportTo(Transform destination)
    {
        TeleportTo(destination.position, destination.rotation);
    }

    public void TeleportTo(Vector3 position, Quaternion rotation)
    {
        // Read before OnTeleportingBread turns grabs off, so the earlier setting can be restored
        // afterwards.
        bool allowGrabs = AllowGrabs;
        OnTeleportingBread();
        // The model is kinematic and non-collidable while its transform is set, then made dynamic
        // again.
        Model.IsKinematic = true;
        Model.IsCollidable = false;

        Model.transform.position = position;
        Model.transform.rotation = rotation;
        Camera.PlayCamera.FaceDirection(Model.transform.forward);
        Camera.PlayCamera.angleY = -30f;

        Model.IsKinematic = false;
        Model.IsCollidable = true;
        // Carrying is allowed again at the destination, as it was before the move.
        AllowGrabs = allowGrabs;
    }

    public void OnTeleportingBread()
    {
        // Grabs are off while the bread is moved; TeleportTo gives them back at its destination.
        AllowGrabs = false;
        foreach (BreadCorner corner in corners)
        {
            // Only surface attachments are released here; a carry grip through carryJoint is left
            // as it is.
            corner.Detach();
            corner.gripPoint = null;
        }

        foreach (BreadSectionCollisionCounter counter in _collisionsCounters)
        {
            counter.OnTeleportingBread();
        }
    }

    /// <summary>
    /// Plays every particle system under the effect parent and turns off grab-time limits for the
    /// rest of the bread's life in this code.
    /// </summary>
    public void OnTouchedInvincibilityCheat()
    {
        ParticleSystem[] allParticleSystems = _invincibilityParticleSystemParent.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < allParticleSystems.Length; ++i)
        {
            allParticleSystems[i].Play();
        }

        this.InvincibilityCheat = true;
        this.GrabTimeEnabled = false;
        health.edibility.OnTouchedInvincibilityCheat();
    }

    /// <summary>
    /// Corners without a rigidbody are ignored, so with none controllable this returns true.
    /// </summary>
    protected bool AreAllAttached
    {
        get
        {
            for (int i = 0; i < corners.Length; ++i)
            {
                if (corners[i].rb != null)
                {
                    if (corners[i].attached == false)
                        return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Counts carry grips as well as surface attachments, unlike AreAllAttached.
    /// </summary>
    protected bool IsAnythingAttached
    {
        get
        {
            for (int i = 0; i < corners.Length; ++i)
            {
                if(corners[i].attached || corners[i].dynamicAttach)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// The largest drain rate among the base multiplier and any SlippySurface on a corner's grip
    /// point, or 0 in infinite-grip mode. For example, base 1 and one corner near a surface with
    /// multiplier 3 give 3, so grab time drains three times as fast. Grip points count even when
    /// that corner is not holding.
    /// </summary>
    private float HighestGripDecay {
        get{
            // Infinte grip mode
            if(InfiniteGripToggleConsoleCommand.IsInInfiniteGripMode)
            {
                return 0;
            }


            // Normal mode
            var highest = this.GripDecayRateMultiplier;
            for(int i = 0; i < corners.Length; ++i)
            {
                if(corners[i].gripPoint == null)
                {
                    continue;
                }

                var slipperySurface = corners[i].gripPoint.transform.transform.GetComponent<SlippySurface>();
                if(slipperySurface != null && slipperySurface.gripDecayMultiplier > highest)
                {
                    highest = slipperySurface.gripDecayMultiplier;
                }
            }

            return highest;
        }
    }

    public bool CanGrabSomething
    {
        get
        {
            // Every corner, not just one, must have something grabbable in reach.
            return this.AllowGrabs && this.corners.All(corner => corner.CanGrabSomething);
        }
    }

    public float LastTimeAirborne
    {
        get { return m_lastTimeAirborne; }
    }

    public float LastTimeGrounded
    {
        get { return m_lastTimeGrounded; }
    }

    public bool AttemptGrabDynamic(BreadCorner corner, Collider surfaceCollider)
    {
        // The grab target is the corner's gripPoint body; surfaceCollider is only checked for
        // being a trigger. The lockout flag blocks grabs after stamina ran out until it is full
        // again.
        if(this.AllowGrabs
            && !corner.dynamicAttach
            && !_preventGrabUntilGrabTimeIsFull
            && corner.gripPoint != null
            && corner.gripPoint.attachedRigidbody != null
            && !corner.gripPoint.attachedRigidbody.gameObject.isStatic
            && !surfaceCollider.isTrigger
        ) {
            corner.GrabDynamic(corner.gripPoint.attachedRigidbody);

            return true;
        }

        return false;
    }

    public bool AttemptAttach(BreadCorner corner, Collider surfaceCollider)
    {
        // Attaches to the transform of the given collider, not to the corner's gripPoint.
        if(!corner.attached && !_preventGrabUntilGrabTimeIsFull && !corner.dynamicAttach && surfaceCollider != null && !surfaceCollider.isTrigger)
        {
            corner.Attach(surfaceCollider.transform);
            return true;
        }

        return false;
    }

    public float UprightFactor
    {
        get
        {
            // The root's right axis, turned 45 degrees about its own up, stays perpendicular to
            // that up axis, so the dot product is 0 when the root's up points straight up and
            // ranges over -1 to 1 as it tilts.
            var uprightUpVector = Quaternion.AngleAxis(45, rootRb.transform.up) * rootRb.transform.right;

            return Vector3.Dot(uprightUpVector, Vector3.up);
        }
    }

    void Update()
    {
        if(GameManager.Instance.inGame == false)
        {
            return;
        }

        for (int i = 0; i < corners.Length; ++i)
        {
            if(corners[i].dummy == null)
            {
                continue;
            }

            // Resetting to identity every frame undoes any Bend or attach turn, so the target
            // eases back toward identity.
            corners[i].dummy.rotation = Quaternion.identity;
            corners[i].DetectNearbyAttachments(attachRadius, everythingButBread);

            if (corners[i].attached)
            {
                continue;
            }

            // Lerp clamps t, and for example smoothing 10 at 60 fps moves about a sixth of the
            // remaining way per frame.
            corners[i].target = Quaternion.Lerp(corners[i].target, corners[i].dummy.rotation, smoothing * Time.deltaTime);
        }

        bool allAttachedAreFree = corners.All(corner => !corner.attached && !corner.dynamicAttach);
        bool anySectionIsCollidingWithAnything = _collisionsCounters.Any(c => c.NumberOfCollisions > 0);

        // Airborne means no part reports a collision and no corner holds anything, whether on a
        // surface or carrying.
        IsAirborne = (!anySectionIsCollidingWithAnything && allAttachedAreFree);

        if(IsAirborne)
        {
            m_airTime += Time.deltaTime;
            
            // Checked every frame while the condition holds, so the unlock call repeats after the
            // first five seconds.
            if(m_airTime > 5.0f && ZenriVik.LTGame.Instance.CurrentLevel.GameMode != LTGameMode.ZeroGravity)
            {
                GameServices.Try<AchievementsService>((service) => { service.UnlockAchievement(LTAchievements.AirborneForNSeconds); } );
            }
        }


        // For example, with totalGrabTime 5 and drain rate 1, holding for 5 s empties grab time.
        // That releases every grip and locks out new ones. With a delay of 1 and an increase rate
        // of 2, a full refill from 0 then takes 1 + 2.5 s.
        if (GrabTimeEnabled)
        {
            if (IsAnythingAttached)
            {
                regenerateGrabTimer = 0;
                GrabTime -= Time.deltaTime * HighestGripDecay;
                if (GrabTime <= 0)
                {
                    DetachAll();
                    GrabTime = 0;
                    _preventGrabUntilGrabTimeIsFull = true;
                }
            }
            else
            {
                if (GrabTime < totalGrabTime)
                {
                    regenerateGrabTimer += Time.deltaTime;
                    if (regenerateGrabTimer >= delayBeforeGrabRegenerates)
                    {
                        GrabTime = Mathf.Min(totalGrabTime, GrabTime + Time.deltaTime * grabTimeIncreaseRate);
                    }
                }
                else
                {
                    // Mathf.Min stops the refill at exactly totalGrabTime, so the next frame lands
                    // here and lifts the lockout.
                    _preventGrabUntilGrabTimeIsFull = false;
                    GrabTime = totalGrabTime;
                }
            }
        }
        else
        {
            // With the limit off, grab time only refills and the lockout flag is left as it was.
            GrabTime = Mathf.Min(totalGrabTime, GrabTime + Time.deltaTime * grabTimeIncreaseRate);
        }
        RotateDriveActive = corners.Any(corner => corner.attached);
        DynamicDriveActive = corners.Any(corner => corner.dynamicAttach);
    }

    /// <summary>
    /// Ends both kinds of grip on every corner, each raising its own event if it was active.
    /// </summary>
    void DetachAll()
    {
        for (int i = 0; i < corners.Length; ++i)
        {
            corners[i].Detach();
            corners[i].DetachDynamic();
        }
    }
        
    /// <summary>
    /// Input x and y map onto the camera's right and up axes, not its forward axis; zero input
    /// gives a zero vector, because normalizing a zero vector returns zero.
    /// </summary>
    private Vector3 CalcMoveDirectionCameraRelative(Transform cameraTransform, Vector2 rawInputDirection)
    {
        // Assume up and right are unit because physics
        Vector3 rawMoveDirection_objectSpace = new Vector3(rawInputDirection.x, rawInputDirection.y, 0f);
        Vector3 rawMoveDirection_normalized_objectSpace = rawMoveDirection_objectSpace.normalized;

        // convert direction vector to world space
        Vector3 rawMoveDirection_normalized_worldSpace = cameraTransform.transform.TransformDirection(rawMoveDirection_normalized_objectSpace);
        Debug.DrawRay(cameraTransform.position, rawMoveDirection_normalized_worldSpace, Color.magenta);


        rawMoveDirection_normalized_worldSpace.Normalize();

		return rawMoveDirection_normalized_worldSpace;
    }

    public bool IsAirborne
    {
        get
        {
            return m_isAirborne;
        }
        // Air time restarts on every change in either direction, and the change time is stored in
        // unscaled real time.
        private set
        {
            if (m_isAirborne != value)
            {
                m_isAirborne = value;

                if (value == true)
                {
                    m_airTime = 0;
                    m_lastTimeAirborne = Time.realtimeSinceStartup;
                }
                else
                {
                    m_airTime = 0;
                    m_lastTimeGrounded = Time.realtimeSinceStartup;
                }
            }
        }
    }

    void FixedUpdate()
    {
        if(GameManager.Instance.inGame == false)
        {
            return;
        }

        forcePosition = Vector3.zero;

        bool activeRotateAttach = false;
        bool activeDynamicAttach = false;
        bool normalDriveMode = true;

        List<Vector3> positions = new List<Vector3>();
        // Read before each corner's OnFixedUpdate, so it reflects grips as they were before any
        // are auto-released in this step.
        bool areAttached = AreAllAttached;
        foreach (BreadCorner corner in corners)
        {
            corner.OnFixedUpdate();

            if (corner.dynamicAttach)
            {
                if (normalDriveMode)
                {
                    activeDynamicAttach = true;
                }
            }

            if (corner.attached)
            {
                activeRotateAttach = true;
            }

            // The drive acts at the average of the free corners' attach points. For example, free
            // corners at (0,0,0) and (2,0,0) give (1,0,0). With no free corner it stays at the
            // world origin or, for SpaceToast, at this transform.
            if(!corner.attached)
            {
                positions.Add(corner.attachPoint.position);
            }

            if(corner.rb != null)
            {
                // Extra angular drag while every controllable corner is on a surface.
                corner.rb.angularDrag = areAttached ? 2 : .05f;
            }
        }

        if (SpaceToast && IsAirborne)
        {
            activeDynamicAttach = true;
            forcePosition = this.transform.position;
        }

        if(positions.Count > 0)
        {
            forcePosition = positions[0];
            for(int i = 1; i < positions.Count; i++)
            {
                var nextPosition = positions[i];

                forcePosition += nextPosition;
            }

            forcePosition /= positions.Count;
        }
        SteeringForce *= rootTorquePower;

        // Halfway between the steering vector and a vertical vector of equal length. For example,
        // (10,0,0) gives (5,5,0).
        Vector3 blendedDriveVector = Vector3.Lerp(SteeringForce, Vector3.up * SteeringForce.magnitude, 0.5f);

        if (GameManager.Instance.inGame)
        {
            if (activeRotateAttach)
            {
                Debug.DrawRay(forcePosition, SteeringForce.normalized, Color.green);
                rootRb.AddForceAtPosition(blendedDriveVector, forcePosition);
            }

            // Do not apply a dynamic drive less this is set
            if (activeDynamicAttach) 
            {
                Debug.DrawRay(forcePosition, SteeringForce.normalized, Color.red);
                // Both drives can apply in the same step when one corner is attached and another
                // is carrying.
                rootRb.AddForceAtPosition(blendedDriveVector * this.dynamicDriveMultiplier, forcePosition);
            }
        }

        SteeringForce = Vector3.zero;

        // The air force is held back until the bread has been airborne longer than
        // MinAirtimeToAirControl.
        if (IsAirborne && m_airTime > MinAirtimeToAirControl)
        {
            Vector3 movementModifiedAirForce = AirForce * this.AirForceInfluence;
            Debug.DrawRay(this.transform.position, movementModifiedAirForce, Color.blue);
            if (AirForceType == ForceTypes.Directional)
            {
                rootRb.AddForce(movementModifiedAirForce);
            }
            else
            {
                rootRb.AddTorque(movementModifiedAirForce);
            }

            AirForce = Vector3.zero;
        }

        // Bumps apply only with ground or grip contact and at least one free corner. Masked axes
        // are dropped in root-local space, and the result is normalized, so the push is always
        // bumpPower. If every axis is masked, the vector is zero and no force results.
        if (BumpForce.magnitude > bumpOn && !IsAirborne && !AreAllAttached)
        {
            Vector3 localBumpVector = rootRb.transform.InverseTransformVector(BumpForce);
            if (bumpAxis.x == 0)
                localBumpVector.x = 0;
            if (bumpAxis.y == 0)
                localBumpVector.y = 0;
            if (bumpAxis.z == 0)
                localBumpVector.z = 0;
            Vector3 worldBumpVector = rootRb.transform.TransformVector(localBumpVector);
            Debug.DrawRay(rootRb.transform.position, worldBumpVector, Color.Lerp(Color.red, Color.green, .5f));
            rootRb.AddForce(worldBumpVector.normalized * bumpPower, this.bumpForceMode);

            // Zero fails the setter's strength check, so this clears the stored impulse.
            BumpForce = Vector3.zero;
        }

        // ExplosiveForce is applied as a single impulse and cleared whether or not it was used.
        if (ExplosiveForce.magnitude > 0)
        {
            rootRb.AddForce(ExplosiveForce, ForceMode.Impulse);
        }
        ExplosiveForce = Vector3.zero;

        if(!m_isFalling)
        {
            m_fallTime = 0f;
        }

        // Falling means a downward root velocity faster than 0.5; each physics step spent falling
        // adds to fall time, and any other step resets it.
        m_isFalling = _model.RootRigidbody.velocity.y < -0.5f;
        if (m_isFalling)
        {
            m_fallTime += Time.fixedDeltaTime;
        }
        else
        {
            m_fallTime = 0f;
        }
    }

    void OnDrawGizmos()
    {
        // Draws the last drive point, and a red sphere at each corner that is carrying something.
        if (forcePosition != Vector3.zero)
        {
            Gizmos.color = new Color(1, 1, 0, .25f);
            Gizmos.DrawSphere(forcePosition, .2f);
        }

        for (int i = 0; i < corners.Length; i++)
        {
            if(corners[i].dynamicAttach)
            {
                Gizmos.color = new Color(1, 0, 0, .4f);
                Gizmos.DrawSphere(corners[i].attachPoint.position, .1f);
            }
        }
    }

    /// <summary>
    /// Directional makes FixedUpdate call AddForce on the air force; any other value calls
    /// AddTorque.
    /// </summary>
    public enum ForceTypes
    {
        Directional,
        Angular,
    }

    private float m_lastTimeAirborne;

    private float m_lastTimeGrounded;

    private float m_airTime;
    private float m_fallTime;
    private bool m_isFalling;
    private bool m_isAirborne;
    private bool m_isGrounded;

    private BreadSectionCollisionCounter[] _collisionsCounters;
    /// <summary>
    /// Set when grab time runs out and cleared only once it is full again; AttemptAttach and
    /// AttemptGrabDynamic refuse while it is set.
    /// </summary>
    private bool _preventGrabUntilGrabTimeIsFull;
}
