// Stands in for the game engine: a plain frame loop, coroutines, held keys and box contacts, with only
// the members that the game's scripts, the example and the tests use. It draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it holds and releases keys, runs frames and builds scenes.
    /// </summary>
    public static class Host
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static Action<string> BuildScene;
        public static string Scene;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Hold(KeyCode key)
        {
            held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                released.Add(key);
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, the physics step, Update, coroutines, then destroyed objects leave.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start", null);
            }
            // FixedUpdate and the physics step run exactly once per frame here. Unity runs them on
            // their own fixed timestep, zero or more times a frame.
            Scripts().ForEach(s => Send(s, "FixedUpdate", null));
            Physics2D.Step();
            Scripts().ForEach(s => Send(s, "Update", null));
            // Coroutines are not tied to the script that started them. Unlike in Unity, they keep
            // running after that object is deactivated or destroyed, and only a scene load clears
            // them.
            foreach (Coroutine routine in coroutines.ToList().Where(c => Time.time >= c.wake - 0.0001f))
            {
                Resume(routine);
            }
            // Only destroyed GameObjects are removed here. Destroy on a component has no effect,
            // unlike Unity, which removes that component.
            doomed.OfType<GameObject>().ToList().ForEach(Remove);
            doomed.Clear();
            released.Clear();
        }

        /// <summary>
        /// Builds the new scene at once, inside the call. Unity's LoadScene finishes loading in the
        /// next frame.
        /// </summary>
        internal static void Load(string scene)
        {
            Objects.ToList().ForEach(Remove);
            coroutines.Clear();
            Scene = scene;
            BuildScene(scene);
        }

        internal static Coroutine Start(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        // A message goes by name, private handlers too, to every script of an active object.
        internal static void Send(GameObject target, string message, object argument)
        {
            if (target && target.activeInHierarchy)
            {
                target.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, message, argument));
            }
        }

        private static void Send(MonoBehaviour script, string message, object argument)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
        }

        private static List<MonoBehaviour> Scripts()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.wake = Time.time + (wait == null ? Time.deltaTime : wait.seconds);
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            Objects.Remove(gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ForEach(c => Remove(c.gameObject));
        }
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj)
        {
            Host.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Sets only the flag and sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.Start(routine);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wake;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            // The setter keeps localPosition, so the world position shifts with the new parent.
            // Unity's parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Ignores the parents' rotation and scale, which Unity applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Moves along the object's own axes, turned by its z angle.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            double angle = eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            localPosition += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public override string ToString()
        {
            return $"({x + 0f:0.00}, {y + 0f:0.00})";
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Equal when less than 0.00001 apart, as the engine compares.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return (x, y, z).GetHashCode();
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString()
        {
            return $"({x:0.00}, {y:0.00}, {z:0.00})";
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public override string ToString()
        {
            return $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }
    }

    public static class Time
    {
        public static int frameCount;

        public static float deltaTime
        {
            // Fixed at 0.02 s every frame, where Unity measures each frame. So Time.time is
            // exactly frameCount × 0.02, and 50 frames make one second.
            get { return 0.02f; }
        }

        public static float time
        {
            get { return frameCount * deltaTime; }
        }
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        UpArrow
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.held.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Host.released.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for this process, unlike Unity, which saves them.
        /// </summary>
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public string trigger;

        /// <summary>
        /// Only records the last trigger name; nothing animates.
        /// </summary>
        public void SetTrigger(string name)
        {
            trigger = name;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints "sound: " and the clip name instead of playing anything.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Boxes().FirstOrDefault(b => (layerMask & 1 << b.gameObject.layer) != 0 && Distance(b, point) <= radius);
        }

        // Moves each body by gravity and velocity, then sends the messages of the pairs of boxes that
        // came to touch or parted.
        internal static void Step()
        {
            List<BoxCollider2D> boxes = Boxes();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector2 velocity = body.velocity;
                velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                velocity.x *= Slide(body.transform, box, boxes, velocity.x * Time.deltaTime, false);
                velocity.y *= Slide(body.transform, box, boxes, velocity.y * Time.deltaTime, true);
                body.velocity = velocity;
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b, 0.001f))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                Host.Send(a.gameObject, message, trigger ? b : new Collision2D { gameObject = b.gameObject });
                Host.Send(b.gameObject, message, trigger ? a : new Collision2D { gameObject = a.gameObject });
            }
            // Only pairs with a trigger get an exit message. Unlike Unity, OnCollisionExit2D and
            // the Stay messages are never sent.
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger).ToList())
            {
                Host.Send(a.gameObject, "OnTriggerExit2D", b);
                Host.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        private static List<BoxCollider2D> Boxes()
        {
            return Object.FindObjectsOfType<BoxCollider2D>().ToList();
        }

        // Moves along one axis; a solid box in the way stops the mover flush and zeroes that velocity.
        private static float Slide(Transform mover, BoxCollider2D box, List<BoxCollider2D> boxes, float step, bool vertical)
        {
            Vector3 position = mover.position;
            if (vertical)
            {
                position.y += step;
            }
            else
            {
                position.x += step;
            }
            mover.position = position;
            BoxCollider2D wall = box == null || box.isTrigger || step == 0 ? null
                : boxes.FirstOrDefault(o => o.gameObject != box.gameObject && !o.isTrigger && Overlap(box, o, -0.0001f));
            if (wall == null)
            {
                return 1;
            }
            Vector3 stop = wall.transform.position - (vertical ? new Vector3(0, box.size.y + wall.size.y, 0) : new Vector3(box.size.x + wall.size.x, 0, 0)) * (Math.Sign(step) / 2f);
            mover.position = vertical ? new Vector3(position.x, stop.y, position.z) : new Vector3(stop.x, position.y, position.z);
            return 0;
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b, float margin)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 + margin && Math.Abs(d.y) < (a.size.y + b.size.y) / 2 + margin;
        }

        private static float Distance(BoxCollider2D box, Vector2 point)
        {
            Vector3 d = (Vector3)point - box.transform.position;
            float dx = Math.Max(Math.Abs(d.x) - box.size.x / 2, 0), dy = Math.Max(Math.Abs(d.y) - box.size.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.Load(sceneName);
        }
    }
}
