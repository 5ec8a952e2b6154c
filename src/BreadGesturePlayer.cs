/*
 * Replays a recorded bread gesture by driving each corner's grab and hold UI from keyframes
 * sampled at a running play time. StartPlaying resets the clock and advances it each frame, and
 * StopPlaying freezes it. While a recording is assigned, the UI is still set from the frozen time.
 */
using UnityEngine;

public class BreadGesturePlayer : MonoBehaviour
{
	public BreadRecording Recording;
	public BreadControl Bread;
	public bool IsPlaying;

	[SerializeField] private float _playTime; // can modify playback speed by modifying playtime...

	public float PlayTime
	{
		get { return _playTime; }
		set { _playTime = value; }
	}

	public void StartPlaying(BreadRecording recording)
	{
		Recording = recording;
		StartPlaying();
	}

	public void StartPlaying()
	{
		_playTime = 0;
		m_isPlaying = true;
	}

	public void StopPlaying()
	{
		m_isPlaying = false;
	}

	private bool m_isPlaying;

	private void Update()
	{
		if (m_isPlaying)
		{
			_playTime += Time.deltaTime;
		}

		if (Recording != null)
		{
			// force the bread's UI to do things based on the recording
			foreach (var breadCornerHandle in Bread.HandlesUI.CornerUIs)
			{
				// Corner states are indexed by the corner type's integer value, so the recording's
				// array must follow that enum's order.
				var corner = Recording.CornerStates[(int) breadCornerHandle.Corner.CornerType];
				var pivoting = corner.pivotKeys.Sample(_playTime);
				var canPivot = corner.canPivotKeys.Sample(_playTime);
				var holding = corner.holdKeys.Sample(_playTime);
				var canHold = corner.holdsVisibleKeys.Sample(_playTime);

				breadCornerHandle.UI.PivotUI.Grabbing = pivoting;
				breadCornerHandle.UI.PivotUI.CanGrab = canPivot;
				breadCornerHandle.UI.HoldUI.IsVisible = canHold;
				breadCornerHandle.UI.HoldUI.IsLocked = holding;
			}
		}
	}
}
