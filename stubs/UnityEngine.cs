// A stand-in for the Unity engine, its UNet networking and UnityEngine.UI, written for these
// scripts: not the real engine. Only the members that the scripts and the example call; the
// host drives it through Engine (frames) and Input (buttons and mouse).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only a null reference reads as false here; Unity also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>A deep copy of the object's GameObject with its children and components,
        /// references inside the copy pointing at the copy; Awake runs on the copy's scripts.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copyTree((original as Component)?.gameObject ?? original as GameObject, map);
            foreach (Object o in map.Values)
                for (System.Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.ContainsKey(v)) f.SetValue(o, map[v]);
            // Unlike Unity, only the root is placed here: the children keep the prefab's stored
            // positions, and the copy keeps its name without a (Clone) suffix.
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in new List<Object>(map.Values)) Engine.call(o, "Awake");
            return (T)map[original];
        }

        static GameObject copyTree(GameObject g, Dictionary<Object, Object> map) {
            GameObject c = (GameObject)g.MemberwiseClone();
            map[g] = c;
            c.components = new List<Component>();
            foreach (Component k in g.components) {
                Component kc = (Component)k.MemberwiseClone();
                map[k] = kc;
                c.components.Add(kc);
            }
            ((Transform)map[g.transform]).children = g.transform.children.ConvertAll(t => {
                copyTree(t.gameObject, map);
                return (Transform)map[t];
            });
            SceneManagement.SceneManager.objects.Add(c);
            return c;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManagement.SceneManager.objects.Add(this);
        }

        internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public static GameObject Find(string name) {
            return SceneManagement.SceneManager.objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return SceneManagement.SceneManager.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component {
        /// <summary>
        /// A plain world-space field: unlike Unity, moving a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { Engine.resume(routine); }
    }

    public class WaitForSeconds {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The engine's loop, for the host to drive.</summary>
    public static class Engine {
        static float time;
        static List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();

        /// <summary>Empties the scene and the engine's clock and waits, for a new play scene.</summary>
        public static void newScene() {
            SceneManagement.SceneManager.objects.Clear();
            waiting.Clear();
            time = 0;
            Input.down.Clear();
            Input.up.Clear();
        }

        /// <summary>Takes the object and its children out of the scene: a prefab is an asset.</summary>
        public static void makeAsset(GameObject g) {
            SceneManagement.SceneManager.objects.Remove(g);
            g.transform.children.ForEach(t => makeAsset(t.gameObject));
        }

        /// <summary>One frame: Start once before a script's first Update, Update on active
        /// objects, then the coroutines whose wait is over.</summary>
        public static void frame(float seconds) {
            Time.deltaTime = seconds;
            time += seconds;
            foreach (MonoBehaviour m in behaviours())
                if (!m.started) { m.started = true; call(m, "Start"); }
            foreach (MonoBehaviour m in behaviours())
                if (m.started) call(m, "Update");
            foreach ((IEnumerator routine, float at) w in waiting.ToArray())
                if (w.at <= time) { waiting.Remove(w); resume(w.routine); }
            Input.down.Clear();
            Input.up.Clear();
        }

        static List<MonoBehaviour> behaviours() {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject g in SceneManagement.SceneManager.objects.ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components) if (c is MonoBehaviour m) found.Add(m);
            return found;
        }

        internal static void resume(IEnumerator routine) {
            // Anything but WaitForSeconds, null included, is due at once, so a routine started
            // during Update resumes later in the same frame; Unity waits for the next frame.
            if (routine.MoveNext()) waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void call(object target, string method) {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(target, null);
        }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.x * s, a.y * s, a.z * s); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * System.Math.Clamp(t, 0f, 1f);
        }

        public override string ToString() { return $"({x:F1}, {y:F1}, {z:F1})"; }
    }

    public struct Quaternion { }

    public static class Random {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Input {
        internal static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition;

        /// <summary>The host presses or releases a button; it reads as down or up for the next frame.</summary>
        public static void press(string button) { down.Add(button); }
        public static void release(string button) { up.Add(button); }

        public static bool GetButtonDown(string button) { return down.Contains(button); }
        public static bool GetButtonUp(string button) { return up.Contains(button); }
    }

    /// <summary>An orthographic camera of 800 by 600 pixels looking straight down: screen x and y
    /// are world x and z, orthographicSize world units above and below the centre.</summary>
    public class Camera : Component {
        /// <summary>
        /// Unlike a Unity camera, this one ignores its rotation: it is always orthographic and
        /// faces straight down, where a Unity camera is perspective unless set otherwise.
        /// </summary>
        public float orthographicSize = 5;
        public int pixelWidth = 800, pixelHeight = 600;

        float unitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        public Ray ScreenPointToRay(Vector3 point) {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (point.x - pixelWidth / 2f) * unitsPerPixel, p.y, p.z + (point.y - pixelHeight / 2f) * unitsPerPixel), new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 point) {
            Vector3 p = transform.position;
            return new Vector3((point.x - p.x) / unitsPerPixel + pixelWidth / 2f, (point.z - p.z) / unitsPerPixel + pixelHeight / 2f, p.y - point.y);
        }
    }

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit {
        public Collider collider;
    }

    /// <summary>A box of the given size centred on the object's position.</summary>
    public class Collider : Component {
        /// <summary>
        /// Unity's Collider has no size; here it acts as a box whose size, unlike a BoxCollider's,
        /// is not scaled by localScale.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics {
        /// <summary>The nearest collider on a layer of the mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
            hit = new RaycastHit();
            foreach (GameObject g in SceneManagement.SceneManager.objects) {
                Collider c = g.GetComponent<Collider>();
                if (c == null || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                Vector3 min = g.transform.position - c.size * 0.5f, max = g.transform.position + c.size * 0.5f;
                // near starts at 0, so a ray starting inside a box hits it; Unity's Raycast does
                // not detect a collider that contains the ray's origin.
                float near = 0, far = maxDistance;
                for (int a = 0; a < 3; a++) {
                    if (ray.direction[a] == 0) {
                        if (ray.origin[a] < min[a] || ray.origin[a] > max[a]) far = -1;
                        continue;
                    }
                    float t1 = (min[a] - ray.origin[a]) / ray.direction[a], t2 = (max[a] - ray.origin[a]) / ray.direction[a];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far) {
                    hit.collider = c;
                    maxDistance = near;
                }
            }
            return hit.collider != null;
        }
    }

    public class Mesh : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class MeshRenderer : Component {
        public Material material;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop and can be written; in Unity it is read-only and turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The active scene's objects.</summary>
        internal static List<GameObject> objects = new List<GameObject>();
    }
}

namespace UnityEngine.Networking {
    public class SyncVarAttribute : System.Attribute { }
    /// <summary>
    /// These attributes do nothing here: a marked method is a plain local call, where UNet sends it
    /// over the network.
    /// </summary>
    public class CommandAttribute : System.Attribute { }
    public class ClientRpcAttribute : System.Attribute { }

    public class NetworkBehaviour : MonoBehaviour {
        public bool isServer;
        public bool isLocalPlayer;
        public uint syncVarDirtyBits;

        /// <summary>Sets the field and marks its dirty bit when the value changes.</summary>
        protected void SetSyncVar<T>(T value, ref T field, uint dirtyBit) {
            if (EqualityComparer<T>.Default.Equals(value, field)) return;
            field = value;
            syncVarDirtyBits |= dirtyBit;
        }
    }

    public static class NetworkServer {
        /// <summary>The object's NetworkBehaviours are then on the server.</summary>
        public static void Spawn(GameObject obj) {
            // This only marks the behaviours as on the server; UNet's Spawn also creates the
            // object on the clients.
            foreach (Component c in obj.components) if (c is NetworkBehaviour n) n.isServer = true;
        }
    }

    public class NetworkLobbyManager : MonoBehaviour {
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
    }
}
