// A stand-in for the game engine's UI toolkit: documents built from UXML files, elements, queries,
// button clicks and text-field change events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
  /// <summary>
  /// Builds its root from the UXML view when enabled and drops it when disabled.
  /// </summary>
  public sealed class UIDocument : MonoBehaviour
  {
    public VisualTreeAsset visualTreeAsset;

    public VisualElement rootVisualElement { get; private set; }

    void OnEnable() => rootVisualElement = visualTreeAsset.CloneTree();

    void OnDisable() => rootVisualElement = null;

    public static IEnumerable<VisualElement> Displayed() =>
      Object.FindObjectsOfType<UIDocument>().Where(d => d.rootVisualElement != null)
        .SelectMany(d => d.rootVisualElement.Query()).Where(e => e.displayed);
  }

  public sealed class VisualTreeAsset : Object
  {
    readonly XElement view;

    public VisualTreeAsset(string path)
    {
      view = XElement.Load(Path.Combine(AppContext.BaseDirectory, path));
    }

    public TemplateContainer CloneTree()
    {
      var root = new TemplateContainer();
      Build(view, root);
      return root;
    }

    static void Build(XElement source, VisualElement parent)
    {
      foreach (var x in source.Elements())
      {
        var element = x.Name.LocalName switch
        {
          "Button" => new Button(),
          "Label" => new Label(),
          "TextField" => new TextField(),
          _ => new VisualElement()
        };
        element.name = (string)x.Attribute("name");
        element.classes.AddRange(((string)x.Attribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (element is TextElement text) text.text = (string)x.Attribute("text");
        parent.Add(element);
        Build(x, element);
      }
    }
  }

  public enum DisplayStyle { Flex, None }

  /// <summary>
  /// Nothing is drawn, so the image is not kept.
  /// </summary>
  public struct StyleBackground
  {
    public StyleBackground(Sprite sprite) { }
  }

  public sealed class Style
  {
    public DisplayStyle display { get; set; }
    public StyleBackground backgroundImage { get; set; }
  }

  public class VisualElement
  {
    internal readonly List<string> classes = new List<string>();
    readonly List<VisualElement> children = new List<VisualElement>();
    VisualElement parent;

    public string name { get; set; }
    public Style style { get; } = new Style();
    public bool visible { get; set; } = true;

    internal bool displayed => style.display != DisplayStyle.None && visible && (parent == null || parent.displayed);

    public bool ClassListContains(string className) => classes.Contains(className);

    /// <summary>
    /// An element already under a parent is moved to the end of this one.
    /// </summary>
    public void Add(VisualElement child)
    {
      child.parent?.children.Remove(child);
      children.Add(child);
      child.parent = this;
    }

    public void Clear()
    {
      children.ForEach(c => c.parent = null);
      children.Clear();
    }

    /// <summary>
    /// The host types into the displayed text field, so focus changes nothing here.
    /// </summary>
    public void Focus() { }

    public T Q<T>(string name = null, string className = null) where T : VisualElement =>
      Query().OfType<T>().FirstOrDefault(e => (name == null || e.name == name) && (className == null || e.ClassListContains(className)));

    internal IEnumerable<VisualElement> Query() => children.SelectMany(c => c.Query()).Prepend(this);
  }

  public sealed class TemplateContainer : VisualElement { }

  public class TextElement : VisualElement
  {
    public string text { get; set; }
  }

  public sealed class Label : TextElement { }

  public sealed class Button : TextElement
  {
    public Clickable clickable { get; } = new Clickable();
  }

  public sealed class Clickable
  {
    public event Action clicked;

    public void Click() => clicked?.Invoke();
  }

  public delegate void EventCallback<in TEventType>(TEventType evt);

  public sealed class ChangeEvent<T> { }

  /// <summary>
  /// A change raised inside a change callback is delivered after that callback returns, to the
  /// callbacks registered then.
  /// </summary>
  public sealed class TextField : VisualElement
  {
    static readonly Queue<Action> changes = new Queue<Action>();
    static bool dispatching;
    readonly List<EventCallback<ChangeEvent<string>>> callbacks = new List<EventCallback<ChangeEvent<string>>>();
    string text = "";

    public string value
    {
      get => text;
      set
      {
        if (value == text) return;
        var change = new ChangeEvent<string>();
        text = value;
        changes.Enqueue(() => callbacks.ToList().ForEach(c => { if (callbacks.Contains(c)) c(change); }));
        if (dispatching) return;
        dispatching = true;
        try
        {
          while (changes.Count > 0) changes.Dequeue()();
        }
        finally
        {
          dispatching = false;
        }
      }
    }

    public void RegisterValueChangedCallback(EventCallback<ChangeEvent<string>> callback) => callbacks.Add(callback);
    public void UnregisterValueChangedCallback(EventCallback<ChangeEvent<string>> callback) => callbacks.Remove(callback);
  }
}
