// A stand-in for the Unity engine: objects, components, behaviours and coroutines, doing plainly what
// Unity does with them. The frame that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object overloads == so that a destroyed object compares equal to null; this stub has
    /// no such operator, so a reference to a destroyed object stays non-null here and null checks
    /// behave differently from Unity.
    /// </summary>
    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Copies a GameObject, or the GameObject of a component, as a new live object; for a component the
        /// copy's component of the same type is returned.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Copy();
            Engine.Awaken(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Vector3 oldPosition = source.transform.position;
            Quaternion oldRotation = source.transform.rotation;
            source.transform.position = position;
            source.transform.rotation = rotation;
            try
            {
                return Instantiate(original);
            }
            finally
            {
                source.transform.position = oldPosition;
                source.transform.rotation = oldRotation;
            }
        }

        /// <summary>
        /// Carried out at the end of the frame; a destroyed object's coroutines end with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here: passing a component fails the cast and
            // throws, while Unity's Destroy also accepts a component and removes just that
            // component.
            Engine.QueueDestroy((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool live = true;
        internal bool kept;
        internal bool destroyed;
        internal bool wasVisible;

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag not defined
        /// in the project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }

        public bool activeSelf { get { return active; } }

        internal IEnumerable<Component> Components { get { return components; } }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return component as T;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        /// <summary>
        /// Finds an active live object by name; prefabs and inactive objects are not found.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Live)
            {
                if (go.active && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.tag = tag;
            copy.active = active;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                Behaviour behaviour = clone as Behaviour;
                if (behaviour != null)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the named method of this behaviour (private ones too) as a coroutine, up to its first yield
        /// at once.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (method == null)
            {
                throw new MissingMethodException(GetType().Name, methodName);
            }
            Coroutine coroutine = new Coroutine(this, (IEnumerator)method.Invoke(this, null));
            Engine.StartCoroutine(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal double resumeAt;
        internal long resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>
    /// Waits in scaled game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
