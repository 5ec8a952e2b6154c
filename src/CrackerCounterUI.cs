/*
 * Shows a Count/Capacity counter that starts hidden through an instant conceal in Awake and later
 * slides in and out through CrackerCounterAnimator. Each SetCount plays the "Increment" state and
 * rewrites the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrackerCounterUI : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    public CrackerCounterAnimator Animator;

    public int Capacity;
    public int Count;

    [SerializeField] 
    private Text _counterText;

    void Awake()
    {
        Animator.Conceal(true);
    }

	public void Show()
	{
		Animator.Reveal();
	}

	public void Hide()
	{
        // Disabling the Animator stops its animations updating before the slide-out begins.
        _animator.enabled = false;
        Animator.Conceal();
	}

    public void SetCapacity(int capacity)
    {
        Capacity = capacity;
        UpdateText();
    }

    public void SetCount(int count)
    {
        Count = count;
        _animator.Play("Increment");

        UpdateText();
    }

    public void FlashText()
    {
        _counterText.GetComponent<FlashColour>().Flash();
    }

    private void UpdateText()
    {
        // A count of 3 with a capacity of 10 shows "3/10".
        _counterText.text = string.Format("{0}/{1}", Count, Capacity);
    }
}
