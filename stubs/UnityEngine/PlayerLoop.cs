// A plain stand-in for the Unity engine, written from what the game's scripts call, not from
// Unity's sources: the frame loop, messages, coroutines, plain 2D physics and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The program that hosts the scripts calls RunFrame once per frame of 1/60 s.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static bool building;
        private static int frame;
        internal static string pendingScene;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public bool realtime;
        }

        public static void RunFrame()
        {
            frame++;
            Time.Advance();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once per frame while timeScale is above
            // zero. Unity instead runs them on its own fixed timestep, zero or more times a frame.
            if (Time.timeScale > 0)
            {
                SendToAll("FixedUpdate");
                PhysicsStep();
            }
            SendToAll("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.frame != frame
                    && (routine.realtime ? Time.unscaledClock : Time.clock) >= routine.until)
                {
                    Step(routine);
                }
            }
            Input.EndFrame();
            foreach (GameObject gameObject in doomed.ToArray())
            {
                Kill(gameObject);
            }
            doomed.Clear();
            StopInactiveRoutines();
            if (pendingScene != null)
            {
                LoadScene();
            }
        }

        /// <summary>
        /// Sends OnApplicationPause, as the device does when the app goes to or comes back from the
        /// background.
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        /// <summary>
        /// Keeps an object out of the running scene, so that only its clones take part.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            objects.Remove(gameObject);
            return gameObject;
        }

        internal static void Wake(GameObject gameObject)
        {
            if (building || gameObject.prefab || gameObject.destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (!gameObject.awake)
            {
                gameObject.awake = true;
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour)
                    {
                        Send((MonoBehaviour)component, "Awake");
                    }
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Wake(gameObject.transform.GetChild(i).gameObject);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopInactiveRoutines()
        {
            routines.RemoveAll(routine => !Live(routine.owner));
        }

        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.realtime = routine.body.Current is WaitForSecondsRealtime;
            if (routine.body.Current is WaitForSeconds)
            {
                routine.until = Time.clock + ((WaitForSeconds)routine.body.Current).seconds;
            }
            else if (routine.realtime)
            {
                routine.until = Time.unscaledClock + ((WaitForSecondsRealtime)routine.body.Current).seconds;
            }
            else
            {
                // Any other yielded value resumes on the next frame. That includes null,
                // WaitForEndOfFrame and a nested coroutine. Unity would wait for a nested
                // coroutine to finish and resume WaitForEndOfFrame later in the same frame.
                routine.until = double.NegativeInfinity;
            }
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.awake && behaviour.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour)
                    {
                        found.Add((MonoBehaviour)component);
                    }
                }
            }
            return found;
        }

        private static void SendToAll(string message, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, message, arguments);
            }
        }

        /// <summary>
        /// Calls a message by name, whatever its access, as Unity does; live behaviours only.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            if (!Live(behaviour))
            {
                return;
            }
            MethodInfo method;
            if (!messages.TryGetValue((behaviour.GetType(), message), out method))
            {
                method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(behaviour.GetType(), message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Moves and turns rigidbodies, then sends OnTriggerEnter2D to both sides of each pair of
        /// active box colliders that starts to overlap.
        /// </summary>
        private static void PhysicsStep()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject gameObject in objects)
            {
                if (!gameObject.awake || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (!(body is null))
                {
                    Transform transform = gameObject.transform;
                    // Bodies move only by their set velocities, with no gravity, drag, mass or
                    // collision response, unlike Unity's dynamic Rigidbody2D.
                    transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    transform.rotation = Quaternion.Euler(0f, 0f, transform.rotation.eulerAngles.z + body.angularVelocity * Time.deltaTime);
                }
                Collider2D collider = gameObject.GetComponent<Collider2D>();
                if (!(collider is null))
                {
                    colliders.Add(collider);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two overlapping colliders raise OnTriggerEnter2D here, even when neither
                    // has a Rigidbody2D, which Unity requires. No OnTriggerStay2D or
                    // OnTriggerExit2D is ever sent.
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                        if (!touching.Contains((colliders[i], colliders[j])))
                        {
                            entered.Add((colliders[i], colliders[j]));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                SendTo(a.gameObject, "OnTriggerEnter2D", b);
                SendTo(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        private static void SendTo(GameObject gameObject, string message, object argument)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Send((MonoBehaviour)component, message, argument);
                }
            }
        }

        private static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            while (gameObject.transform.childCount > 0)
            {
                Kill(gameObject.transform.GetChild(0).gameObject);
            }
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Destroys every object of the running scene, then builds the named one and wakes it.
        /// </summary>
        private static void LoadScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent is null)
                {
                    Kill(gameObject);
                }
            }
            routines.Clear();
            touching.Clear();
            building = true;
            try
            {
                SceneManagement.SceneManager.builders[scene]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent is null)
                {
                    Wake(gameObject);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pendingScene = sceneName;
        }

        /// <summary>
        /// Registers the code that builds a scene's objects, as Unity loads them from its scene file.
        /// </summary>
        public static void AddScene(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }
    }
}
