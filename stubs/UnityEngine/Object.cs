// A stand-in for the game engine: objects, game objects, components and their transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    internal bool destroyed;

    public string name { get; set; }

    /// <summary>
    /// A destroyed object compares equal to null.
    /// </summary>
    public static bool operator ==(Object a, Object b) =>
      a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj, float t = 0) => Engine.pending.Add((obj, Time.timeAsDouble + t));

    public static void DontDestroyOnLoad(Object target)
    {
      var transform = (target as GameObject)?.transform ?? ((Component)target).transform;
      while (transform.parent != null) transform = transform.parent;
      transform.gameObject.kept = true;
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
      Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

    /// <summary>
    /// Copies the original component's whole object hierarchy into the scene, points fields that referred
    /// inside it at the copies, then wakes the copy.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var copies = new Dictionary<Object, Object>();
      var root = Copy(((Component)(Object)original).gameObject, null, copies);
      foreach (var copy in copies.Values.OfType<Component>())
      {
        for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
        {
          foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          {
            if (field.GetValue(copy) is Object inside && copies.TryGetValue(inside, out var replacement))
            {
              field.SetValue(copy, replacement);
            }
          }
        }
      }
      root.transform.position = position;
      root.transform.angle = rotation.z;
      Engine.Wake(root);
      return (T)copies[original];
    }

    static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
    {
      var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name, true) { activeSelf = source.activeSelf };
      go.transform.parent = parent;
      parent?.children.Add(go.transform);
      go.transform.local = source.transform.local;
      go.transform.angle = source.transform.angle;
      go.transform.localScale = source.transform.localScale;
      copies[source] = go;
      copies[source.transform] = go.transform;
      foreach (var component in source.components)
      {
        var copy = (Component)component.MemberwiseClone();
        copy.gameObject = go;
        copy.awoken = copy.started = copy.enabledNow = false;
        go.components.Add(copy);
        copies[component] = copy;
      }
      foreach (var child in source.transform.children)
      {
        Copy(child.gameObject, go.transform, copies);
      }
      return go;
    }
  }

  public class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
  }

  /// <summary>
  /// Made outside a scene load, a game object is a prefab: outside every scene, it gets no
  /// messages until it is instantiated.
  /// </summary>
  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal readonly bool inScene;
    internal bool kept;

    public GameObject(string name) : this(name, Engine.loading) { }

    internal GameObject(string name, bool inScene)
    {
      this.name = name;
      this.inScene = inScene;
      transform = new Transform { gameObject = this };
      if (inScene) Engine.objects.Add(this);
    }

    public Transform transform { get; }
    internal bool activeSelf = true;
    internal bool activeInHierarchy =>
      activeSelf && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
      var component = new T { gameObject = this };
      components.Add(component);
      Engine.Wake(component);
      return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool TryGetComponent<T>(out T component)
    {
      component = GetComponent<T>();
      return component != null;
    }

    public void SetActive(bool value)
    {
      if (value == activeSelf) return;
      if (!value) Engine.Sleep(this);
      activeSelf = value;
      if (value) Engine.Wake(this);
    }
  }

  public class Component : Object
  {
    internal bool awoken, started, enabledNow;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
  }

  public class MonoBehaviour : Component
  {
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var coroutine = new Coroutine { owner = this, routine = routine };
      Engine.coroutines.Add(coroutine);
      coroutine.Advance();
      return coroutine;
    }

    public void StopCoroutine(Coroutine routine) => routine.done = true;

    public void StopAllCoroutines() => Engine.coroutines.ForEach(c => c.done |= c.owner == this);
  }

  /// <summary>
  /// Runs to its next yield: null waits a frame, WaitForSeconds waits game time.
  /// </summary>
  public sealed class Coroutine
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal int frame;
    internal double due;

    internal void Advance()
    {
      frame = Time.frameCount;
      done = !routine.MoveNext();
      due = routine.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
    }
  }

  public sealed class WaitForSeconds
  {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
  }

  /// <summary>
  /// Position, scale and a rotation about z, each kept relative to the parent.
  /// </summary>
  public sealed class Transform : Component
  {
    internal readonly List<Transform> children = new List<Transform>();
    internal Vector3 local;
    internal float angle;

    internal Transform parent;
    public Vector3 localScale { get; set; } = Vector3.one;

    float worldAngle => angle + (parent?.worldAngle ?? 0);

    public Vector3 position
    {
      get => parent == null ? local : parent.position + Quaternion.Euler(0, 0, parent.worldAngle) * Scaled(local, parent.localScale, false);
      set => local = parent == null ? value : Scaled(Quaternion.Euler(0, 0, -parent.worldAngle) * (value - parent.position), parent.localScale, true);
    }

    public Vector3 up
    {
      get => Quaternion.Euler(0, 0, worldAngle) * Vector3.up;
      set => angle = MathF.Atan2(-value.x, value.y) * 180 / MathF.PI - (parent?.worldAngle ?? 0);
    }

    /// <summary>
    /// Keeps the world position, as the engine's SetParent does by default.
    /// </summary>
    public void SetParent(Transform newParent)
    {
      var world = position;
      parent?.children.Remove(this);
      parent = newParent;
      newParent?.children.Add(this);
      position = world;
    }

    static Vector3 Scaled(Vector3 v, Vector3 scale, bool inverse) =>
      inverse ? new Vector3(v.x / scale.x, v.y / scale.y, v.z) : new Vector3(v.x * scale.x, v.y * scale.y, v.z);
  }
}
