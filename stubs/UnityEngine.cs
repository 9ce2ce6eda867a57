// A stand-in for the Unity engine, not the engine: only what the game and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    public string name;

    /// <summary>
    /// The copy gets a new Transform at the origin and no children, and its other components are
    /// shallow copies; Unity's Instantiate copies the transform and the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
        GameObject copy = new GameObject(original.name + "(Clone)");
        foreach (Component component in original.components.Skip(1)) {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    /// <summary>
    /// This removes a GameObject from the level at once and fails for a component; Unity's Destroy
    /// waits for the end of the frame and also takes components.
    /// </summary>
    public static void Destroy(Object obj) => GameObject.level.Remove((GameObject)obj);

    public static T[] FindObjectsOfType<T>() => GameObject.level.SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object {
    internal static List<GameObject> level = new();
    internal List<Component> components = new();
    public Transform transform;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        level.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => level.Find(g => g.name == name);

    /// <summary>
    /// A message that no script has a method for is ignored here; Unity's SendMessage by default
    /// logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(methodName, value));
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    internal static List<(MonoBehaviour script, string methodName, float time)> invokes = new();

    public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

    internal void Call(string methodName, object value = null) {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        method?.Invoke(this, method.GetParameters().Length > 0 ? new[] { value } : null);
    }
}

public class Transform : Component {
    internal List<Transform> children = new();
    // World values: children don't follow their parent.
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 forward => rotation * Vector3.forward;

    public void SetParent(Transform parent) => parent.children.Add(this);

    public Transform GetChild(int index) => children[index];

    // The roll stays 0.
    public void LookAt(Vector3 worldPosition, Vector3 worldUp = default) => rotation = Quaternion.LookRotation(worldPosition - position);

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

// Holds Euler angles in degrees, applied z, x, then y as in Unity.
public struct Quaternion {
    private Vector3 euler;

    public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));

    private static float Wrap(float angle) => (angle % 360 + 360) % 360;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };

    public static Quaternion LookRotation(Vector3 forward) => Euler((float)(Math.Asin(-forward.y / forward.magnitude) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Turn(ref v.x, ref v.y, q.euler.z);
        Turn(ref v.y, ref v.z, q.euler.x);
        Turn(ref v.z, ref v.x, q.euler.y);
        return v;
    }

    private static void Turn(ref float a, ref float b, float degrees) {
        double r = degrees * Math.PI / 180;
        (a, b) = ((float)(a * Math.Cos(r) - b * Math.Sin(r)), (float)(a * Math.Sin(r) + b * Math.Cos(r)));
    }
}

public struct LayerMask {
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public struct RaycastHit {
    public Transform transform;
}

public static class Physics {
    // The nearest of the enabled BoxColliders on the mask's layers that the ray meets.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
        hitInfo = default;
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && (layerMask >> b.gameObject.layer & 1) == 1)) {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++) {
                float t1 = (box.transform.position[i] - box.size[i] / 2 - origin[i]) * direction.magnitude / direction[i];
                float t2 = (box.transform.position[i] + box.size[i] / 2 - origin[i]) * direction.magnitude / direction[i];
                (near, far) = (Math.Max(near, Math.Min(t1, t2)), Math.Min(far, Math.Max(t1, t2)));
            }
            if (near <= far) {
                (maxDistance, hitInfo.transform) = (near, box.transform);
            }
        }
        return hitInfo.transform != null;
    }
}

public class Collider : Component {
    public bool enabled = true;
}

public class BoxCollider : Collider {
    public Vector3 size = new Vector3(1, 1, 1);
}

public class Collision {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public Collision(GameObject other) => gameObject = other;
}

public class Rigidbody : Component {
    public bool isKinematic;
    public Vector3 addedForce;

    /// <summary>
    /// This only sums the forces so they can be read; Unity's physics would move the body.
    /// </summary>
    public void AddForce(Vector3 force) => addedForce += force;
}

public enum HumanBodyBones { Spine }

public class Animator : Component {
    private Dictionary<string, int> parameters = new();
    public string playedState;

    public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
    public bool GetBool(string name) => GetInteger(name) != 0;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public int GetInteger(string name) => parameters.GetValueOrDefault(name);
    public void Play(string stateName) => playedState = stateName;

    /// <summary>
    /// This finds a direct child named after the bone; Unity looks the bone up in the humanoid
    /// avatar.
    /// </summary>
    public Transform GetBoneTransform(HumanBodyBones humanBoneId) => transform.children.Find(c => c.gameObject.name == humanBoneId.ToString());
}

public class AudioClip : Object {
    public AudioClip(string name) => this.name = name;
}

public class AudioSource : Component {
    public List<AudioClip> playedClips = new();

    public void PlayOneShot(AudioClip clip) => playedClips.Add(clip);
}

public class Camera : Component {
    public static Camera main => GameObject.level.Find(g => g.tag == "MainCamera")?.GetComponent<Camera>();
}

public static class Time {
    public static float time, deltaTime;

    // The engine's frame: time moves on by a step, the due Invokes run, then every live script gets Update.
    public static void Frame(float step) {
        deltaTime = step;
        time += step;
        foreach (var due in MonoBehaviour.invokes.Where(i => i.time <= time).ToArray()) {
            MonoBehaviour.invokes.Remove(due);
            if (GameObject.level.Contains(due.script.gameObject)) {
                due.script.Call(due.methodName);
            }
        }
        GameObject.level.ToList().ForEach(g => g.SendMessage("Update"));
    }
}

public static class Mathf {
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
}

public static class PlayerPrefs {
    /// <summary>
    /// Values live in memory only; Unity's PlayerPrefs are saved between runs.
    /// </summary>
    private static Dictionary<string, int> ints = new();

    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public class HideInInspector : Attribute { }

public class SpaceAttribute : Attribute {
    public SpaceAttribute(float height) { }
}
