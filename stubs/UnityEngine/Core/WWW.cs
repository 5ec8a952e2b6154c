// Stand-in for Unity's scripting API: WWW, of which the code calls only EscapeURL.
namespace UnityEngine
{
    public class WWW
    {
        /// <summary>Escapes the text for a URL query, as Unity does (spaces become '+').</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
