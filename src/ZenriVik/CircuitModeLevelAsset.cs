namespace ZenriVik
{
    /// <summary>
    /// A circuit level: the race times, fastest grade first, that earn each grade.
    /// </summary>
    [System.Serializable]
    public class CircuitModeLevelAsset : LevelAsset
    {
        [System.Serializable]
        public class CircuitScoring
        {
            public float[] Scores;
        }

        public CircuitScoring Scoring = new CircuitScoring();
    }
}
