// Stand-in for Unity 4's scene objects: Object, GameObject, Component, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool gone => false;

        public static implicit operator bool(Object o) => o != null && !o.gone;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool destroyed;

        public string name;
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws for a tag missing from the project's
        /// tag list.
        /// </summary>
        public string tag = "Untagged";

        // host
        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        internal override bool gone => destroyed;
        internal bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<Component> allComponents => components;

        public bool activeSelf => active;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public Renderer renderer => GetComponent<Renderer>();

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive children are included, unlike Unity's default, which leaves them out.
            return all.Where(g => g.transform.IsUnder(transform)).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        // host
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // host: how the engine delivers collisions, triggers and button presses
        public void SendMessage(string methodName, object value = null)
        {
            // Every component with a matching method is called, and a missing receiver is silently
            // ignored. Unity calls only MonoBehaviours and by default logs an error when none
            // answers.
            foreach (Component component in components.ToArray())
                Engine.Call(component, methodName, value);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool gone => gameObject.gone;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Later(methodName, time));
        }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    // Positions and rotations are world values: localRotation is rotation.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector3 forward => rotation * Vector3.forward;

        internal bool IsUnder(Transform root) => this == root || (parent != null && parent.IsUnder(root));

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }
    }
}
