// Part of the stand-in for Unity's scripting API: UnityEngine.AudioRolloffMode.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
}
