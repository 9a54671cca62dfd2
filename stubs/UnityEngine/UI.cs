// Stand-in for the Unity engine: UI graphics, buttons, events and the event system's hit tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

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
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<(Delegate call, object[] args)> calls = new List<(Delegate, object[])>();

        public void AddListener(UnityAction call) { calls.Add((call, new object[0])); }

        // A call with its argument, as the editor keeps it.
        public void AddListener<T0>(UnityAction<T0> call, T0 arg0) { calls.Add((call, new object[] { arg0 })); }

        public void Invoke()
        {
            foreach (var c in calls.ToList())
            {
                c.call.DynamicInvoke(c.args);
            }
        }

        // A copy whose calls go to the objects that remap gives.
        internal UnityEvent Copy(Func<Object, Object> remap)
        {
            var copy = new UnityEvent();
            foreach (var c in calls)
            {
                object target = c.call.Target is Object o ? remap(o) : c.call.Target;
                copy.calls.Add((Delegate.CreateDelegate(c.call.GetType(), target, c.call.Method), c.args.Select(a => a is Object x ? remap(x) : a).ToArray()));
            }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

        // The enabled UI graphics under the point, topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var corners = new Vector3[4];
            // Every enabled Graphic with a RectTransform is tested; no raycastTarget flag or
            // canvas raycaster is consulted, as it would be in Unity.
            foreach (UI.Graphic g in FindObjectsOfType<UI.Graphic>().Where(g => g.enabled && g.transform is RectTransform).Reverse())
            {
                ((RectTransform)g.transform).GetWorldCorners(corners);
                Vector2 p = eventData.position;
                if (p.x >= corners[0].x && p.x <= corners[2].x && p.y >= corners[0].y && p.y <= corners[2].y)
                {
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}
