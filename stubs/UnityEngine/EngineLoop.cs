// Stand-in for the Unity engine's player loop, Time, coroutines, Invoke, Instantiate's copying and
// the deserializer's filling of serialized fields. The host drives it: Frame() is one frame at 60
// frames a second, with fixed steps of Time.fixedDeltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class InvokeTimer
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Component> tickers = new List<Component>();
        static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static float fixedTime;
        internal static int frameCount;

        public const float frameTime = 1f / 60f;

        /// <summary>
        /// While the host builds the scene, Awake waits for EndLoading, as in a scene load.
        /// </summary>
        public static bool loading;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit;

        public static void BeginLoading()
        {
            loading = true;
        }

        public static void EndLoading()
        {
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Awaken(c);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every object and clears every timer, as a fresh start of the program.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            behaviours.Clear();
            tickers.Clear();
            bodies.Clear();
            fixedTime = 0;
            quit = false;
            Time.timeScale = 1f;
            Input.EndFrame();
            PlayerPrefs.Unload();
        }

        internal static void Register(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviours.Add(behaviour);
            }
            else if (component is Rigidbody2D)
            {
                bodies.Add((Rigidbody2D)component);
            }
            else if (component is Animator || component is ParticleSystem)
            {
                tickers.Add(component);
            }
        }

        internal static void Awaken(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.awoken)
            {
                behaviour.awoken = true;
                CallMessage(behaviour, "Awake");
            }
            component.OnEngineEnable();
        }

        internal static void OnActivated(GameObject root)
        {
            if (loading)
            {
                return;
            }
            foreach (GameObject go in ActiveSubtree(root))
            {
                foreach (Component c in go.components.ToArray())
                {
                    Awaken(c);
                }
            }
        }

        internal static void OnDeactivated(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                if (t.gameObject.activeSelf)
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        c.OnEngineDisable();
                    }
                }
            }
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject go in ActiveSubtree(child.gameObject))
                    {
                        yield return go;
                    }
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start, fixed steps (FixedUpdate, then bodies move), Update, engine
        /// components, Invoke timers, coroutines; then the frame's input is cleared.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    CallMessage(b, "Start");
                }
            }

            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 0.0001f)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                foreach (Rigidbody2D body in bodies.ToArray())
                {
                    if (!body.destroyed && body.gameObject.activeInHierarchy)
                    {
                        body.Step(Time.fixedDeltaTime);
                    }
                }
                Time.deltaTime = frameDelta;
            }

            Broadcast("Update");
            foreach (Component c in tickers.ToArray())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.EngineTick(Time.deltaTime);
                }
            }

            foreach (InvokeTimer timer in invokes.ToArray())
            {
                timer.time -= Time.deltaTime;
                if (timer.time <= 0f)
                {
                    invokes.Remove(timer);
                    if (!timer.target.destroyed)
                    {
                        CallByName(timer.target, timer.method, null);
                    }
                }
            }

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                try
                {
                    coroutine.Step();
                }
                catch (Exception e)
                {
                    coroutine.done = true;
                    LogException(e);
                }
            }
            coroutines.RemoveAll(c => c.done);

            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && !b.destroyed)
                {
                    CallMessage(b, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            Dictionary<string, MethodInfo> methods;
            if (!methodCache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                methodCache[type] = methods;
            }
            MethodInfo found;
            if (!methods.TryGetValue(methodName, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                methods[methodName] = found;
            }
            return found;
        }

        static void CallMessage(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method != null && method.GetParameters().Length == 0)
            {
                Call(behaviour, method, new object[0]);
            }
        }

        /// <summary>
        /// Calls a method by name, public or not, as Invoke, SendMessage and animation events do.
        /// </summary>
        internal static void CallByName(Component target, string methodName, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
            Call(target, method, args);
        }

        /// <summary>
        /// As in the engine, a script's exception is logged and the frame goes on.
        /// </summary>
        static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Unity's Debug.LogException logs at exception level; this writes the exception's text as
        /// one plain log line instead.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Debug.Log("Exception: " + e);
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            string space = field.DeclaringType.Namespace ?? "";
            // Every field of a type in a UnityEngine namespace counts as serialized, private ones
            // too, so Instantiate copies the stub engine components' own state; for scripts, Unity
            // serializes only public or [SerializeField] fields.
            return space.StartsWith("UnityEngine") || field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        yield return field;
                    }
                }
            }
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && !(type.Namespace ?? "").StartsWith("System");
        }

        /// <summary>
        /// Fills null list, array and [Serializable] class fields with empty values, as the
        /// engine's deserializer does.
        /// </summary>
        internal static void FillSerializedFields(object target, int depth = 0)
        {
            // Past depth 7, nested [Serializable] objects are left with null fields here; Unity's
            // serializer goes to a depth of ten before it stops.
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(target.GetType(), typeof(Component)))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (IsSerializableClass(type) && !type.IsAbstract)
                {
                    object value = Activator.CreateInstance(type, true);
                    FillSerializedFields(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            Component originalComponent = original as Component;
            GameObject root = originalComponent != null ? originalComponent.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CloneTree(root, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                Component source = pair.Key as Component;
                if (source != null)
                {
                    foreach (FieldInfo field in SerializedFields(source.GetType(), typeof(Component)))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(source), map, 0));
                    }
                }
            }
            copy.name = root.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            loading = wasLoading;
            if (copy.activeInHierarchy)
            {
                OnActivated(copy);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject copy = new GameObject(source.name, types);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c != source.transform)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.attach(copy);
                    copy.components.Add(cc);
                    Register(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || depth > 7)
            {
                return null;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                // The copy takes the value's runtime type; for a plain field without
                // [SerializeReference], Unity rebuilds it as the field's declared type, dropping a
                // subclass's extra fields.
                object copy = Activator.CreateInstance(type, true);
                // A dictionary class such as SerializableDictionary has its entries copied
                // straight across; Unity's own serializer does not handle dictionaries, and the
                // asset carries them through its serialized key and value lists instead.
                if (value is IDictionary)
                {
                    foreach (DictionaryEntry entry in (IDictionary)value)
                    {
                        ((IDictionary)copy).Add(CopyValue(entry.Key, map, depth + 1), CopyValue(entry.Value, map, depth + 1));
                    }
                }
                foreach (FieldInfo field in SerializedFields(type, null))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            // A serialized field of a type Unity cannot serialize, such as a plain Dictionary, is
            // set to null on the copy here; Unity does not touch such a field, so the copy keeps
            // whatever its field initializer gave it.
            return null;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    /// <summary>
    /// Runs until its first yield when started, then once a frame; it ends when its object is no
    /// longer active.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float waitLeft;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || lastFrame == EngineLoop.frameCount)
            {
                return;
            }
            lastFrame = EngineLoop.frameCount;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            if (waiting is WaitForSeconds)
            {
                waitLeft -= Time.deltaTime;
                if (waitLeft > 0f)
                {
                    return;
                }
            }
            else if (waiting is CustomYieldInstruction && ((CustomYieldInstruction)waiting).keepWaiting)
            {
                return;
            }
            else if (waiting is Coroutine && !((Coroutine)waiting).done)
            {
                return;
            }
            waiting = null;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waiting = current;
                if (current is WaitForSeconds)
                {
                    waitLeft = ((WaitForSeconds)current).seconds;
                }
                return;
            }
            done = true;
        }
    }
}
