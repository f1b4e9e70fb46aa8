// Stand-in for Unity's events (UnityEvent with inspector-wired persistent calls), its UI module
// (Button, Toggle, Slider, Text, Image, LayoutRebuilder) and its event system types. The host
// dispatches input; there is no layout or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public string method; public object argument; }

        List<PersistentCall> calls = new List<PersistentCall>();

        // What the inspector stores: a target, a method name and an optional fixed argument.
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            calls.Add(new PersistentCall { target = target, method = method, argument = argument });

        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.calls = calls.Select(c => new PersistentCall
            {
                target = map.TryGetValue(c.target, out Object t) ? t : c.target,
                method = c.method,
                argument = c.argument
            }).ToList();
            return copy;
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (!call.target) continue;
                object[] args = call.argument != null ? new[] { call.argument } : dynamicArgs;
                MethodInfo method = call.target.GetType().GetMethods()
                    .FirstOrDefault(m => m.Name == call.method && m.GetParameters().Length == args.Length)
                    ?? call.target.GetType().GetMethod(call.method, Type.EmptyTypes);
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                try { method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public int pixelDragThreshold = 10;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
