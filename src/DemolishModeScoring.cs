/*
 * Tracks a combo score on top of a committed total. Points accumulate in a base score times a
 * multiplier while a five-second timer runs. Execute, called each frame, counts the timer down and
 * folds the combo into CommitedScore once it expires. For example, base 200 at multiplier 3 with
 * 1000 committed gives a Score of 1600.
 */
using UnityEngine;

public class DemolishModeScoring
{
    private const float ComboTimeout = 5.0f;

    public DemolishModeScoring()
    {
    }

    public long CommitedScore
    {
        get;
        private set;
    }

    public float CurrentComboTimeoutPercentage
    {
        get {return Mathf.Clamp01(_currentComboTimeout/ComboTimeout);}
    }

    public long Score
    {
        get {return CommitedScore + CurrentComboScore;}
    }

    public long CurrentComboScore
    {
        get {return CurrentMultiplier * CurrentBaseScore;}
    }

    public long CurrentMultiplier
    {
        get; 
        private set;
    }

    public long CurrentBaseScore
    {
        get; 
        private set;
    }

    float _currentComboTimeout;

    /// <summary>
    /// Each call adds one to the multiplier and restarts the full five-second window.
    /// </summary>
    public void AddMultiplier(float points)
    {
        CurrentMultiplier += 1;
        _currentComboTimeout = ComboTimeout;
    }

    public void AddScore(int score)
    {
        CurrentBaseScore += score;
        // Points do not extend a running combo. They restart the timer only after it has expired.
        if(_currentComboTimeout < 0.0f)
        {
            _currentComboTimeout = ComboTimeout;
        }
    }

    public void Clear()
    {
        CurrentMultiplier = 1;
        CurrentBaseScore = CommitedScore = 0;
        _currentComboTimeout = 0;

    }

    public void Execute()
    {
        _currentComboTimeout -= Time.deltaTime;
        // After expiry this runs every frame, but with base 0 the combo adds nothing more. After
        // Clear the timer is 0, so the next call commits at once.
        if(_currentComboTimeout < 0.0f)
        {
            CommitedScore += CurrentComboScore;
            CurrentMultiplier = 1;
            CurrentBaseScore = 0;
        }
    }
}
