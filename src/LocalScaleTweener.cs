/*
 * Animates a Transform's local scale per axis with HOTween. Each active axis gets a tween that
 * drives the public ScaleX, ScaleY or ScaleZ field on this component, and Update copies those
 * fields onto the target every frame while IsPlaying is set. InitTween has to run before the
 * tweens are built, because it sets each field's starting value. Tween and ScaleIn play toward
 * each axis Target, ScaleOut plays back toward Start, and OnTweenComplete writes the final values.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LocalScaleTweener : MonoBehaviour
{

	[SerializeField]
	private Transform	_target;
	
	/// <summary>
	/// Settings for one axis. Start is used as the starting value only when ForceStart is set.
	/// Target is the end value for Tween and ScaleIn. Relative makes HOTween add the end value to
	/// the starting value, and Delay is added to any delay passed to Tween.
	/// </summary>
	[System.Serializable]
	public class TweenStyle
	{
		public bool				ForceStart;
		public float			Start;
		public float			Target;
		public bool				Relative;
		public float			Delay;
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

	/// <summary>
	/// HOTween finds these fields by the names passed to Prop, so renaming one breaks its tween.
	/// InitTween replaces the 1.0 defaults in Awake.
	/// </summary>
	public float	ScaleX = 1.0f;
	public float	ScaleY = 1.0f;
	public float	ScaleZ = 1.0f;
	
	
	public void Stop()
	{
		// Tweens are created with this component as their target, so they are paused by it.
		HOTween.Pause(this);
		IsPlaying = false;
	}
	
	public void PlayTween(float delay = 0)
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
	
	public void InitTween()
	{
		// Example: with XAxis active, ForceStart set and Start 0, ScaleX becomes 0 whatever the
		// current scale is, so the tween grows from 0. With the axis inactive, the current x scale
		// is copied, so Update writes it back unchanged.
		ScaleX = (XAxis.Active && XAxis.Tween.ForceStart) ? XAxis.Tween.Start : _target.localScale.x;
		ScaleY = (YAxis.Active && YAxis.Tween.ForceStart) ? YAxis.Tween.Start : _target.localScale.y;
		ScaleZ = (ZAxis.Active && ZAxis.Tween.ForceStart) ? ZAxis.Tween.Start : _target.localScale.z;
	}	

	public void Tween(float customDuration, float delay = 0)
	{
		_target.gameObject.SetActive(true);
		
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
			// The axis Delay is added to the call's delay, so a delay of 0.5 with an axis Delay of
			// 0.2 starts this axis after 0.7 seconds. The timescale-independent update keeps the
			// tween running when Time.timeScale is 0.
			TweenParms parms = new TweenParms()
				.Prop("ScaleX", XAxis.Tween.Target, XAxis.Tween.Relative)
				.Delay(delay + XAxis.Tween.Delay)
				.Ease(XAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			// Each active axis gets its own tween sharing one duration; IsPlaying is cleared once
			// the last of them completes.
			HOTween.To(this, customDuration, parms);
		}
		
		if (YAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleY", YAxis.Tween.Target, YAxis.Tween.Relative)
				.Delay(delay + YAxis.Tween.Delay)
				.Ease(YAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		
		if (ZAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleZ", ZAxis.Tween.Target, ZAxis.Tween.Relative)
				.Delay(delay + ZAxis.Tween.Delay)
				.Ease(ZAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		IsPlaying = true;
	}
	
	/// <summary>
	/// Works like Tween with the configured Duration and no extra delay, but it leaves the target's
	/// active state alone.
	/// </summary>
	public void ScaleIn()
	{
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleX", XAxis.Tween.Target, XAxis.Tween.Relative)
				.Delay(XAxis.Tween.Delay)
				.Ease(XAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		
		if (YAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleY", YAxis.Tween.Target, YAxis.Tween.Relative)
				.Delay(YAxis.Tween.Delay)
				.Ease(YAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		
		if (ZAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleZ", ZAxis.Tween.Target, ZAxis.Tween.Relative)
				.Delay(ZAxis.Tween.Delay)
				.Ease(ZAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		IsPlaying = true;
	}
	
	public void ScaleOut()
	{
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
			// Plays toward Start instead of Target. With Relative set, the end value is the
			// starting value plus Start.
			TweenParms parms = new TweenParms()
				.Prop("ScaleX", XAxis.Tween.Start, XAxis.Tween.Relative)
				.Delay(XAxis.Tween.Delay)
				.Ease(XAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		
		if (YAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleY", YAxis.Tween.Start, YAxis.Tween.Relative)
				.Delay(YAxis.Tween.Delay)
				.Ease(YAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		
		if (ZAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleZ", ZAxis.Tween.Start, ZAxis.Tween.Relative)
				.Delay(ZAxis.Tween.Delay)
				.Ease(ZAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, Duration, parms);
		}
		IsPlaying = true;
	}
	
	private void OnTweenComplete(TweenEvent pCallbackData)
	{
		// Writing the fields once more here makes the final value land, even if the last Update
		// ran before the tween's final step.
		_target.localScale = new Vector3(ScaleX, ScaleY, ScaleZ);
		IsPlaying = HOTween.IsTweening(this);
	}

	private void Update()
	{
		if (Test == true)
		{
			// Resetting Test at once lets the inspector checkbox fire PlayTween a single time.
			Test = !Test;
			PlayTween();
		}
		
		// Apply our new scale
		if (IsPlaying)
		{
			_target.localScale = new Vector3(ScaleX, ScaleY, ScaleZ);
		}
	}
}
