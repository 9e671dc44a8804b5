// A stand-in for Unity (UnityEngine): what the engine does for its host, the frames, coroutines and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // The live objects of the scene, in the order they were made; prefabs are taken out of it.
        public static readonly List<GameObject> Live = new List<GameObject>();
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public const float Step = 0.125f;

        static readonly List<Routine> routines = new List<Routine>();

        public static bool Waiting => routines.Count > 0;

        public static GameObject Prefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree())
                Live.Remove(g);
            return prefab;
        }

        public static void Reset()
        {
            foreach (GameObject g in Live.ToList())
                Object.Destroy(g);
            routines.Clear();
            Time.time = 0;
            Application.quitRequested = false;
        }

        internal static void Load(string scene)
        {
            foreach (GameObject g in Live.Where(g => g.transform.parent == null && !g.kept).ToList())
                Object.Destroy(g);
            Scenes[scene]();
        }

        public static void Frame()
        {
            // Unity calls Awake as an object is loaded or made; this stub defers it to the next
            // frame, just before Start.
            Call("Awake", b => !b.awoken && (b.awoken = true));
            Call("Start", b => !b.started && (b.started = true));
            Call("Update", b => b.started);
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.gameObject.destroyed)
                    routines.Remove(routine);
                else if (routine.Ready())
                    Advance(routine);
            }
            Input.button = -1;
            // Unity's time follows the clock; here each frame adds a fixed eighth of a second.
            Time.time += Step;
        }

        static void Call(string method, Func<MonoBehaviour, bool> due)
        {
            foreach (MonoBehaviour b in Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy && due(b))
                    Catch(() => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        static void Advance(Routine routine)
        {
            bool more = false;
            Catch(() => more = routine.body.MoveNext());
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            if (routine.wait is WaitForSeconds wait)
                routine.until = Time.time + wait.seconds;
        }

        // As in Unity's console, an exception is written out and the game goes on.
        static void Catch(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;

            public bool Ready() => wait is WaitForSeconds ? Time.time >= until : !(wait is AsyncOperation load) || load.isDone;
        }
    }
}
