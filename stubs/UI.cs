// Stand-in for Unity's UI, event system and UnityEvent: they keep state; the host hands pointer
// events to the components and calls a button's method as its OnClick would.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { }
    public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 delta; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call set in the scene: a method by name on an object, kept (and remapped) by Instantiate.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var c in persistentCalls)
                if (c.target != null) Engine.Send(c.target, c.methodName);
            foreach (var l in _listeners.ToArray()) l();
        }
    }
}
