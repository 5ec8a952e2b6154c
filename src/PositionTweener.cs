/*
 * Animates a RectTransform's anchored position per axis with HOTween. Tweens drive the public
 * PositionX, PositionY and PositionZ fields on this component, and Update copies them to
 * anchoredPosition3D while IsPlaying is set. InitTween fixes the starting values before each Tween
 * call builds one tween per active axis. On completion, the active axes are snapped to their
 * Target values.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class PositionTweener : UITweener
{
	
	[SerializeField]
	private RectTransform	_target;
	
	[System.Serializable]
	public class TweenStyle
	{
		public bool				ForceStart;
		public float			Start;
		public float			Delay;
		public float			Target;
		public bool				Relative;
		public AnimationCurve	Curve;
	}
	
	[System.Serializable]
	public class Component
	{
		public bool				Active;
		public TweenStyle		Tween;
	}

	public Component XAxis;
	public Component YAxis;
	public Component ZAxis;
	
	public float	Duration;
	public bool		Test;
	
	[ExposedMethod("PlayTween")]
	public string	DebugTest = "Test Tween";
	
	public bool		IsPlaying { get; private set; }
	
	public float	PositionX = 1.0f;
	public float	PositionY = 1.0f;
	public float	PositionZ = 1.0f;
	
	
	public void Stop()
	{
		HOTween.Pause(this);
		IsPlaying = false;
	}
	
	public override void PlayTween(float delay = 0)
	{
		Tween(Duration, delay);
	}
	
	private void Awake()
	{
		InitTween();
	}
	
	private void OnEnable()
	{
		InitTween();
	}
	
	public override void InitTween()
	{
		// Example: an inactive Y axis copies the current anchored y, so Update rewrites y
		// unchanged while X moves. The z value comes from anchoredPosition3D because the 2D
		// anchoredPosition has no z.
		PositionX = (XAxis.Active && XAxis.Tween.ForceStart) ? XAxis.Tween.Start : _target.anchoredPosition.x;
		PositionY = (YAxis.Active && YAxis.Tween.ForceStart) ? YAxis.Tween.Start : _target.anchoredPosition.y;
		PositionZ = (ZAxis.Active && ZAxis.Tween.ForceStart) ? ZAxis.Tween.Start : _target.anchoredPosition3D.z;
	}	

	public void Tween(float customDuration, float delay = 0)
	{
		_target.gameObject.SetActive(true);
		
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
			// With Relative set, HOTween adds Target to the start, so PositionX 100 with Target 50
			// ends at 150.
			TweenParms parms = new TweenParms()
				.Prop("PositionX", XAxis.Tween.Target, XAxis.Tween.Relative)
				.Delay(delay + XAxis.Tween.Delay)
				.Ease(XAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		
		if (YAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("PositionY", YAxis.Tween.Target, YAxis.Tween.Relative)
				.Delay(delay + YAxis.Tween.Delay)
				.Ease(YAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		
		if (ZAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("PositionZ", ZAxis.Tween.Target, ZAxis.Tween.Relative)
				.Delay(delay + ZAxis.Tween.Delay)
				.Ease(ZAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		IsPlaying = true;
	}
	
	private void OnTweenComplete(TweenEvent pCallbackData)
	{
		// Runs once per axis tween. The first call clears IsPlaying, so Update stops copying the
		// fields. Every active axis is set to its Target value, while inactive axes keep their
		// current anchored value.
		IsPlaying = false;
		Vector3 pos = _target.anchoredPosition3D;
		
		if ( XAxis.Active ) {
			pos.x = XAxis.Tween.Target;
		}
		if ( YAxis.Active ) {
			pos.y = YAxis.Tween.Target;
		}
		if ( ZAxis.Active ){
			pos.z = ZAxis.Tween.Target;
		}
		
		_target.anchoredPosition3D = pos;
	}
	
	private void Update()
	{
		if (Test == true)
		{
			// Resetting Test makes the inspector checkbox fire PlayTween once.
			Test = !Test;
			PlayTween();
		}
		
		// Apply our new position
		if (IsPlaying)
		{
			_target.anchoredPosition3D = new Vector3(PositionX, PositionY, PositionZ);
		}
	}
}
