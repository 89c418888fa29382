// Stand-in for Unity: the host's side of the engine (scene builders, the frame loop, the output). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Animations;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 0.05f;
        /// <summary>Where each change a player would see or hear is written, one line each.</summary>
        public static TextWriter Output = Console.Out;

        internal static double time;
        internal static string pendingScene;
        internal static readonly List<Component> all = new();
        private static readonly List<(Component owner, IEnumerator routine, double due)> routines = new();
        private static readonly Dictionary<string, Action> scenes = new();
        private static bool building;

        /// <summary>The builder makes the scene's objects and sets their serialized fields.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Takes the object out of every scene: no lifecycle, and no load destroys it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            all.RemoveAll(c => ReferenceEquals(c.gameObject, go));
            return go;
        }

        /// <summary>Destroys every object and starts time again from 0.</summary>
        public static void Reset()
        {
            all.ForEach(c => c.gameObject.destroyed = true);
            all.Clear();
            routines.Clear();
            time = 0;
            pendingScene = null;
        }

        public static void Step(bool space = false, float mouseX = 0, float mouseY = 0)
        {
            Input.space = space;
            Input.mouseX = mouseX;
            Input.mouseY = mouseY;
            if (pendingScene != null)
                LoadScene();
            foreach (var c in all.ToArray())
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (var c in all.ToArray())
                if (c.started && c.gameObject.activeInHierarchy)
                    Call(c, "Update");
            foreach (var r in routines.ToArray())
                if (time + 1e-4 >= r.due && routines.Remove(r) && r.owner.alive)
                    Run(r.owner, r.routine);
            foreach (var constraint in all.OfType<ParentConstraint>())
                if (constraint.constraintActive && constraint.gameObject.activeInHierarchy)
                    constraint.transform.position = constraint.source.position;
            all.RemoveAll(c => !c.alive);
            routines.RemoveAll(r => !r.owner.alive);
            time += deltaTime;
        }

        private static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Print("scene " + name);
            foreach (var t in all.OfType<Transform>())
                if (!t.root.gameObject.persistent)
                    t.gameObject.destroyed = true;
            all.RemoveAll(c => !c.alive);
            int first = all.Count;
            building = true;
            scenes[name]();
            building = false;
            foreach (var c in all.GetRange(first, all.Count - first))
                if (c.alive)
                    Call(c, "Awake");
        }

        /// <summary>Runs the routine to its next yield: null waits a frame, WaitForSeconds its game time.</summary>
        internal static void Run(Component owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : deltaTime)));
        }

        internal static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal static void Print(string line)
        {
            if (!building)
                Output.WriteLine(FormattableString.Invariant($"[{time:F2}] {line}"));
        }
    }
}
