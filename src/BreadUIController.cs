/*
 * Each frame, maps every bread corner to the handle UI at the same index and skips missing or
 * disabled corners. For the rest it sets the pivot and hold overlays from the corner's attachment
 * and pivot flags and from the game's overlay options.
 */
using UnityEngine;
using ZenriVik;


public class BreadUIController : MonoBehaviour
{
    public BreadControl Bread;

	// Use this for initialization
	void Awake()
    {
        gameObject.EnsureComponent(ref m_userInput);
	}

    private UserInputInterface m_userInput;

    // Update is called once per frame
    void Update()
    {
        if (Bread == null)
        {
            return;
        }

    	for (int i = 0; i < Bread.corners.Length; i++)
    	{
    		BreadCornerHandleUI cornerUI = Bread.HandlesUI.GetCorner(i);

            if(cornerUI == null)
            {
                continue;
            }

            var corner = cornerUI.Corner;

    		if (!corner.enabled)
    			continue;

    		bool isAttached = corner.attached;
    		bool isDynamicAttached = corner.dynamicAttach;
    		bool canPivot = corner.CanPivot;

            // Grabbing needs the corner able to pivot, grabs allowed on the bread, and
            // CanGrabSomething true on the corner.
            bool canGrab = canPivot && Bread.AllowGrabs && corner.CanGrabSomething;

            // Applied below, after CanGrab, so the overlay options decide the pivot
            // handle's visibility.
            bool pivotVisible = GameManager.Instance.ShowControlOverlays && !GameManager.Instance.ControlOverlaysHiddenByOption && !isDynamicAttached;
            cornerUI.UI.PivotUI.Grabbing = isAttached;
            cornerUI.UI.PivotUI.CanGrab = canPivot;
            cornerUI.UI.PivotUI.Visible = pivotVisible;

            // The hold overlay also stays up while the corner is dynamically attached, so a locked
            // hold stays shown even when nothing new can be grabbed.
            bool holdIsVisible = (canGrab || isDynamicAttached) && GameManager.Instance.ShowControlOverlays && !GameManager.Instance.ControlOverlaysHiddenByOption;

            cornerUI.UI.HoldUI.IsVisible = holdIsVisible;
            // Locked and hovering are always set to opposite values.
            cornerUI.UI.HoldUI.IsLocked = isDynamicAttached;
            cornerUI.UI.HoldUI.IsHovering = !isDynamicAttached;
    	}
    }
}
