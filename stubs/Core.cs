// Stand-in for the game engine (UnityEngine): objects, game objects, components, behaviours and
// transforms in plain C#, with no rendering and no editor. Only the members that src/ and the
// example call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // False for null and for a destroyed object.
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is cloned here, because it is cast with as; Unity also
            // accepts a component and returns the matching component of the copy.
            GameObject copy = EngineHost.Clone(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineHost.Awake(copy.transform);
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's behaviours when its active state changes.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            EngineHost.Awake(transform);
            return c;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // The object itself first, then its children depth first in child order; active objects only.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.active)
            {
                return;
            }
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }

        // A name, or a path "Root/Child/..." of names, among the loaded scene's objects, active or not.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            // Unlike Unity, whose GameObject.Find returns only active objects, this stub also
            // matches inactive ones; the first match in EngineHost.objects is returned.
            return EngineHost.objects.FirstOrDefault(o => Named(o.transform, parts, parts.Length - 1));
        }

        static bool Named(Transform t, string[] parts, int i)
        {
            return t != null && t.name == parts[i] && (i == 0 || Named(t.parent, parts, i - 1));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs the routine at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartCoroutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.InvokeRepeating(this, methodName, time, repeatRate);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    // Keeps its local pose under its parent; position and rotation are world values.
    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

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

        public Transform root { get { return parent == null ? this : parent.root; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world pose.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            position = p;
            rotation = r;
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            // This stub's transforms have no scale, so only position and rotation are undone;
            // Unity also divides out the scale.
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }
    }
}
