// Part of the stand-in for Unity's scripting API: UnityEngine.ScriptableObject, a data asset.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
