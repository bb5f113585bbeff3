// Stand-in for the game engine, which this machine lacks: only the members that the scripts and
// the start call, run by the few rules that the scripts rest on. Host holds what only the start
// calls. An object made outside a scene's builder is a prefab: it is not in the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, destroyed, active = true;
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (Host.built != null)
            {
                Host.built.Add(this);
                Host.scene.Add(this);
                inScene = true;
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        internal bool Live => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.Live);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // This stub runs Awake at once only for an object in the scene while no builder runs,
            // and it does so even when the object is inactive; Unity runs Awake at once on any
            // active object and waits for activation on an inactive one.
            if (inScene && Host.built == null)
            {
                (component as MonoBehaviour)?.Send("Awake");
            }
            return component;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub: no OnEnable, OnDisable or deferred Awake is
            // sent, as Unity would send.
            active = value;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // The world position here is the parent's plus the local offset, with no rotation or
            // scale, both of which Unity's Transform applies.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position, so the child keeps its offset from its new parent.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                method = messages[(GetType(), message)] = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public static T Instantiate<T>(T original) where T : Component
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            GameObject copy = Host.Copy(original.gameObject, scripts);
            scripts.ForEach(script => script.Send("Awake"));
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            Host.destroys[obj] = Math.Min(Host.now + t, Host.destroys.GetValueOrDefault(obj, double.MaxValue));
        }
    }

    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<GameObject, double> destroys = new Dictionary<GameObject, double>();
        internal static List<GameObject> built;
        internal static double now;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static string Scene { get; private set; }

        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>The components of that type on the live objects of the scene.</summary>
        public static List<T> Find<T>() => scene.Where(o => o.Live).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Runs as many frames as those seconds hold, at the step that Time.deltaTime gives.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        static void Frame()
        {
            now += Time.deltaTime;
            foreach (MonoBehaviour script in Find<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Find<MonoBehaviour>().ForEach(script => script.Send("FixedUpdate"));
            List<Collider2D> colliders = Find<Collider2D>();
            foreach (Rigidbody2D body in Find<Rigidbody2D>())
            {
                Move(body, colliders);
            }
            HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any overlapping pair with a trigger gets OnTriggerEnter2D in this stub, with
                    // or without a body; Unity sends trigger messages only when at least one of
                    // the two has a Rigidbody2D.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                    {
                        overlaps.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in overlaps.Where(pair => !touching.Contains(pair)).ToList())
            {
                a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send("OnTriggerEnter2D", b));
                b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send("OnTriggerEnter2D", a));
            }
            touching = overlaps;
            Find<MonoBehaviour>().ForEach(script => script.Send("Update"));
            foreach (GameObject obj in destroys.Where(d => d.Value <= now + 1e-6).Select(d => d.Key).ToList())
            {
                destroys.Remove(obj);
                Remove(obj);
            }
            Input.down.Clear();
        }

        /// <summary>A body whose solid collider would move into another solid collider stays where it is.</summary>
        static void Move(Rigidbody2D body, List<Collider2D> colliders)
        {
            Collider2D own = body.GetComponent<Collider2D>();
            Func<List<Collider2D>> solids = () => colliders.Where(c => own != null && !own.isTrigger && !c.isTrigger && c != own && c.Overlaps(own)).ToList();
            List<Collider2D> before = solids();
            Vector3 from = body.transform.position;
            // This stub applies no gravity, unlike a default Rigidbody2D in Unity.
            body.transform.position = from + new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime);
            if (solids().Except(before).Any())
            {
                body.transform.position = from;
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            scene.Remove(obj);
            obj.transform.children.ForEach(child => Remove(child.gameObject));
        }

        internal static GameObject Copy(GameObject original, List<MonoBehaviour> scripts)
        {
            GameObject copy = new GameObject(original.name) { active = original.active };
            if (!copy.inScene)
            {
                scene.Add(copy);
                copy.inScene = true;
            }
            copy.transform.position = original.transform.position;
            foreach (Component component in original.components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            scripts.AddRange(copy.components.OfType<MonoBehaviour>());
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, scripts).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>Removes every object of the scene, then builds the named one; Awake runs once the builder is done.</summary>
        internal static void Load(string sceneName)
        {
            scene.ForEach(obj => obj.destroyed = true);
            scene.Clear();
            destroys.Clear();
            touching.Clear();
            // The new scene is built before LoadScene returns in this stub; in Unity a LoadScene
            // completes only on the next frame.
            Scene = sceneName;
            built = new List<GameObject>();
            builders[sceneName]();
            List<GameObject> made = built;
            built = null;
            made.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList().ForEach(script => script.Send("Awake"));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.Load(sceneName);
    }
}
