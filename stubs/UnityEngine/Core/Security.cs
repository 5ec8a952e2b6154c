// Stand-in for Unity's scripting API: Security, the web player's socket policy, which a standalone player does not need.
namespace UnityEngine
{
    public sealed class Security
    {
        /// <summary>There is no socket policy to fetch here: it always fails.</summary>
        public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout) { return false; }
    }
}
