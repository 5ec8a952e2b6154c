/*
 * Moves one game-mode tab toward its target height on each UpdatePosition call and places it along
 * the row by its position index. It also broadcasts a mode-clicked signal on press while the
 * main-menu input context is valid. Hover state comes from mouse events and raises an unselected
 * tab slightly.
 */
using Engine.Messaging;
using ZenriVik;
using UnityEngine;

public class CalendarGameModeInteraction : MonoBehaviour
{
    private const float DistanceBetweenTabs = -0.38f;
    private const float DepthDistanceBetweenTabs = -0.005f;
    private const float SelectedYPosition = 0.135f;
    private const float MouseOverYPosition = 0.03f;
    private const float YSpeedPerSecond = 0.5f;

    private bool _mouseOver;
    public LTGameMode Mode;
    [SerializeField]
    private Transform _movable;
    private BoxCollider _collider;
    private UserInputInterface _input;

    protected void OnMouseDown()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            LTGame.Broadcast(new GameModeClickedSignal(Mode));
            GetComponent<ModeUnlockIndicator>().HideParticle();
        }
    }

    protected void OnMouseOver()
    {
        this._mouseOver = true;
    }

    protected void OnMouseExit()
    {
        this._mouseOver = false;
    }

    public void UpdatePosition(int tabPosition, bool selected)
    {
        // Selected takes priority over hover: the target height is 0.135, then 0.03, then 0.
        var targetYPosition = selected ? SelectedYPosition : (_mouseOver ? MouseOverYPosition : 0);
        
        var currenYtPosition = _movable.transform.localPosition.y;
        var distance = targetYPosition - currenYtPosition;
        var distanceDelta = Mathf.Abs(distance);
        // When distance is 0 this is 0 divided by 0, giving NaN, but the conditional below then
        // takes the target directly, so the NaN is never used.
        var directionSign = distance / distanceDelta;
        // Moves at most 0.5 units per second without overshooting. Example: going from 0 toward
        // 0.135 with a 0.02 s frame, the step is min(0.01, 0.135) = 0.01, so y becomes 0.01.
        var yPosition = distanceDelta > 0 ? currenYtPosition + (Mathf.Min(YSpeedPerSecond * Time.deltaTime, distanceDelta) * directionSign) : targetYPosition;

        var tabPositionX = tabPosition * DistanceBetweenTabs;
        // Tab 2 sits at x = -0.01 and z = -0.76. The collider centre's z is moved to the same
        // offset so clicks hit where the tab is drawn.
        _movable.transform.localPosition = new Vector3(tabPosition * DepthDistanceBetweenTabs, yPosition, tabPosition * DistanceBetweenTabs);
        
        var colliderCenter = _collider.center;
        colliderCenter.z = tabPositionX;
        _collider.center = colliderCenter;
    }

    private void Awake()
    {
        gameObject.EnsureComponent(ref _input);
        _collider = GetComponent<BoxCollider>();
    }
}
