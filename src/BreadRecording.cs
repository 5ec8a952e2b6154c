using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A recorded run of the bread's corner inputs, replayed by <see cref="BreadGesturePlayer"/>.
/// </summary>
public class BreadRecording : ScriptableObject
{
    /// <summary>
    /// On/off keys of one input over time: the value of the last key at or before the sampled time.
    /// </summary>
    [Serializable]
    public class BoolTrack
    {
        public List<float> Times = new List<float>();
        public List<bool> Values = new List<bool>();

        public bool Sample(float t)
        {
            bool value = false;
            for (int i = 0; i < Times.Count && Times[i] <= t; ++i)
            {
                value = Values[i];
            }

            return value;
        }
    }

    [Serializable]
    public class CornerState
    {
        public BoolTrack pivotKeys = new BoolTrack();
        public BoolTrack canPivotKeys = new BoolTrack();
        public BoolTrack holdKeys = new BoolTrack();
        public BoolTrack holdsVisibleKeys = new BoolTrack();
    }

    /// <summary>Indexed by <see cref="BreadCorners"/>.</summary>
    public CornerState[] CornerStates = { new CornerState(), new CornerState(), new CornerState(), new CornerState() };
}
