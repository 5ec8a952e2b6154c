/*
 * Rotates a RectTransform about its local axes with HOTween, driving the public Pitch, Yaw and
 * Roll angle fields and rebuilding localRotation from them each frame while IsPlaying is set. Each
 * Tween call kills earlier tweens on this component, rereads the starting angles, counts the
 * active axes and starts one single-loop tween per axis. OnTweenComplete counts those completions
 * down; when Looping is set, it plays the whole tween again after the last one.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class RotateTweener : UITweener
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
	
	public Component PitchTween;
	public Component YawTween;
	public Component RollTween;
	
	public bool		Looping;
	public float	Duration;
	public bool		Test;
	
	[ExposedMethod("PlayTween")]
	public string	DebugTest = "Test Tween";
	
	public bool		IsPlaying { get; private set; }
	
	/// <summary>
	/// Number of axis tweens from the current Tween call that have not completed yet. Tween sets it
	/// and OnTweenComplete decrements it.
	/// </summary>
	private int		_runningTweens;
	
	public float	Pitch = 1.0f;
	public float	Yaw = 1.0f;
	public float	Roll = 1.0f;

	public override void PlayTween(float delay = 0)
	{
		Tween(Duration, delay);
	}
	
	public void Stop()
	{
		// Kill discards the tweens instead of pausing them, so a new Tween call does not compete
		// with old tweens for the same fields.
		HOTween.Kill(this);
		IsPlaying = false;
	}
	
	private void Awake()
	{
		InitTween();
	}

	/// <summary>
	/// Angles are not reread on enable; they are read only in Awake and at the start of each Tween.
	/// </summary>
	private void OnEnable()
	{
	}
	
	public override void InitTween()
	{
		Pitch = (PitchTween.Active && PitchTween.Tween.ForceStart) ? PitchTween.Tween.Start : _target.localRotation.eulerAngles.x;
		Yaw = (YawTween.Active && YawTween.Tween.ForceStart) ? YawTween.Tween.Start : _target.localRotation.eulerAngles.y;
		// eulerAngles come back in the 0 to 360 range. A roll of -30 degrees reads as 330, so an
		// absolute Target of 0 turns back through 330 degrees rather than 30.
		Roll = (RollTween.Active && RollTween.Tween.ForceStart) ? RollTween.Tween.Start : _target.localRotation.eulerAngles.z;
	}	
	
	public void Tween(float customDuration, float delay = 0)
	{
		_target.gameObject.SetActive(true);
		Stop();
		
		// Init our start and end conditions
		InitTween();
		// Example: Pitch and Roll active with Yaw inactive gives 2, so two completions must arrive
		// before the tween loops or IsPlaying is cleared.
		_runningTweens = (PitchTween.Active ? 1 : 0) + (YawTween.Active ? 1 : 0) + (RollTween.Active ? 1 : 0);
		
		if (PitchTween.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("Pitch", PitchTween.Tween.Target, PitchTween.Tween.Relative)
				.Delay(delay + PitchTween.Tween.Delay)
				.Ease(PitchTween.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.Loops(1)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		
		if (YawTween.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("Yaw", YawTween.Tween.Target, YawTween.Tween.Relative)
				.Loops(1)
				.Delay(delay + YawTween.Tween.Delay)
				.Ease(YawTween.Tween.Curve)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		
		if (RollTween.Active)
		{
			TweenParms parms = new TweenParms()
				.Prop("Roll", RollTween.Tween.Target, RollTween.Tween.Relative)
				.Loops(1)
				.Delay(delay + RollTween.Tween.Delay)
				.Ease(RollTween.Tween.Curve)
				.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(OnTweenComplete);
			
			HOTween.To(this, customDuration, parms);
		}
		IsPlaying = true;
	}
	
	private void OnTweenComplete(TweenEvent pCallbackData)
	{
		_target.localRotation = Quaternion.Euler(Pitch, Yaw, Roll);
		// With Looping, once every axis completes the whole tween restarts from the rotation read at
		// that moment, so a relative tween keeps turning further each cycle.
		if (--_runningTweens > 0)
		{
			return;
		}
		if (Looping && IsPlaying)
		{
			PlayTween();
		}
		else
		{
			IsPlaying = false;
		}
	}
	
	private void Update()
	{
		if (Test == true)
		{
			Test = !Test;
			PlayTween();
		}
		
		// Apply our new rotation
		if (IsPlaying)
		{
			_target.localRotation = Quaternion.Euler(Pitch, Yaw, Roll);
		}
	}
}
