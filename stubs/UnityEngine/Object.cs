// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform, ScriptableObject): objects and components
// as plain data, driven by EngineLoop. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        /// <summary>
        /// A deep copy of the original's objects and components; references that point inside the
        /// original point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)EngineLoop.Clone(original, parent, worldPositionStays);
        }

        /// <summary>
        /// This takes effect at once, unlike Unity, which destroys at the end of the frame. A
        /// destroyed component is only flagged and stays in its object's component list, so
        /// GetComponent can still return it, though it compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                go.SetActive(false);
                foreach (Transform t in go.transform.SelfAndDescendants())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components)
                    {
                        c.destroyed = true;
                    }
                }
                EngineLoop.objects.Remove(go);
            }
            else if (!ReferenceEquals(obj, null))
            {
                obj.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The components of type T on active objects, in the order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool _activeSelf = true;
        Transform _transform;

        /// <summary>
        /// Any string is accepted as a tag, and CompareTag is a plain comparison, unlike Unity,
        /// which reports an error for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A RectTransform among the types replaces the Transform, as for UI objects.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool isRect = types.Contains(typeof(RectTransform));
            _transform = isRect ? new RectTransform() : new Transform();
            _transform.attach(this);
            components.Add(_transform);
            EngineLoop.objects.Add(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                EngineLoop.OnActivated(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                EngineLoop.OnDeactivated(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.components.OfType<T>());
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.attach(this);
            EngineLoop.FillSerializedFields(component);
            components.Add(component);
            EngineLoop.Register(component);
            if (activeInHierarchy && !EngineLoop.loading)
            {
                EngineLoop.Awaken(component);
            }
            return component;
        }

        /// <summary>
        /// Calls the named method, public or not, on every MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    EngineLoop.CallByName(c, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;

        internal void attach(GameObject owner)
        {
            _gameObject = owner;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            _gameObject.SendMessage(methodName, value);
        }

        /// <summary>
        /// Engine components that run each frame override this.
        /// </summary>
        internal virtual void EngineTick(float deltaTime)
        {
        }

        internal virtual void OnEngineEnable()
        {
        }

        internal virtual void OnEngineDisable()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.InvokeTimer { target = this, method = methodName, time = time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return coroutine;
            }
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines)
            {
                if (coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }
    }

    /// <summary>
    /// Positions chain by addition: the world position is the parent's plus the local one; rotation
    /// is about z only, as the game is 2D.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localEulerAngles;
        /// <summary>
        /// Scale is only stored. It does not affect children's positions, unlike Unity, where a
        /// parent's scale scales its children.
        /// </summary>
        Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (!ReferenceEquals(_parent, null))
            {
                _parent.children.Remove(this);
            }
            _parent = newParent;
            if (!ReferenceEquals(newParent, null))
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = value; }
        }

        public Vector3 eulerAngles
        {
            // Angles add without wrapping, so a parent at 270 and a child at 180 give 450. Unity
            // keeps eulerAngles within 0 to 360.
            get { return _parent == null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles; }
            set { _localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 eulers)
        {
            _localEulerAngles += eulers;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Only the sign of axis.z counts, so axis (0, 0, 2) turns by angle and axis (1, 0, 0)
            // turns by nothing. Unity rotates about any axis.
            _localEulerAngles.z += Math.Sign(axis.z) * angle;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
            {
                foreach (Transform t in child.SelfAndDescendants())
                {
                    yield return t;
                }
            }
        }
    }

    /// <summary>
    /// Anchors at the parent's centre: anchoredPosition is the local x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is discarded, so nothing here adds the required component, unlike Unity, which
        /// adds it together with the component that asks for it.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
