// Stand-in for the Unity engine's player loop and scene: the host builds a scene through
// buildScene and calls Frame; each frame sends Start and Update, runs invokes and coroutines, then
// destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at;
            public float rate;
            public int frame;
        }

        public static Action<int> buildScene;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
        internal static float now;
        internal static int frame;
        internal static int sceneToLoad = -1;

        /// <summary>
        /// Takes an object out of the scene: it gets no messages and no Find finds it.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>
        /// Every active object of the scene, depth first.
        /// </summary>
        internal static List<GameObject> Scene()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                root.Collect(list, true);
            }
            return list;
        }

        /// <summary>
        /// Removes every scene object and builds scene index anew.
        /// </summary>
        public static void Load(int index)
        {
            foreach (GameObject root in roots.ToList())
            {
                Remove(root);
            }
            timers.Clear();
            destroys.Clear();
            sceneToLoad = -1;
            buildScene(index);
        }

        static void Remove(GameObject go)
        {
            go.transform.Attach(null);
            roots.Remove(go);
            List<GameObject> list = new List<GameObject>();
            go.Collect(list, false);
            foreach (GameObject g in list)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Runs one frame of the given real seconds; game time runs at Time.timeScale.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            List<MonoBehaviour> behaviours = Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                b.Send("Update");
            }
            timers.RemoveAll(t => t.owner.destroyed);
            foreach (Timer t in timers.ToList().Where(t => t.at <= now && t.frame < frame))
            {
                if (t.routine != null)
                {
                    Resume(t);
                }
                else
                {
                    t.owner.Send(t.method);
                    t.at += t.rate;
                    t.frame = frame;
                }
            }
            foreach (GameObject go in destroys.Where(d => d.Value <= now).Select(d => d.Key).ToList())
            {
                destroys.Remove(go);
                Remove(go);
            }
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; a WaitForSeconds waits that much game time, anything
        /// else one frame.
        /// </summary>
        internal static void Resume(Timer t)
        {
            timers.Remove(t);
            if (t.routine.MoveNext())
            {
                WaitForSeconds wait = t.routine.Current as WaitForSeconds;
                t.at = now + (wait == null ? 0f : wait.seconds);
                t.frame = frame;
                timers.Add(t);
            }
        }
    }
}
