// Part of the stand-in for Unity's scripting API: AudioListener, the ears on a camera; nothing is heard.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
