/*
 * Base for a timed sequence: Play and Stop guard on IsPlaying so OnPlay and OnStop each run once
 * per play, and OnCompleted stops the sequence before raising Completed.
 */
using UnityEngine;
using System;

public abstract class ScriptedSequence : MonoBehaviour
{
	public event Action<ScriptedSequence> Completed;

	public bool IsPlaying { get; private set; }

	public abstract float DurationSec { get; }

	protected void OnCompleted()
	{
		Stop();

		if (Completed != null)
			Completed(this);
	}

	public void Play()
	{
		if (IsPlaying) return;

		Stop();
		OnPlay();
		IsPlaying = true;
	}

	public void Stop()
	{
		if (!IsPlaying) return;
		OnStop();
		IsPlaying = false;
	}

	protected virtual void OnPlay() {}
	protected virtual void OnStop() {}
}
