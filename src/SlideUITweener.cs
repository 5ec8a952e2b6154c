/*
 * Slides a RectTransform in or out by tweening the public PositionX, PositionY, ScaleX, ScaleY,
 * Roll and Pitch fields with HOTween and copying them onto the target in Update while IsPlaying is
 * set. Each of the six serialized components enables its channel with its Tween flag and holds
 * separate In and Out settings. SlideIn and SlideOut pause running tweens on this component, then
 * start one absolute tween per enabled channel. The fields start from the state captured in Awake
 * and then carry on from wherever the last tween left them.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

/***
*	SlideUITweener
*		Allows us to control and animate a particular UI component
*		to slide onscreen or off.
*/

public class SlideUITweener : MonoBehaviour
{
	/// <summary>
	/// When set, tweens follow Time.timeScale; when clear, they keep running at a timeScale of 0.
	/// </summary>
	public bool			TimeDependant;
	/// <summary>
	/// In and Out act as inspector triggers: Update resets each one and calls SlideIn or SlideOut
	/// once.
	/// </summary>
	public bool			In;
	public bool			Out;
	
	[SerializeField]
	private RectTransform _target;
	
	[System.Serializable]
	public class Tween {
		public float		Target;		// Target value
		public float		Delay;		// Time delay before executing event
		public AnimationCurve	Curve;	// The animation curve of tweening
	}

	[System.Serializable]
	public class Component {
		/// <summary>
		/// Enables this channel for both SlideIn and SlideOut. Update also checks it to decide
		/// which parts of the transform to overwrite.
		/// </summary>
		public bool		Tween;
		public Tween In; 		// A component that contains a new variable of type Tween
		public Tween Out;		// A component that contains a new variable of type Tween
	}
	
	[SerializeField] private Component _xPosition;
	[SerializeField] private Component _yPosition;
	[SerializeField] private Component _pitch;
	[SerializeField] private Component _roll;
	[SerializeField] private Component _xScale;
	[SerializeField] private Component _yScale;
	
	/// <summary>
	/// Durations in seconds, used by the parameterless SlideIn and SlideOut.
	/// </summary>
	[SerializeField] private float _inDuration = 0.1f;
	[SerializeField] private float _outDuration = 0.1f;
	
	public float PositionX;
	public float PositionY;
	public float ScaleX = 1.0f;
	public float ScaleY = 1.0f;
	public float Roll;
	public float Pitch;
	
	private TweenParms m_outParams;
	private TweenParms m_inParams;

	/*
	bool value that tracks whether we are tweening or not
	*/
	public bool IsPlaying { get; private set; }
	
	/*
	public method that allows us to stop the tween mid animation. It's important to also update our
	flag.
	*/
	public void Stop() 
	{
		HOTween.Pause (this); 
		IsPlaying = false;
	}
	
	/// <summary>
	/// Captures the current anchored position, scale and z rotation, but only from Awake. The
	/// slides do not call it, so each later slide starts from the field values the previous slide
	/// left behind.
	/// </summary>
	private void InitTween()
	{
		PositionX = _target.anchoredPosition.x;
		PositionY = _target.anchoredPosition.y;
		ScaleX = _target.localScale.x;
		ScaleY = _target.localScale.y;
		Roll = _target.localRotation.eulerAngles.z;
	}

	public void SlideOut(bool interrupt)
	{
		SlideOut (_outDuration);
	}

	public void SlideOut() {
		SlideOut (_outDuration);
	}
	
	// For use if we want to assign the duration
	public void SlideOut(float customDuration)
	{
		_target.gameObject.SetActive(true);
		// Pausing first keeps tweens from an earlier slide from writing to the same fields as the
		// new ones.
		Stop ();
		
		UpdateType updateMode = TimeDependant ? UpdateType.NormalUpdate : UpdateType.TimeScaleIndependentUpdate;
		
		// PositionX Out
		if(_xPosition.Tween)
		{
			// No relative flag is passed, so Out.Target is an absolute value: a Target of -800
			// ends at x = -800 whatever the starting x was.
			TweenParms parms = new TweenParms ()
				.Prop ( "PositionX", _xPosition.Out.Target)
				.Ease ( _xPosition.Out.Curve )
					.Delay ( _xPosition.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// PositionY Out
		if(_yPosition.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "PositionY", _yPosition.Out.Target)
				.Ease ( _yPosition.Out.Curve )
					.Delay ( _yPosition.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Scale X Out
		if(_xScale.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "ScaleX", _xScale.Out.Target)
				.Ease ( _xScale.Out.Curve )
					.Delay ( _xScale.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Scale Y Out
		if(_yScale.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "ScaleY", _yScale.Out.Target)
				.Ease ( _yScale.Out.Curve )
					.Delay ( _yScale.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Roll Out
		if(_roll.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "Roll", _roll.Out.Target)
				.Ease ( _roll.Out.Curve )
					.Delay ( _roll.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Pitch Out
		if(_pitch.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "Pitch", _pitch.Out.Target)
				.Ease ( _pitch.Out.Curve )
					.Delay ( _pitch.Out.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}

		IsPlaying = true;
	}

	/// <summary>
	/// Follows the same steps as SlideOut, but uses each channel's In target, curve and delay.
	/// </summary>
	public void SlideIn(float customDuration)
	{
		_target.gameObject.SetActive(true);
		Stop ();	
		
		UpdateType updateMode = TimeDependant ? UpdateType.NormalUpdate : UpdateType.TimeScaleIndependentUpdate;
		
		// PositionX In
		if(_xPosition.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "PositionX", _xPosition.In.Target)
				.Ease ( _xPosition.In.Curve )
					.Delay ( _xPosition.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// PositionY In
		if(_yPosition.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "PositionY", _yPosition.In.Target)
				.Ease ( _yPosition.In.Curve )
					.Delay ( _yPosition.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Scale X In
		if(_xScale.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "ScaleX", _xScale.In.Target)
				.Ease ( _xScale.In.Curve )
					.Delay ( _xScale.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Scale Y In
		if(_yScale.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "ScaleY", _yScale.In.Target)
				.Ease ( _yScale.In.Curve )
					.Delay ( _yScale.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Roll In
		if(_roll.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "Roll", _roll.In.Target)
				.Ease ( _roll.In.Curve )
					.Delay ( _roll.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete(OnTweenComplete);
			
			HOTween.To (this, customDuration, parms);
		}
		
		// Pitch In
		if(_pitch.Tween)
		{
			TweenParms parms = new TweenParms ()
				.Prop ( "Pitch", _pitch.In.Target)
				.Ease ( _pitch.In.Curve )
					.Delay ( _pitch.In.Delay)
					.UpdateType ( updateMode )
					.OnComplete ( OnTweenComplete );
			
			HOTween.To (this, customDuration, parms);
		}

		IsPlaying = true;
	}
	
	// This is our HOTween "oncomplete" delegate
	private void OnTweenComplete(TweenEvent pCallbackData)
	{ 
	}

	// For use with default Duration
	public void SlideIn()
	{
		SlideIn (_inDuration);
	}
	
	void Update()
	{
		if (In) 
		{
			In = !In;
			SlideIn ();
		}
		if ( Out ) 
		{
			Out = !Out;
			SlideOut ();
		}
		// Nothing is written while no slide is playing, so the transform is left untouched.
		if ( IsPlaying == false ){
			return;
		}
		if (_xPosition.Tween || _yPosition.Tween) 
		{
			// Both axes are written when either one is enabled, so a disabled axis is held at its
			// field value captured in Awake.
			_target.anchoredPosition = new Vector2 (PositionX, PositionY);
		}
		if ( _xScale.Tween || _yScale.Tween )
		{
			// The z scale is reset to 1 while either scale channel is active.
			_target.localScale = new Vector3 (ScaleX, ScaleY, 1f);
		}
		if(_roll.Tween)
		{
			// Only the z angle is replaced and the other Euler angles are kept from the current
			// rotation. The pitch block below then reads this updated rotation, so both changes
			// survive.
			Vector3 euler = _target.localRotation.eulerAngles;
			euler.z = Roll;
			_target.localRotation = Quaternion.Euler(euler);
		}
		if(_pitch.Tween)
		{
			Vector3 euler = _target.localRotation.eulerAngles;
			euler.x = Pitch;
			_target.localRotation = Quaternion.Euler(euler);
		}
	}
	
	void Awake()
	{
		InitTween ();
	}

}
