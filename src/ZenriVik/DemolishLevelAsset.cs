namespace ZenriVik
{
    /// <summary>
    /// A demolish level: its time limit and the scores that earn each grade.
    /// </summary>
    [System.Serializable]
    public class DemolishLevelAsset : LevelAsset
    {
        [System.Serializable]
        public class DemolishScoring
        {
            /// <summary>
            /// The lowest score for each grade, best grade first.
            /// </summary>
            public float[] Scores;

            /// <summary>
            /// The first grade whose score is reached; F below them all.
            /// </summary>
            public EGrades GradeScore(long score)
            {
                for (int i = 0; i < Scores.Length; i++)
                {
                    if (score >= Scores[i])
                    {
                        return (EGrades)i;
                    }
                }

                return EGrades.F;
            }
        }

        public float Time;

        public DemolishScoring Scoring = new DemolishScoring();
    }
}
