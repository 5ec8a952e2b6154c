using UnityEngine;

public class BreadSelectPolaroidUI : MonoBehaviour
{
    public bool IsSelected { get { return _isSelected; } set {

        // The animator is only updated when the value actually changes.
        if (_isSelected != value)
        {
            _isSelected = value;
            _animator.SetBool("IsSelected", value);
        }
    } }

    [SerializeField] private Animator _animator;

    private bool _isSelected;
}
