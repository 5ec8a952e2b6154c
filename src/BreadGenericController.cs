/*
 * Drives the bread from abstract input queries that subclasses fill in for a particular device.
 * FixedUpdate applies movement forces, and Update handles plate presentation, corner pivoting and
 * grabbing, and checkpoint reset. Both updates do nothing when the game is not playable or no
 * bread is found. The current level's game mode picks the path: zero gravity hands movement to a
 * thruster component on the bread and only allows grabs, while other modes add air, steering or
 * bump forces and pivot each corner. m_inputContext is set in Start, so a subclass overriding
 * Start must call the base.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

public abstract class BreadGenericController : MonoBehaviour
{
    [SerializeField]
    private BreadLocator _bread;

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private GameObject _zeroGThrusterPrefab;

    /// <summary>
    /// Minimum yaw-relative input magnitude before a grounded bread with no drive active gets a
    /// bump.
    /// </summary>
    protected const float BumpOn = 0.25f;
    protected const float RootTorquePower = 1f;
    protected const float AirControlFactor = 1f;

    protected abstract Vector2 CurrentMovementInput { get; }
    protected abstract bool IsResetButtonPressed { get; }
    protected abstract bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner);
    protected abstract bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner);
    protected abstract bool HasPresentOnPlateButtonJustBeenPressed { get; }

    [SerializeField]
    private float _gripDecayMultiplier = 1f;

    [SerializeField]
    protected UserInputInterface _input;

    /// <summary>
    /// Set in Start from the input interface; the gamepad subclass reads its buttons through it.
    /// </summary>
    protected TraversalInputContext m_inputContext;
    
    protected virtual void Start()
    {
        m_inputContext = _input.Context<TraversalInputContext>();
    }

    protected void FixedUpdate()
    {
        var bread = _bread.Bread;

        if (!bread || !GameManager.Instance.Playable)
        {
            return;
        }

        if (ZenriVik.LTGame.Instance.CurrentLevel.GameMode == LTGameMode.ZeroGravity)
        {
            DoZeroGravityFixedUpdate(bread);
        }
        else
        {
            DoDefaultBreadFixedUpdate(bread);
        }
    }

    protected virtual void Update()
    {
        if (!GameManager.Instance.Playable)
        {
            return;
        }

        var bread = _bread.Bread;

        if (bread == null)
        {
            return;
        }
        
        // Pushed to the bread every frame rather than once, so it always matches this controller's
        // value.
        bread.GripDecayRateMultiplier = _gripDecayMultiplier;

        if (HasPresentOnPlateButtonJustBeenPressed)
        {
            ZenriVik.LTGame.Instance.GameLogic.SendSignal(new PresentedOnPlateSignal());
        }

        var mode = ZenriVik.LTGame.Instance.CurrentLevel.GameMode;

        if (mode == LTGameMode.ZeroGravity)
        {
            foreach (var corner in bread.corners)
            {
                DoGrabUpdate(bread, corner);
            }
        }
        else
        {
            DoDefaultBreadUpdate(bread);

            // Reset to checkpoint happens only in circuit mode and only while the root body is
            // physically simulated.
            if (mode == LTGameMode.Circuit
                && !bread.rootRb.isKinematic
                && IsResetButtonPressed)
            {
                ZenriVik.LTGame.Broadcast(new ResetPositionToLastCheckpoint(bread));
            }
        }
    }

    private void DoZeroGravityFixedUpdate(BreadControl bread)
    {
        var rawInput = CurrentMovementInput;
        var rawInputAbs = new Vector2(Mathf.Abs(rawInput.x), Mathf.Abs(rawInput.y));
        // When an axis is exactly zero this divides 0 by 0, but that axis is then below the dead
        // zone and the branch below never uses its sign.
        var inputSign = new Vector2(rawInput.x / rawInputAbs.x, rawInput.y / rawInputAbs.y);
        const float deadZone = 0.3f;
        // Rescales past the dead zone so output still spans 0 to 1: raw 0.65 gives (0.65 - 0.3) /
        // 0.7 = 0.5, keeping its sign.
        rawInput.x = rawInputAbs.x < deadZone ? 0f : inputSign.x * (rawInputAbs.x - deadZone) / (1f - deadZone);
        rawInput.y = rawInputAbs.y < deadZone ? 0f : inputSign.y * (rawInputAbs.y - deadZone) / (1f - deadZone);

        // thruster controller is per-bread. useful for continuity (for now)        
        var controller = bread.GetComponent<BreadZeroGThrustersController>();
        // The thruster component is added to the bread on first use and lives on it, and TryInit
        // is called on every physics step.
        if (controller == null)
        {
            controller = bread.AddComponent<BreadZeroGThrustersController>();
        }
        controller.TryInit(bread, _zeroGThrusterPrefab);

        // The pivot query is passed as a delegate so the thruster controller can poll it for any
        // corner it chooses.
        controller.DoFixedUpdate(bread, rawInput, IsAttemptingPivotOnCorner);
    }

    private void DoDefaultBreadFixedUpdate(BreadControl bread)
    {
        var rawInput = CurrentMovementInput;
        var controlFactor = 1f;

        var desiredMoveDirection = Vector3.zero;
        // A unit camera-relative direction is scaled back up by stick magnitude, so half tilt
        // gives half force.
        if (rawInput.magnitude > 0f)
        {
            desiredMoveDirection = CalcMoveDirectionCameraRelative(_camera.transform, rawInput);
            desiredMoveDirection *= rawInput.magnitude;
        }

        if (GameManager.Instance.inGame)
        {
            // This direction uses only the main camera's yaw and feeds only the grounded bump,
            // whereas desiredMoveDirection uses the full rotation of _camera.
            var moveDirection = Quaternion.Euler(0f, ZenriVik.LTGame.Instance.MainCamera.transform.eulerAngles.y, 0f) * new Vector3(rawInput.x, 0f, rawInput.y) * controlFactor;

            // Only one force accumulator is added to per step: air force when airborne, else
            // steering while a drive is active, else a unit-length bump if input exceeds BumpOn.
            if (bread.IsAirborne)
            {
                bread.AirForce += desiredMoveDirection * AirControlFactor;
            }
            else if (bread.RotateDriveActive || bread.DynamicDriveActive)
            {
                bread.SteeringForce += desiredMoveDirection * controlFactor;
            }
            else
            {
                if (moveDirection.magnitude > BumpOn)
                {
                    bread.BumpForce += moveDirection.normalized;
                }
            }
        }
    }

    //rotate the input (which is relative to worldspace) to be relative to the camera

    private static Vector3 CalcMoveDirectionCameraRelative(Transform cameraTransform, Vector2 rawInputDirection)
    {
        // The stick is placed in the camera's X/Y plane, so pushing up maps to the camera's up
        // axis after TransformDirection.
        var normalForUp = new Vector3(rawInputDirection.x, rawInputDirection.y, 0f).normalized;

        var tempNormal = cameraTransform.transform.TransformDirection(normalForUp);
        Debug.DrawRay(cameraTransform.position, tempNormal, Color.magenta);

        // Normalised after the transform; the caller multiplies by stick magnitude.
        tempNormal.Normalize();
        return tempNormal;
    }

    private void DoGrabUpdate(BreadControl bread, BreadControl.BreadCorner corner)
    {
        var dynamicAttached = corner.dynamicAttach;
        var grabButtonPressed = HasGrabButtonJustBeenPressedForCorner(corner);

        // A grab press toggles: it detaches a corner holding something dynamic, or else tries to
        // grab at the grip point, and does nothing unless CanGrabSomething.
        if (grabButtonPressed && corner.CanGrabSomething)
        {
            if (dynamicAttached)
            {
                corner.DetachDynamic();
            }
            else
            {
                bread.AttemptGrabDynamic(corner, corner.gripPoint);
            }
        }
    }

    private void DoDefaultBreadUpdate(BreadControl bread)
    {
        foreach (var corner in bread.corners)
        {
            // HACK
            if (corner.dummy)
            {
                corner.dummy.rotation = Quaternion.identity;
            }

            //detach the corner from the surface if it is too far away
            if (Vector3.Distance(corner.attachPoint.position, _bread.Bread.rootRb.transform.position) > corner.maxDistanceFromBreadRoot)
            {
                corner.Detach();
                corner.DetachDynamic();
            }
            else if (IsAttemptingPivotOnCorner(corner)
                && corner.CanPivot)
            {
                bread.AttemptAttach(corner, corner.gripPoint);

                // If attaching failed, the corner bends along its own forward axis, negated when
                // its up axis points along the camera's forward, so the bend depends on which face
                // is toward the camera.
                if (!corner.attached && corner.rb != null)
                {
                    var camRotation = ZenriVik.LTGame.Instance.MainCamera.transform.rotation;
                    var rotatedForward = camRotation * Vector3.forward;
                    var rbForward = corner.rb.rotation * Vector3.forward;
                    var rbUp = corner.rb.rotation * Vector3.up;
                    var upDotForward = Vector3.Dot(rbUp, rotatedForward);
                    if (upDotForward > 0f)
                    {
                        rbForward = -rbForward;
                    }

                    corner.Bend(rbForward);
                }
            }
            else
            {
                // Without a valid pivot request the corner is detached every frame, so staying
                // attached needs the button held.
                corner.Detach();
            }

            // HACK
            if (ZenriVik.LTGame.Instance.CurrentLevel.GameMode != LTGameMode.Circuit)
            {
                DoGrabUpdate(bread, corner);
            }
        }
    }
}
