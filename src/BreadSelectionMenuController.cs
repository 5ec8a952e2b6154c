using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script for controlling the bread select menu, just deselects buttons etc.
/// </summary>
public class BreadSelectionMenuController : MonoBehaviour
{
    public BreadSelectButtonInteraction CurrentSelectedButton { get { return _breadButtons[_selectedBreadButtonIndex]; } }

    [SerializeField] private List<BreadSelectButtonInteraction> _breadButtons;
    [SerializeField] private Material _lockedMaterial;

    private int _selectedBreadButtonIndex;

    /// <summary>
    /// Moves the gamepad highlight one step right, skipping locked buttons by recursing. Past the
    /// last button the index wraps to 0 and the highlights stay as they are.
    /// </summary>
    public void SelectBreadRight()
    {
        int index = _selectedBreadButtonIndex + 1;
        
        if(index < _breadButtons.Count)
        {
            if(_breadButtons[index].Locked)
            {
                _selectedBreadButtonIndex = index;
                SelectBreadRight();
            }
            else
            {
                _breadButtons[_selectedBreadButtonIndex].GamepadDeHighlight();
                _breadButtons[index].GamepadHighlight();
                _selectedBreadButtonIndex = index;
            }
        }
        else
        {
            _selectedBreadButtonIndex = 0;
        }
    }

    /// <summary>
    /// Moves left, skipping locked buttons. Below 0 it wraps by setting the index to Count, so the
    /// recursive call tries the last button.
    /// </summary>
    public void SelectBreadLeft()
    {
        int index = _selectedBreadButtonIndex - 1;
        if (index >= 0)
        {
            if (_breadButtons[index].Locked)
            {
                _selectedBreadButtonIndex = index;
                SelectBreadLeft();
            }
            else
            {
                _breadButtons[_selectedBreadButtonIndex % _breadButtons.Count].GamepadDeHighlight();
                _breadButtons[index].GamepadHighlight();
                _selectedBreadButtonIndex = index;
            }
        }
        else
        {
            _selectedBreadButtonIndex = _breadButtons.Count;
            SelectBreadLeft();
        }
    }
    
    public void DeselectButtons()
    {
        foreach(BreadSelectButtonInteraction button in _breadButtons)
        {
            button.DeselectBread();
        }
    }
    
    public void SetSelectedBread(ZenriVik.BreadTypes bread)
    {
        if (bread == ZenriVik.BreadTypes.None)
        {
            Debug.Log("Bread type not set!");
            return;
        }

        // Writes straight to the GameManager; None is rejected above and leaves the previous
        // choice in place.
        GameManager.Instance._selectedFreeRoamBreadType = bread;
    }

    void OnEnable()
    {
        // Every time the menu opens, wholemeal becomes the default choice and the locks are
        // checked again.
        GameManager.Instance._selectedFreeRoamBreadType = ZenriVik.BreadTypes.Wholemeal;

        foreach(BreadSelectButtonInteraction button in _breadButtons)
        {
            button.CheckIfBreadUnlocked(_lockedMaterial);

            // Wholemeal is both highlighted and selected, so the menu opens with a visible choice.
            if(button.BreadType == ZenriVik.BreadTypes.Wholemeal)
            {
                button.Highlighted = true;
                button.SelectBread();
            }
        }
    }
}
