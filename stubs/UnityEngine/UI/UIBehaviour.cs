// Part of the stand-in for Unity's scripting API: UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}
