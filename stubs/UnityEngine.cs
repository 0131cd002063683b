// A plain stand-in for the Unity engine: the members that src/ calls, a frame loop and plain physics.
global using Vector3 = System.Numerics.Vector3;
global using Vector2 = System.Numerics.Vector2;
global using Quaternion = System.Numerics.Quaternion;
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static decimal time;
    internal static List<(IEnumerator routine, decimal at)> waits = [];

    /// <summary>
    /// Only WaitForSeconds yields work here, since Current is cast to it and read; Unity also
    /// accepts null, which waits one frame.
    /// </summary>
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waits.Add((routine, time + (decimal)((WaitForSeconds)routine.Current).seconds));
        }
    }

    internal static List<T> Active<T>() => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    public static void Frame()
    {
        time += .02m;
        Active<Rigidbody>().ForEach(b => b.Step());
        // Start and Update run regardless of enabled here, while Unity skips disabled behaviours.
        foreach (var script in Active<MonoBehaviour>())
        {
            if (!script.started)
            {
                script.started = true;
                script.Send("Start");
            }
            script.Send("Update");
        }
        foreach (var wait in waits.FindAll(w => w.at <= time))
        {
            waits.Remove(wait);
            Resume(wait.routine);
        }
        GameObject.all.RemoveAll(g => g.destroyAt <= time);
        Input.pressed = null;
    }
}

public static class Extensions
{
    extension(Vector3 v)
    {
        public float sqrMagnitude => v.LengthSquared();
    }

    extension(ref Vector3 v)
    {
        public void Normalize() => v = Vector3.Normalize(v);
    }

    extension(Quaternion)
    {
        public static Quaternion Euler(Vector3 e) => Quaternion.CreateFromYawPitchRoll(e.Y * MathF.PI / 180, e.X * MathF.PI / 180, e.Z * MathF.PI / 180);
    }
}

public class GameObject
{
    public static List<GameObject> all = [];
    public List<Component> components = [];
    public string name, tag;
    public bool activeSelf = true;
    public decimal destroyAt = decimal.MaxValue;

    public GameObject(string name)
    {
        this.name = name;
        Add(new Transform());
        all.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool active) => activeSelf = active;
    public static GameObject FindWithTag(string tag) => all.Find(g => g.activeSelf && g.tag == tag);

    public void Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    internal GameObject Copy()
    {
        var copy = new GameObject(name) { tag = tag };
        copy.components.Clear();
        components.ForEach(c => copy.Add(c.Copy()));
        return copy;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    internal Component Copy() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    /// <summary>
    /// Copies only this object's components, shallowly, and no child objects; Unity's Instantiate
    /// clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => original.Copy();
    public static void Destroy(GameObject target, float seconds) => target.destroyAt = Engine.time + (decimal)seconds;
    internal void Send(string message, params object[] args) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Transform : Component
{
    Transform parent;
    Vector3 local;
    public Quaternion rotation = Quaternion.Identity;

    public Vector3 position
    {
        get => parent == null ? local : parent.position + Vector3.Transform(local, parent.rotation);
        set => local = parent == null ? value : Vector3.Transform(value - parent.position, Quaternion.Inverse(parent.rotation));
    }

    public void SetParent(Transform newParent)
    {
        var world = position;
        parent = newParent;
        position = world;
    }
}

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    bool resting;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;

    /// <summary>
    /// The first collider containing the body's position stops it dead for good; Unity resolves the
    /// contact, lets bodies bounce or slide, and keeps simulating them.
    /// </summary>
    internal void Step()
    {
        if (resting)
        {
            return;
        }
        velocity.Y -= 9.81f * .02f;
        transform.position += velocity * .02f;
        var hit = Engine.Active<Collider>().Find(c => c.gameObject != gameObject && c.Contains(transform.position));
        if (hit != null)
        {
            var collision = new Collision { relativeVelocity = velocity, impulse = velocity * mass, collider = hit };
            velocity = default;
            resting = true;
            foreach (var script in gameObject.components.Concat(hit.gameObject.components).OfType<MonoBehaviour>())
            {
                script.Send("OnCollisionEnter", collision);
            }
        }
    }
}

public class Collider : Component
{
    public Vector3 size;
    internal bool Contains(Vector3 point) => Vector3.Max(Vector3.Abs(point - transform.position) * 2, size) == size;
}

public class Collision
{
    public Vector3 relativeVelocity, impulse;
    public Collider collider;
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
}

public class AudioSource : Behaviour
{
    decimal playingUntil;
    public float volume = 1;
    public bool isPlaying => Engine.time < playingUntil;

    /// <summary>
    /// Counts as playing for one second whatever is played; Unity plays for the clip's length.
    /// </summary>
    public void Play()
    {
        playingUntil = Engine.time + 1;
        Console.WriteLine($"sound: {gameObject.name}, volume {volume:0.00}");
    }
}

public class Animation : Behaviour
{
    public void Play() => Console.WriteLine($"animation: {gameObject.name}");
}

public static class Mathf
{
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Round(float f) => MathF.Round(f);
    public static int RoundToInt(float f) => (int)MathF.Round(f);
}

public static class Screen
{
    public static int sleepTimeout;
}

public enum KeyCode { Space }

public static class Input
{
    public static KeyCode? pressed;
    public static bool GetKeyDown(KeyCode key) => pressed == key;
}
