// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Both Instantiate overloads copy only a GameObject: a component passed as original
        /// becomes null before Copy, whereas Unity also accepts a component and returns the
        /// matching component on a copy of its whole object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Woken<T>(copy);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Woken<T>(Copy(original as GameObject, parent)); }

        static T Woken<T>(GameObject copy) where T : Object
        {
            if (!Engine.building)
            {
                Engine.Wake(copy);
            }
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.transform.SetParent(parent, false);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            map[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in source.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // A reference into the copied hierarchy points at the copy.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Object[] array)
            {
                var result = (Object[])array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    result[i] = (Object)Remap(array[i], map);
                }
                return result;
            }
            if (value is Events.UnityEvent e)
            {
                return e.Copy(o2 => (Object)Remap(o2, map));
            }
            if (value is Dictionary<string, bool> d)
            {
                return new Dictionary<string, bool>(d);
            }
            return value;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject g && t <= 0)
            {
                g.dying = true;
            }
            Engine.destroys.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) { Engine.Remove(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, dying;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy && !Engine.building)
            {
                Engine.Wake(this);
            }
        }

        // A RectTransform takes the place of the Transform.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform)
            {
                components[0] = c;
                return c;
            }
            components.Add(c);
            if (activeInHierarchy && !Engine.building)
            {
                Engine.Wake(this);
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// This stub ignores scale: world position uses only the parents' positions and rotations,
        /// while Unity's position also applies each parent's localScale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }
    }

    // Anchors are fractions of the parent's rectangle; the canvas is the screen.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = Vector2.zero;
        public Vector2 anchorMax = new Vector2(1, 1);

        // Screen pixels: bottom left, top left, top right, bottom right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var p = new Vector3[] { Vector3.zero, Vector3.zero, new Vector3(Screen.width, Screen.height), Vector3.zero };
            (parent as RectTransform)?.GetWorldCorners(p);
            Vector3 size = p[2] - p[0];
            fourCornersArray[0] = p[0] + new Vector3(size.x * anchorMin.x, size.y * anchorMin.y);
            fourCornersArray[2] = p[0] + new Vector3(size.x * anchorMax.x, size.y * anchorMax.y);
            fourCornersArray[1] = new Vector3(fourCornersArray[0].x, fourCornersArray[2].y);
            fourCornersArray[3] = new Vector3(fourCornersArray[2].x, fourCornersArray[0].y);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to its first yield now, then one step a frame while its object lives.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
            return new Coroutine();
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
