/*
 * Keeps Unity's time scale, and a physics step scaled with it, equal to _timeScale; for example,
 * 0.5 gives a 0.01 second step. WarpTime tweens _timeScale after killing all HOTween tweens.
 */
using UnityEngine;
using Holoville.HOTween;

public class TimeScaleController : MonoBehaviour {

	public float TimeScale {
		get { return Time.timeScale; }
		set {
			_timeScale = value;
			Time.timeScale = value;
			Time.fixedDeltaTime = _fixedDelta*value;
		}
	}
	
	public float _fixedDelta = 0.02f;
	public float _timeScale = 1;

	void Update()
	{
		Time.timeScale = _timeScale;
		Time.fixedDeltaTime = _fixedDelta*_timeScale;
	}
	
	public void WarpTime( float desiredScale , float duration )
	{
		HOTween.Kill();
		// Tweens the _timeScale field; Update copies it to Time every frame.
		var moveParms = new TweenParms().Prop("_timeScale" , desiredScale );
		HOTween.To(this , duration , moveParms);
	}
}
