// A stand-in for the game engine: time, log, quit, JSON, saved preferences, the camera, sound,
// colliders, blank art placeholders, and the editor-only attributes and gizmos, which do nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
  public static class Time
  {
    /// <summary>
    /// Each frame lasts a fixed sixtieth of a second here, unlike Unity, where deltaTime is the
    /// measured time of the last frame.
    /// </summary>
    public static float deltaTime => 1 / 60f;
    public static float time => (float)timeAsDouble;
    internal static double timeAsDouble;
    internal static int frameCount;
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  public static class Application
  {
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
  }

  public static class JsonUtility
  {
    /// <summary>
    /// With IncludeFields, System.Text.Json writes public fields and also public properties, unlike
    /// Unity's JsonUtility, which does not serialize properties.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
  }

  /// <summary>
  /// Kept in a file beside the program; Save writes it.
  /// </summary>
  public static class PlayerPrefs
  {
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
    static Dictionary<string, string> prefs;

    static Dictionary<string, string> Prefs =>
      prefs ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

    public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var value) ? value : defaultValue;
    public static void SetString(string key, string value) => Prefs[key] = value;
    public static void DeleteAll() => Prefs.Clear();
    public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Prefs));
  }

  /// <summary>
  /// The screen is the world plane.
  /// </summary>
  public sealed class Camera : Component
  {
    /// <summary>
    /// Returns the first Camera of any kind, unlike Unity, which returns the first enabled camera
    /// tagged MainCamera.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
  }

  /// <summary>
  /// The sound device: prints each clip it plays.
  /// </summary>
  public sealed class AudioSource : Component
  {
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine($"Sound {clip?.name} at volume {volumeScale}");
  }

  public sealed class AudioClip : Object { }

  public sealed class Sprite : Object { }

  public sealed class SpriteRenderer : Component
  {
    public Sprite sprite { get; set; }
  }

  public class Collider : Component { }

  public class Collider2D : Component { }

  public sealed class CircleCollider2D : Collider2D
  {
    public float radius { get; set; } = 0.5f;
  }

  public static class Gizmos
  {
    public static Color color { get; set; }

    public static void DrawWireCube(Vector3 center, Vector3 size) { }
  }

  public sealed class SerializeField : Attribute { }

  public sealed class HideInInspector : Attribute { }

  public sealed class CreateAssetMenuAttribute : Attribute { }

  public sealed class SpaceAttribute : Attribute { }

  public sealed class HeaderAttribute : Attribute
  {
    public HeaderAttribute(string header) { }
  }

  public sealed class TooltipAttribute : Attribute
  {
    public TooltipAttribute(string tooltip) { }
  }
}
