// Stands in for the engine calls that src/ and example/ make; not an engine. Nothing is drawn;
// one process is the server and one client.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static implicit operator bool(Object o) => o != null;
}

public class GameObject : Object
{
    public static List<GameObject> Scene = new();
    public string name;
    public Transform transform;
    private List<Component> _components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Scene.Add(this);
    }

    public static GameObject Find(string name) => Scene.Find(g => g.name == name);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => (T)_components.Find(c => c is T);

    public void SendMessage(string methodName, params object[] args)
    {
        foreach (Component script in _components.FindAll(c => c is MonoBehaviour))
        {
            // An object with no public or non-public instance method of that name is skipped
            // silently, whereas Unity's SendMessage by default logs an error when nothing receives
            // it.
            script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(script, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    /// <summary>
    /// Searches only this object's own components, unlike Unity, which also searches its children.
    /// </summary>
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
}

public class MonoBehaviour : Component
{
}

public class Rigidbody : Component
{
}

public class Renderer : Component
{
    public bool enabled = true;
}

public class SphereCollider : Component
{
    public float radius = 0.5f;
}

public class RPC : Attribute
{
}

public struct NetworkPlayer
{
    public int index;
}

public static class Network
{
    public static NetworkPlayer player;
}

public class NetworkView : Component
{
    public NetworkPlayer owner;

    public void RPC(string name, NetworkPlayer target, params object[] args)
    {
        // Delivers locally, and only when the target is this process's own player; Unity's
        // networkView.RPC sends the call over the network to the target player.
        if (target.index == Network.player.index)
        {
            gameObject.SendMessage(name, args);
        }
    }
}

public enum HumanBodyBones
{
    RightLowerArm,
    RightHand,
    LeftEye
}

public class Animator : Component
{
    public Transform[] bones;

    public Transform GetBoneTransform(HumanBodyBones bone) => bones[(int)bone];
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public Vector3 normalized => this * (1.0f / MathF.Sqrt(Dot(this, this)));

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    public float x, y, z, w;
}

public struct Color
{
    public static Color red;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
}

public struct RaycastHit
{
    public Transform transform;
    public float distance;
}

public static class Physics
{
    // Hits come in Scene order.
    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
    {
        List<RaycastHit> hits = new();
        foreach (GameObject gameObject in GameObject.Scene)
        {
            SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
            if (!sphere)
            {
                continue;
            }

            Vector3 m = ray.origin - gameObject.transform.position;
            float b = Vector3.Dot(m, ray.direction);
            float d = -b - MathF.Sqrt(b * b - Vector3.Dot(m, m) + sphere.radius * sphere.radius);
            if (d >= 0.0f && d <= maxDistance)
            {
                hits.Add(new RaycastHit { transform = gameObject.transform, distance = d });
            }
        }

        return hits.ToArray();
    }
}

public static class Time
{
    public static float deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    /// <summary>
    /// Has an empty body, so nothing is drawn, unlike Unity, which draws the line in the Scene
    /// view.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 direction, Color color)
    {
    }
}
