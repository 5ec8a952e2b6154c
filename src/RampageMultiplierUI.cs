/*
 * Displays a whole number in a text field and shows or hides itself through a Visible animator
 * bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class RampageMultiplierUI : MonoBehaviour
{
    [SerializeField]
    private Text _multiplierText;

    [SerializeField]
    private Animator _animator;

    public float Value
    {
        set 
        {
            // The cast truncates toward zero, so 12.7 shows as 12.
            _multiplierText.text = ((int)value).ToString("####");
        }
    }

    public int Score
    {
        set { Value = value; }
    }

    public void Reveal()
    {
        _animator.SetBool("Visible",true);
    }

    public void Conceal()
    {
        _animator.SetBool("Visible",false);
    }
}
