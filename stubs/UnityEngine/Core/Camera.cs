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

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled) return cam;
                }
                return null;
            }
        }

        float TanHalfFov { get { return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public float aspect { get { return Aspect; } }

        /// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanHalfFov * Aspect) + 1f) * 0.5f * Screen.width, (p.y / (p.z * TanHalfFov) + 1f) * 0.5f * Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var dir = new Vector3((position.x / Screen.width * 2f - 1f) * TanHalfFov * Aspect, (position.y / Screen.height * 2f - 1f) * TanHalfFov, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }
    }
}
