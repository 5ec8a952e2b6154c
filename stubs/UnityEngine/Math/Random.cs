// Part of the stand-in for Unity's scripting API: UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();
        static int s_Seed;

        /// <summary>Reseeds the generator, so the numbers that follow repeat for the same seed.</summary>
        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Random = new System.Random(seed);
        }

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return s_Random.Next(0x1000001) / (float)0x1000000; }
        }

        /// <summary>A number in [min, max], both ends included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>An int in [min, max): max is excluded (if max &lt; min, in (max, min]); min if they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
            if (min > max) return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
            return min;
        }
    }
}
