// A stand-in for the game engine's scene loading: the host registers each scene's builder by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;

    /// <summary>
    /// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
      Engine.Unload();
      Engine.Load(scenes[sceneName]);
    }
  }
}
