// Stand-in for Unity's UI system: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems
// (drag and drop handler interfaces, PointerEventData) and UnityEngine.UI (Text, Image, Button, Scrollbar,
// ScrollRect, GridLayoutGroup). State only: nothing is drawn; the host calls handlers and onClick itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new List<Delegate>();

        protected void AddCall(Delegate d) { if (d != null) m_calls.Add(d); }
        protected void RemoveCall(Delegate d) { int i = m_calls.IndexOf(d); if (i >= 0) m_calls.RemoveAt(i); }
        protected Delegate[] Calls() { return m_calls.ToArray(); }

        /// <summary>Runs one listener; an exception is reported (Engine.Errors) and the next listener still runs,
        /// as Unity's event system logs a failing handler and goes on. A listener whose target Object was
        /// destroyed is skipped, as Unity does.</summary>
        protected static void Run(Delegate d, Action call)
        {
            if (d.Target is UnityEngine.Object o && o == null) return;
            try { call(); }
            catch (Exception e) { Engine.Report(d.Method.DeclaringType?.Name, d.Method.Name, e); }
        }

        /// <summary>A copy for a cloned object: listeners whose target is in the cloned tree call the clone.</summary>
        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in m_calls)
            {
                object target = d.Target == null ? null : remap(d.Target);
                e.m_calls.Add(target != null && target != d.Target ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { foreach (Delegate d in Calls()) Run(d, () => ((UnityAction)d)()); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls()) Run(d, () => ((UnityAction<T0>)d)(arg0)); }
    }

    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Calls()) Run(d, () => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    /// <summary>What the host fills in when it passes on a drag.</summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public GameObject pointerDrag { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Text : MonoBehaviour
    {
        string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_fill; } set { m_fill = Mathf.Clamp01(value); } }
        float m_fill = 1f;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
        float m_value;
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing { get; set; }
    }
}
