// Stand-in for UnityEngine.EventSystems (Unity is not available here): the current EventSystem (the
// most recently enabled one) and its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;

        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() { enabledSystems.Remove(this); enabledSystems.Add(this); }
        void OnDisable() => enabledSystems.Remove(this);
        void Start() { if (firstSelectedGameObject) SetSelectedGameObject(firstSelectedGameObject); }
        internal static void Clear() => enabledSystems.Clear();
    }
}
