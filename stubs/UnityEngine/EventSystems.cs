// Part of the stand-in of the Unity engine for this project, not the engine itself:
// UnityEngine.EventSystems - the selection holder, event data and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        GameObject selected;

        /// <summary>The enabled EventSystem on an active object of the loaded scene, or null.</summary>
        public static EventSystem current => Runtime.CurrentEventSystem();

        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => this.selected = selected;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
