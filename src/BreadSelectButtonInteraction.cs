using UnityEngine;

/// <summary>
/// Script for the buttons you click to select your bread for freeroam mode.
/// </summary>
public class BreadSelectButtonInteraction : MonoBehaviour
{
    public ZenriVik.BreadTypes BreadType { get { return _breadType; } }
    /// <summary>
    /// A disabled collider marks the button locked, and it also stops mouse events from reaching
    /// it.
    /// </summary>
    public bool Locked { get { return !GetComponent<Collider>().enabled; } }

    [SerializeField] private BreadSelectPolaroidUI _polaroidUI;
    [SerializeField] private BreadSelectionMenuController _breadSelectionMenuController;
    [SerializeField] private ZenriVik.BreadTypes _breadType;
    [SerializeField] private GameObject _selectionOutline;
    [SerializeField] private LTGameMode _unlockMode;
    [SerializeField] private UnityEngine.UI.Text _breadNameText;
    [SerializeField] private Renderer _polaroidRenderer;
    [SerializeField] private Renderer _photoRenderer;

    [SerializeField] private float _mouseOverZ = 0.2f;
    [SerializeField] private float _zLerpTime = 0.5f;
    [SerializeField] private Transform _graphicTransform;

    private float _startZ;
    private bool _highlighted;
    private float t;

    void OnMouseEnter()
    {
        if (Locked) return;
        Highlighted = true;
    }

    void OnMouseExit()
    {
        if (Locked) return;
        Highlighted = false;
    }

    void OnMouseDown()
    {
        if (Locked) return;
        SelectBread();
    }

    /// <summary>
    /// There is no lock check here; the menu controller skips locked buttons before calling this.
    /// </summary>
    public void GamepadHighlight()
    {
        Highlighted = true;
    }

    public void GamepadDeHighlight()
    {
        Highlighted = false;
    }

    public bool Highlighted { get{return _highlighted;} set { _highlighted = value; } }

    public void SelectBread()
    {
        // All buttons are deselected first, so only this one keeps its outline.
        _breadSelectionMenuController.DeselectButtons();
        _breadSelectionMenuController.SetSelectedBread(_breadType);
        _selectionOutline.SetActive(true);

        if (_polaroidUI)
        {
            _polaroidUI.IsSelected = true;
        }
    }

    public void DeselectBread()
    {
        _selectionOutline.SetActive(false);

        if (_polaroidUI)
        {
            _polaroidUI.IsSelected = false;
        }
    }

    public void CheckIfBreadUnlocked(Material lockedMaterial)
    {
        // The wholemeal entry is never locked, whatever the progress says.
        if (_unlockMode == LTGameMode.FreeRoamWholemeal)
            return;

        if (!LTProgress.HasUnlockedMode(_unlockMode))
        {
            _breadNameText.text = "LOCKED";
            _polaroidRenderer.material = lockedMaterial;
            // Disabling the collider is what makes Locked return true.
            GetComponent<Collider>().enabled = false;
        }
    }

    void Start ()
    {
        _startZ = _graphicTransform.localPosition.z;
    }
	
	void Update ()
    {
        var col = _photoRenderer.material.color;

        bool selected = _selectionOutline.activeInHierarchy;

        // && binds tighter than ||, so a selected button keeps pushing t up even at 1, while a
        // highlighted one stops there.
        if (selected || _highlighted && t < 1.0f)
        {
            t += Time.deltaTime / _zLerpTime;
            float z = Mathf.Lerp(_startZ, _mouseOverZ, t);
            _graphicTransform.localPosition = new Vector3(_graphicTransform.localPosition.x, _graphicTransform.localPosition.y, z);
        }
        else if (!_highlighted && t > 0.0f && !selected)
        {
            t -= Time.deltaTime / _zLerpTime;
            float z = Mathf.Lerp(_startZ, _mouseOverZ, t);
            _graphicTransform.localPosition = new Vector3(_graphicTransform.localPosition.x, _graphicTransform.localPosition.y, z);
        }

        // t stays in 0..1 and also serves as the photo's alpha, so the photo fades in as the
        // graphic moves toward _mouseOverZ. With _zLerpTime at 0.5, a full move takes half a
        // second.
        t = Mathf.Clamp01(t);
        col.a = Mathf.Clamp01(t);
        _photoRenderer.material.color =col;
	}
}
