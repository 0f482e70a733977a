// A stand-in for the game engine's input system: actions read a device state that the host sets by
// control path.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
  public static class InputSystem
  {
    internal static readonly Dictionary<string, (object value, int frame)> controls = new Dictionary<string, (object, int)>();

    /// <summary>
    /// The new state holds from the next frame on.
    /// </summary>
    public static void SetControl(string path, object value) => controls[path] = (value, Time.frameCount + 1);
  }

  public enum InputActionType { Value, Button }

  /// <summary>
  /// A disabled action reads nothing.
  /// </summary>
  public sealed class InputAction
  {
    readonly string binding;
    bool enabled;

    public InputAction(string name, InputActionType type, string binding) => this.binding = binding;

    public bool triggered => IsPressed() && InputSystem.controls[binding].frame == Time.frameCount;

    public void Enable() => enabled = true;
    public void Disable() => enabled = false;

    public T ReadValue<T>() where T : struct =>
      enabled && InputSystem.controls.TryGetValue(binding, out var control) && control.value is T value ? value : default;

    public bool IsPressed() => ReadValue<float>() > 0.5f;
  }
}
