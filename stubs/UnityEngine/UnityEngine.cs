// A plain stand-in for the Unity engine: the members that src/ and the example call. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public class Object
    {
        public string name;

        public static void Destroy(Object obj, float t = 0) => SceneManager.destroys.Add((obj, Time.time + t));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here; Unity also takes a component, copies its whole
            // object and returns the copied component.
            var copy = (original as GameObject).Copy();
            copy.transform.position = position;
            SceneManager.roots.Add(copy);
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Copy()
        {
            // Every copied child also gets "(Clone)" added to its name; Unity adds it to the
            // copied root only.
            var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.localPosition = transform.localPosition;
            foreach (Transform child in transform)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Only non-public methods are found, so a public Update would never be called here, unlike
        /// in Unity.
        /// </summary>
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();
        /// <summary>
        /// Angles just add up, without wrapping into 0..360 as Unity's eulerAngles do, and position
        /// never takes rotation into account.
        /// </summary>
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            Detach();
            parent = newParent;
            newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        internal bool Detach() => parent == null ? SceneManager.roots.Remove(gameObject) : parent.children.Remove(this);
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    // Orthographic, looking along +z; orthographicSize is half the screen's height in world units.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main =>
            SceneManager.Active().FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 pixel) => new Ray
        {
            origin = transform.position + new Vector3((pixel.x - Screen.width / 2f) * unitsPerPixel, (pixel.y - Screen.height / 2f) * unitsPerPixel, 0)
        };

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var offset = world - transform.position;
            return new Vector3(offset.x / unitsPerPixel + Screen.width / 2f, offset.y / unitsPerPixel + Screen.height / 2f, offset.z);
        }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public static class Physics
    {
        /// <summary>
        /// Each object counts as a fixed one-unit square around its position, whatever the
        /// collider's size or the object's scale, and hit.point stays zero; Unity tests the
        /// collider's real shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            foreach (var g in SceneManager.Active().OrderBy(g => g.transform.position.z))
            {
                var box = g.GetComponent<BoxCollider>();
                var at = g.transform.position - ray.origin;
                if (box != null && box.enabled && Math.Abs(at.x) <= 0.5f && Math.Abs(at.y) <= 0.5f && at.z >= 0)
                {
                    hit = new RaycastHit { transform = g.transform };
                    return true;
                }
            }
            return false;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool leftButton;
        public static bool GetMouseButton(int button) => button == 0 && leftButton;
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
        public void PlayInFixedTime(string stateName) => state = stateName;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Material(Shader shader) => this.shader = shader;
    }

    public class Renderer : Component
    {
        public Material material;

        // Each renderer has its own material.
        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.material = new Material(material.shader) { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public static class Time
    {
        public static float time;
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Screen
    {
        public static int width = 640, height = 480;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen) =>
            (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Mathf
    {
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-5f;
    }

    public static class GUI
    {
        public static bool enabled = true;
    }

    // The example sets a click on the control named clicked, or a slider value, for one frame.
    public static class GUILayout
    {
        public static string clicked;
        public static float? slider;

        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static bool Button(string text) => GUI.enabled && clicked == text;
        public static bool Toggle(bool value, string text) => GUI.enabled && clicked == text ? !value : value;

        public static float HorizontalSlider(float value, float leftValue, float rightValue) =>
            GUI.enabled && slider.HasValue ? Math.Clamp(slider.Value, leftValue, rightValue) : value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The build settings: each scene's name with the code that builds its root objects.
        public static readonly Dictionary<string, Func<GameObject[]>> scenes = new();
        public static readonly List<GameObject> roots = new();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();

        public static void LoadScene(string sceneName)
        {
            roots.Clear();
            roots.AddRange(scenes[sceneName]());
        }

        // Every object that is active with all its parents.
        public static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(Active);

        static IEnumerable<GameObject> Active(GameObject g) =>
            g.activeSelf ? g.transform.children.ToList().SelectMany(c => Active(c.gameObject)).Prepend(g) : new GameObject[0];

        /// <summary>
        /// Awake is never called, and each of these methods runs once a frame; Unity calls Awake
        /// and may run FixedUpdate zero or several times and OnGUI more than once a frame.
        /// </summary>
        public static void Frame()
        {
            var scripts = Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (var method in new[] { "FixedUpdate", "Update", "OnGUI" })
            {
                scripts.ForEach(s => s.Call(method));
            }
            Time.time += Time.deltaTime;
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                // A destroyed object is only detached from the scene; unlike in Unity, references
                // to it still compare as non-null.
                destroys.Remove(due);
                ((GameObject)due.obj).transform.Detach();
            }
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip }

    public class VideoClip : Object { }

    public class VideoPlayer : Component
    {
        public bool playOnAwake, waitForFirstFrame, isLooping, isPlaying;
        public VideoSource source;
        public VideoClip clip;
        public void Play() => isPlaying = true;
    }
}
