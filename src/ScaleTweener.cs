/*
 * Scales a RectTransform on x and y with HOTween by tweening the public ScaleX and ScaleY fields,
 * which Update copies to localScale while IsPlaying is set. InitTween takes the starting values
 * from each axis Start or from the current scale. Tween and ScaleIn play toward Target, ScaleOut
 * plays toward Start, and OnTweenComplete writes the final scale.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class ScaleTweener : UITweener
{

	[SerializeField]
	private RectTransform	_target;
	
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

	public float	Duration;
	public bool		Test;
	
	[ExposedMethod("PlayTween")]
	public string	DebugTest = "Test Tween";
	
	public bool		IsPlaying { get; private set; }

	public float	ScaleX = 1.0f;
	public float	ScaleY = 1.0f;
	/// <summary>
	/// ScaleZ is never tweened or read from the target, so the z scale written by Update and
	/// OnTweenComplete is this field's value, 1 unless changed in the inspector.
	/// </summary>
	public float	ScaleZ = 1.0f;
	
	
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
		// Example: X active with ForceStart set and Start 0.5 sets ScaleX to 0.5, so the tween
		// begins at half size even if the target is at full scale.
		ScaleX = (XAxis.Active && XAxis.Tween.ForceStart) ? XAxis.Tween.Start : _target.localScale.x;
		ScaleY = (YAxis.Active && YAxis.Tween.ForceStart) ? YAxis.Tween.Start : _target.localScale.y;
	}	

	public void Tween(float customDuration, float delay = 0)
	{
		// Activating the target first lets a hidden element appear as it scales.
		_target.gameObject.SetActive(true);
		
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("ScaleX", XAxis.Tween.Target, XAxis.Tween.Relative)
				.Delay(delay + XAxis.Tween.Delay)
				.Ease(XAxis.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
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

		// IsPlaying is cleared once no axis is still tweening, so axes with longer delays are applied
		// until they finish.
		IsPlaying = true;
	}
	
	/// <summary>
	/// Plays over Duration toward Target, using only each axis's own Delay, and leaves the target's
	/// active state as it is.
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

		IsPlaying = true;
	}
	
	/// <summary>
	/// Ends each axis at its Start rather than its Target, with the same Duration and per-axis
	/// Delay as ScaleIn.
	/// </summary>
	public void ScaleOut()
	{
		// Init our start and end conditions
		InitTween();
		
		if (XAxis.Active)
		{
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

		IsPlaying = true;
	}
	
	private void OnTweenComplete(TweenEvent pCallbackData)
	{
		// Writing the fields once more here makes the final value land, even if Update ran before
		// the tween's last step.
		_target.localScale = new Vector3(ScaleX, ScaleY, ScaleZ);
		IsPlaying = HOTween.IsTweening(this);
	}
	
	private void Update()
	{
		if (Test == true)
		{
			// Resetting Test lets the inspector checkbox act as a one-shot trigger for PlayTween.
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
