// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy, the
// lifecycle and coroutines. Plain: nothing is drawn. Engine is the stand-in's own driver, which a
// host calls to run a frame, click a button or type into the focused input field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>As in the engine, a destroyed object counts as false.</summary>
        public static implicit operator bool(Object o)
        {
            // Only this conversion treats a destroyed object as gone. == is not overloaded, so a
            // destroyed object is unequal to null here, while Unity's == reports it equal to null.
            return (object)o != null && !o.destroyed;
        }

        /// <summary>
        /// Destruction is immediate here, while Unity waits until the end of the frame. A Component
        /// argument fails the cast, while Unity destroys just that component.
        /// </summary>
        public static void Destroy(Object o)
        {
            ((GameObject)o).DestroyTree();
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((o as Component)?.gameObject ?? (GameObject)o).keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, while Unity also accepts a component and
            // returns the matching component of the copied object.
            return (T)(Object)((GameObject)(Object)original).Clone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        /// <summary>An asset (a loaded prefab) or a copy being built: no lifecycle, not found.</summary>
        internal bool dormant;
        private bool active = true;

        public string tag = "Untagged";

        /// <summary>Every object's transform is a RectTransform here, as a UI object's would be.</summary>
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && !dormant && active
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        /// <summary>Runs Awake, OnEnable or OnDisable where this tree's activation changed.</summary>
        internal void Refresh()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Refresh();
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Refresh();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, while Unity throws for a tag that is not defined.
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyTree();
            transform.SetParent(null, false);
            destroyed = true;
            foreach (Component component in components)
                component.destroyed = true;
            Refresh();
            Engine.objects.Remove(this);
        }

        /// <summary>
        /// Copies the tree with fresh components: fields are copied, references into the tree point
        /// at the copies, and events start empty. Awake and OnEnable run once the copy is complete.
        /// </summary>
        internal GameObject Clone()
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(copies);
            copy.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, (Component)pair.Value, copies);
            foreach (GameObject g in copies.Values.OfType<GameObject>())
                g.dormant = false;
            copy.Refresh();
            return copy;
        }

        private GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active, dormant = true };
            copies[this] = copy;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component fresh = (Component)Activator.CreateInstance(component.GetType(), true);
                fresh.gameObject = copy;
                copy.components.Add(fresh);
                copies[component] = fresh;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            // Every instance field is copied, private and unserialised ones too, while Unity's
            // Instantiate copies only serialised fields and leaves the rest at their defaults.
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    // Unity keeps an event's persistent listeners in the copy, while here the
                    // event is a fresh empty one.
                    if (value is Events.UnityEventBase)
                        value = Activator.CreateInstance(value.GetType());
                    else if (value is Object o && copies.TryGetValue(o, out Object mapped))
                        value = mapped;
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        private bool enabledSelf = true, awoken, running, started;

        public bool enabled
        {
            get => enabledSelf;
            set { enabledSelf = value; Refresh(); }
        }

        internal void Refresh()
        {
            bool active = !destroyed && gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (running != (active && enabledSelf))
            {
                running = !running;
                Send(running ? "OnEnable" : "OnDisable");
            }
        }

        internal void Tick()
        {
            if (!running)
                return;
            if (!started)
            {
                started = true;
                Send("Start");
            }
            Send("Update");
        }

        private void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform == null ? value : Vector3.Scale(value - parentTransform.position, parentTransform.lossyScale.Inverse());
        }

        private Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            // Only direct children are matched by name, while Unity's Find also takes a
            // slash-separated path to a deeper descendant.
            return children.FirstOrDefault(c => c.name == childName);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            gameObject.Refresh();
        }

        public void SetAsFirstSibling()
        {
            // A root object has no parent here, so this throws, while Unity reorders root objects
            // within the scene.
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>Centred on the pivot; anchors are not modelled.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done here, so a coroutine that yields this goes on at its next step with no
        /// loading time, while Unity's isDone turns true only when the operation finishes.
        /// </summary>
        public bool isDone = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs nested at once.</summary>
        internal void Step()
        {
            // A yielded WaitForEndOfFrame or null resumes at the next RunFrame, while Unity
            // resumes WaitForEndOfFrame at the end of the same frame.
            if (done || waitingFor is Coroutine c && !c.done || waitingFor is AsyncOperation o && !o.isDone)
                return;
            // As in the engine, a coroutine stops with its object.
            done = owner.destroyed || !owner.gameObject.activeInHierarchy;
            try
            {
                while (!done && routines.Count > 0)
                {
                    if (!routines.Peek().MoveNext())
                        routines.Pop();
                    else if (routines.Peek().Current is IEnumerator nested)
                        routines.Push(nested);
                    else
                    {
                        waitingFor = routines.Peek().Current;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            done = true;
        }
    }

    /// <summary>The stand-in's driver: what the engine's player loop and event system do.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>One frame: Update of each running behaviour, then the coroutines.</summary>
        public static void RunFrame()
        {
            foreach (GameObject g in objects.ToList())
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
                    behaviour.Tick();
            foreach (Coroutine coroutine in coroutines.ToList())
                coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            Input.mouseUp = false;
        }

        /// <summary>A click on the button; the mouse button counts as released in the next frame.</summary>
        public static void Click(Button button)
        {
            Input.mouseUp = true;
            button.onClick.Invoke();
        }

        /// <summary>Types the text into the focused input field and ends its edit; false if none has focus.</summary>
        public static bool Type(string text)
        {
            InputField field = InputField.focused;
            if (field == null)
                return false;
            InputField.focused = null;
            field.text = text;
            field.onEndEdit.Invoke(text);
            return true;
        }
    }
}
