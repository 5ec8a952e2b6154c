using UnityEngine;

/// <summary>
/// Points a controller at the bread it drives: the one assigned, or else the one above it.
/// </summary>
public class BreadLocator : MonoBehaviour
{
    [SerializeField]
    private BreadControl _bread;

    public BreadControl Bread
    {
        get
        {
            if (_bread == null)
            {
                _bread = GetComponentInParent<BreadControl>();
            }

            return _bread;
        }
    }
}
