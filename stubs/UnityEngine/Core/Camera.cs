// Stand-in for Unity's scripting API: Camera. It draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>Renders into the target texture: the stand-in draws nothing.</summary>
        public void Render() { }
    }
}
