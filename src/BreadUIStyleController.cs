/*
 * Keeps a bread's handle UI matched to its owner's control scheme. Start finds the owning player
 * from Bread.PlayerIndex, subscribes to scheme changes and applies the current scheme once. Update
 * then writes keyboard binding abbreviations into the pivot and hold labels of each enabled
 * corner.
 */
using UnityEngine;
using ZenriVik;


public class BreadUIStyleController : MonoBehaviour
{
  private BreadControl Bread;
  private Player Owner;

  private UserInputInterface m_userInput;

	// Use this for initialization
	void Awake()
	{
		gameObject.EnsureComponent(ref m_userInput);
	}

	void Start () {
		// Needs a BreadControl on the same GameObject, and Update relies on the Bread and Owner
		// values set here.
		Bread = GetComponent<BreadControl>();
		Owner = ZenriVik.LTGame.Instance.Players[Bread.PlayerIndex];
		Owner.ControlSelection.SchemeChanged += OnControlSchemeChanged;
		// Applied directly so the style matches the scheme that is already active, before any
		// change event arrives.
		OnControlSchemeChanged(Owner.ControlSelection.ActiveScheme);
	}

  void OnControlSchemeChanged (ControlSchemes controlSchemes) {
		if (Bread.HandlesUI != null) {
			var uiStyle = Owner.DetermineControlUIStyle();
			Bread.HandlesUI.ActiveStyle = uiStyle;
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < Bread.corners.Length; i++)
		{
			BreadCornerHandleUI cornerUI = Bread.HandlesUI.GetCorner(i);

      if (!cornerUI) {
        continue;
      }

      var corner = cornerUI.Corner;

			if (!corner.enabled)
				continue;

      var scheme = Owner.ControlSelection.ActiveScheme;

      switch (scheme) {
        case ControlSchemes.KeyboardAndMouse:
          KeyCode pivotKey = m_userInput.Context<TraversalInputContext>().KeyboardBindings.GetBinding(corner.pivotAction);
          string pivotText = CustomisableKeyBindingButton.KeyboardKeyAbbreviations(pivotKey);
          cornerUI.UI.PivotUI.Text = pivotText;

          KeyCode holdKey = m_userInput.Context<TraversalInputContext>().KeyboardBindings.GetBinding(corner.holdAction);
          string holdText = CustomisableKeyBindingButton.KeyboardKeyAbbreviations(holdKey);
          cornerUI.UI.HoldUI.Text = holdText;
          break;
        case ControlSchemes.Gamepad:
            // Under the gamepad scheme the label text is left as it was.
            break;
      }
		}
	}
}
