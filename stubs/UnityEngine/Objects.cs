// Stand-in for the Unity engine (version 4 API): objects, game objects, components and transforms,
// with the engine's rules for destroyed objects, messages and copies. Not the game, and not the
// engine's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// ToString gives the bare name, unlike Unity, whose Object.ToString adds the type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Engine.Copy(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>Active scene objects' components of the type, in an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so asking for GameObject gives an empty array, unlike
            // Unity, where FindObjectsOfType(typeof(GameObject)) returns the active game objects.
            var found = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
            var array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keptOnLoad, prefabRoot;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this });
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>In the scene: neither a prefab nor a part of one, nor destroyed.</summary>
        internal bool inScene => !destroyed && !transform.root.gameObject.prefabRoot;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = Engine.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            activeSelfFlag = value;
            if (value) Engine.Activate(Engine.Subtree(this).Where(g => g.activeInHierarchy && !before.Contains(g)));
            else Engine.Deactivate(before.Where(g => !g.activeInHierarchy));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Activate(this, c);
            return c;
        }
        public Component AddComponent(string className) => AddComponent(Engine.FindType(className));
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component GetComponent(string className) => components.FirstOrDefault(c => Engine.IsNamed(c.GetType(), className) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component[] GetComponentsInChildren(Type type) =>
            Engine.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, true);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, true);

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.name == parts[parts.Length - 1] && Engine.PathMatches(go.transform, parts)) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public GUIText guiText => GetComponent<GUIText>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
        public ConstantForce constantForce => GetComponent<ConstantForce>();
        public HingeJoint hingeJoint => GetComponent<HingeJoint>();
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }

        public Transform transform => gameObjectRef.transform;
        public Rigidbody rigidbody => gameObjectRef.rigidbody;
        public Renderer renderer => gameObjectRef.renderer;
        public Collider collider => gameObjectRef.collider;
        public AudioSource audio => gameObjectRef.audio;
        public Animation animation => gameObjectRef.animation;
        public Camera camera => gameObjectRef.camera;
        public GUITexture guiTexture => gameObjectRef.guiTexture;
        public GUIText guiText => gameObjectRef.guiText;
        public ParticleSystem particleSystem => gameObjectRef.particleSystem;
        public ParticleEmitter particleEmitter => gameObjectRef.particleEmitter;
        public ConstantForce constantForce => gameObjectRef.constantForce;
        public HingeJoint hingeJoint => gameObjectRef.hingeJoint;

        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public Component GetComponent(string className) => gameObjectRef.GetComponent(className);
        public T GetComponent<T>() where T : Component => gameObjectRef.GetComponent<T>();
        public Component[] GetComponentsInChildren(Type type) => gameObjectRef.GetComponentsInChildren(type);
        public void SendMessage(string methodName) => gameObjectRef.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectRef.SendMessage(methodName, value);

        /// <summary>After Instantiate copied the fields: gives the copy its own mutable state.</summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObjectRef != null && gameObjectRef.activeInHierarchy && gameObjectRef.inScene && !Engine.building)
                {
                    if (value) Engine.Enable(this);
                    else Engine.Call(this, "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal int resumeAfterFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentRef;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                parentRef?.children.Remove(this);
                parentRef = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-6f ? a : a / b;

        public Transform root => parentRef == null ? this : parentRef.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => parentRef == null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        /// <summary>A child by name, or by a path of names such as "a/b".</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
    }
}
