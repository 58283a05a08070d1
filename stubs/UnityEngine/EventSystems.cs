// A stand-in for the Unity engine: the namespace of UI events. The host's click command plays its part.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
