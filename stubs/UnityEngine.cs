// Stand-in for the Unity engine's scripting API, with only the members that src/ and example/ call.
// Positions, rotations, messages and coroutines work; there is no physics, animation or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
        public static float Distance(Vector3 a, Vector3 b) => System.Numerics.Vector3.Distance(a, b);
        public static implicit operator System.Numerics.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(System.Numerics.Vector3 v) => new(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public class Transform
    {
        public Vector3 position;
        private Quaternion rotation = Quaternion.Identity;
        public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.CreateFromAxisAngle(axis, angle * MathF.PI / 180);
        public void Translate(Vector3 translation) => position += System.Numerics.Vector3.Transform(translation, rotation);
    }

    public class GameObject
    {
        public string tag;
        public readonly Transform transform = new();
        private readonly List<Component> components = new();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Unity logs an error when no component has the method; this stub ignores a missing
        /// receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components)
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<(IEnumerator routine, float due)> routines = new();
        public void StartCoroutine(IEnumerator routine) => Run(routine);
        private static void Run(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        public static void ResumeCoroutines()
        {
            foreach (var due in routines.FindAll(r => Time.time >= r.due))
                if (routines.Remove(due)) Run(due.routine);
        }
    }

    public class WaitForSeconds(float seconds) { public readonly float seconds = seconds; }

    public class Animator : Component
    {
        public float speed = 1, time;
        public bool applyRootMotion;
        public string state;
        public readonly Dictionary<int, bool> parameters = new();
        /// <summary>
        /// string.GetHashCode can differ between runs, unlike Unity's fixed hash, so ids match only
        /// within one process.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => (state, time) = (stateName, normalizedTime);
    }

    public enum RigidbodyConstraints { None, FreezePosition }
    public class Rigidbody : Component { public bool useGravity = true, isKinematic; public RigidbodyConstraints constraints; }
    public class Collider : Component { public bool isTrigger; }
    public static class Time { public static float deltaTime, time; }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Random
    {
        private static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf { public static float Floor(float f) => MathF.Floor(f); }
}

namespace UnityEngine.UI
{
    public class Text { public string text; public bool enabled = true; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }
    public static class SceneManager
    {
        public static event Action sceneLoaded;
        public static Scene GetActiveScene() => new();
        /// <summary>
        /// Unity loads on the next frame and destroys the old objects; this stub keeps every
        /// object, only drops coroutines and raises sceneLoaded at once.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            MonoBehaviour.routines.Clear();
            sceneLoaded?.Invoke();
        }
    }
}
