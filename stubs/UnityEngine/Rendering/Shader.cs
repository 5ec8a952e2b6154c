// Stand-in for Unity's scripting API: Shader, named only.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
