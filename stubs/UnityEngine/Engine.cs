// A stand-in for Unity (UnityEngine): values, camera, physics, input, time and the plain holders the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // Held as its Euler angles: nothing here turns what it rotates.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>
        /// Unity casts a perspective ray through the screen point; this stub's ray only starts at
        /// the camera's position shifted by the point's x and y.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = transform.position + new Vector3(pos.x, pos.y, 0) };
    }

    public class Collider : Component { }

    public static class Physics
    {
        // The nearest active collider within half a unit of the ray in x and y; layer 2 (Ignore Raycast) is skipped.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit
            {
                collider = Host.Live.Where(g => g.activeInHierarchy && g.layer != 2).Select(g => g.GetComponent<Collider>())
                    .Where(c => c != null && Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.y - ray.origin.y) <= 0.5f)
                    .OrderBy(c => Math.Abs(c.transform.position.z - ray.origin.z)).FirstOrDefault()
            };
            return hitInfo.collider != null;
        }
    }

    public static class Input
    {
        internal static int button = -1;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int b) => button == b;

        // The host presses a mouse button for the next frame.
        public static void PressMouseButton(int b) => button = b;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Unity closes the player here; this stub only sets the flag that the host's loop reads.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Unity loads a scene on the next frame; this stub destroys the old scene and builds the
        /// new one at once, inside this call.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.Load(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.Load(sceneName);
            // Unlike in Unity, the operation is already done when it is returned.
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.iOS
{
    public static class Device { }
}
