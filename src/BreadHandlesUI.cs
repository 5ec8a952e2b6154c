/*
 * Lists the corner label styles and toggles the corner labels and corner handle UIs beneath this
 * object. ActiveStyle activates labels by style, SetCorner binds and shows handle UIs for each
 * corner type, and GetCorner reads them back by index.
 */
using UnityEngine;
using System.Linq;

public enum BreadCornerUIStyles
{
    SinglePlayer,
    Multiplayer_Alpha,
    Multiplayer_Beta,
    Multiplayer_Gamma,
    Multiplayer_Delta,
}

public class BreadHandlesUI : MonoBehaviour
{
    public BreadCornerUIStyles ActiveStyle
    {
        get { return _activeStyle; }
        set
        {
            _activeStyle = value;
            // Labels are gathered again including inactive ones, because this loop deactivates
            // some and a later style must be able to reactivate them.
            _cornerLabels = GetComponentsInChildren<BreadCornerLabel>(true);
            foreach (BreadCornerLabel cornerLable in _cornerLabels)
            {
                cornerLable.gameObject.SetActive(ActiveStyle == BreadCornerUIStyles.SinglePlayer || cornerLable.Style == ActiveStyle);
            }
        }
    }

    public BreadCornerHandleUI[] CornerUIs
    {
        get { return _cornerUIs; }
    }

    public BreadCornerHandleUI GetCorner(int index)
    {
        // An index past the end returns null instead of throwing. _cornerUIs is only filled by
        // SetCorner, so SetCorner must run before GetCorner or CornerUIs are used.
        if (index > _cornerUIs.Length - 1)
        {
            return null;
        }
        return _cornerUIs[index];
    }


    [ExposedMethod("SetStyle")]
    public string TestChangeStyle = "Set Style";

    public void SetStyle(BreadCornerUIStyles style)
    {
        ActiveStyle = style;
    }

    public void SetCorner(BreadCorners breadCorners, BreadControl.BreadCorner corner, float scale)
    {
        // Inactive children are gathered too, so a corner made inactive earlier can be found and
        // shown again.
        _cornerUIs = GetComponentsInChildren<BreadCornerHandleUI>(true);
        // Every handle UI whose expected type matches is updated, so several UIs may share one
        // corner.
        var results = _cornerUIs.Where((ui, i) =>
        {
            return ui.ExpectedCornerType == breadCorners;
        });
        foreach (var result in results)
        {
            result.Corner = corner;
            result.gameObject.SetActive(corner.enabled);
            result.transform.localScale = new Vector3(scale, scale, scale);
        }
    }


    private BreadCornerUIStyles _activeStyle;
    private BreadCornerHandleUI[] _cornerUIs;
    private BreadCornerLabel[] _cornerLabels;

    void Awake ()
    {
        _cornerLabels = GetComponentsInChildren<BreadCornerLabel>(true);
	}
}
