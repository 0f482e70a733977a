// The engine's part of the example: makes the assets, prefabs, kept objects and scenes that the
// editor's files would hold, and fills their serialized fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using Game;
using Game.Bunnies;
using Game.Character;
using Game.Environment;
using Game.Events;
using Game.UI;
using Game.Weapons;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

namespace Example
{
  public class Scenes
  {
    public readonly GameEventSO events = ScriptableObject.CreateInstance<GameEventSO>();
    public readonly LevelStateSO levelState = ScriptableObject.CreateInstance<LevelStateSO>();
    public readonly BunnyGeneratorSO waves = ScriptableObject.CreateInstance<BunnyGeneratorSO>();
    public readonly Bullet bullet;
    public readonly Bunny rabbit, boss;
    readonly WeaponSO weaponSettings = ScriptableObject.CreateInstance<WeaponSO>();
    readonly FarmState farmState = ScriptableObject.CreateInstance<FarmState>();
    readonly FarmerSettingsSO farmerSettings = ScriptableObject.CreateInstance<FarmerSettingsSO>();
    readonly List<WeaponUpgrade> upgrades;

    /// <summary>
    /// Starts afresh: builds everything, then loads the title.
    /// </summary>
    public Scenes()
    {
      Engine.Reset();
      farmerSettings.moveSpeed = 4;
      weaponSettings.reloadTime = 0.3f;
      weaponSettings.ammoSpeed = 12;
      weaponSettings.range = 8;
      bullet = Prefab("Bullet", 0.2f).AddComponent<Bullet>();
      rabbit = Bunny("Rabbit", new BunnySO { speed = 1.5f });
      boss = Bunny("Boss", new BunnySO { baseHealth = 8, eatDistance = 1.5f, hopTime = 0.5f, baseScore = 1000, eatingTime = 2 });
      waves.waves = new NumberRangeInt { min = 1, max = 4 };
      waves.bunnyCount = new NumberRangeInt { min = 3, max = 10 };
      waves.randomBunnyMultiplier = Floats(0.8f, 1.2f);
      waves.waveDelay = Floats(4, 2);
      waves.waveRadius = 1.5f;
      waves.bunnyWeights = new List<BunnyWeightGeneration> { new BunnyWeightGeneration { prefab = rabbit, firstLevel = 1 } };
      waves.levelHealthModifier = new NumberRangeInt { min = 0, max = 4 };
      waves.randomHealthModifier = Floats(0.5f, 1.5f);
      waves.levelSpeedModifier = Floats(1, 2);
      waves.randomSpeedModifier = Floats(0.8f, 1.2f);
      waves.bunnySizeModifier = Floats(0.8f, 1.2f);
      waves.scoreMultiplier = Floats(1, 2);
      waves.bosses = new List<BunnyWeightGeneration> { new BunnyWeightGeneration { prefab = boss, firstLevel = 3 } };
      upgrades = new List<WeaponUpgrade>
      {
        Upgrade("Damage", u => u.increaseDamage = true),
        Upgrade("Range", u => u.increaseRange = 2),
        Upgrade("Spread", u => u.increaseSpread = true),
        Upgrade("Reload", u => u.reloadMultiplier = 0.8f),
        Upgrade("Speed", u => u.speedMultiplier = 1.25f),
        Upgrade("Pierce", u => u.increasePierce = true)
      };
      Engine.Load(BuildKept);
      SceneManager.AddScene("Title", () => { });
      SceneManager.AddScene("Game", BuildGame);
      SceneManager.LoadScene("Title");
    }

    void BuildKept()
    {
      GameObject.DontDestroyOnLoad(new GameObject("Main Camera").AddComponent<Camera>());
      var ui = new GameObject("UI");
      var screens = new List<UIBaseScreen>
      {
        Screen<TitleScreen>(ui, "title", "Title"),
        Set(Screen<GameScreen>(ui, "game", "Game"), ("bonusCardAsset", new VisualTreeAsset("UI/BonusCard.uxml"))),
        Set(Screen<GameOverScreen>(ui, "gameover", "GameOver"), ("levelState", levelState), ("highscoreRow", new VisualTreeAsset("UI/HighScoreRow.uxml")))
      };
      Set(ui.AddComponent<UIManager>(), ("events", events), ("startScreen", "title"), ("screens", screens));
      Set(ui.AddComponent<GameManager>(), ("events", events), ("levelState", levelState), ("audioSource", ui.AddComponent<AudioSource>()));
    }

    void BuildGame()
    {
      Set(new GameObject("LevelManager").AddComponent<LevelManager>(), ("events", events), ("upgrades", upgrades));
      var generator = Set(new GameObject("BunnyGenerator").AddComponent<BunnyGenerator>(), ("events", events));
      generator.generateBounds = new Bounds(default, new Vector3(20, 20, 0));
      generator.settings = waves;
      generator.bossSound = Clip("boss");
      generator.rabbitSound = Clip("rabbits");
      var plots = new List<FarmPlot>();
      foreach (var (x, y) in new[] { (-3, 3), (3, 3), (-3, -3), (3, -3) })
      {
        plots.Add(Place(Prefab("Plot", 0.75f), new Vector2(x, y)).AddComponent<FarmPlot>());
      }
      Set(Place(Prefab("MotherRoot", 1), Vector2.zero).AddComponent<MotherRoot>(), ("events", events), ("levelState", levelState), ("farmState", farmState), ("plots", plots));
      var farmer = Place(new GameObject("Farmer"), new Vector2(0, -2));
      var gun = Place(new GameObject("Gun"), new Vector2(0.3f, -1.6f), farmer.transform);
      gun.AddComponent<SpriteRenderer>();
      var weapon = Set(farmer.AddComponent<Weapon>(), ("shootSounds", new List<AudioClip> { Clip("shot") }));
      weapon.bulletPrefab = bullet;
      weapon.events = events;
      weapon.weaponGfx = new Sprite { name = "Gun" };
      weapon.baseValues = weaponSettings;
      Set(farmer.AddComponent<FarmerController>(), ("events", events), ("farmerSettings", farmerSettings), ("weapon", weapon), ("weaponGfxPos", gun.transform),
        ("playerBounds", new Bounds(default, new Vector3(16, 16, 0))), ("footsteps", new List<AudioClip> { Clip("step") }));
    }

    T Screen<T>(GameObject ui, string screenName, string view) where T : UIBaseScreen, new()
    {
      var go = Place(new GameObject(typeof(T).Name), Vector2.zero, ui.transform);
      go.SetActive(false);
      var document = go.AddComponent<UIDocument>();
      document.visualTreeAsset = new VisualTreeAsset($"UI/{view}.uxml");
      var screen = go.AddComponent<T>();
      screen.screenName = screenName;
      return Set(screen, ("uiDocument", document), ("events", events));
    }

    Bunny Bunny(string name, BunnySO settings)
    {
      var go = Prefab(name, 0.4f);
      var bunny = go.AddComponent<Bunny>();
      bunny.settings = settings;
      bunny.farmState = farmState;
      bunny.nomSound = Clip("nom");
      return Set(bunny, ("events", events), ("gfx", Place(new GameObject("gfx"), Vector2.zero, go.transform)), ("death", Place(new GameObject("death"), Vector2.zero, go.transform)),
        ("deathNoises", new List<AudioClip> { Clip("squeak") }), ("walkNoises", new List<AudioClip>()));
    }

    static WeaponUpgrade Upgrade(string title, Action<WeaponUpgrade> apply)
    {
      var upgrade = ScriptableObject.CreateInstance<WeaponUpgrade>();
      upgrade.title = title;
      upgrade.icon = new Sprite { name = title };
      apply(upgrade);
      return upgrade;
    }

    static GameObject Prefab(string name, float radius)
    {
      var go = new GameObject(name);
      go.AddComponent<CircleCollider2D>().radius = radius;
      return go;
    }

    static GameObject Place(GameObject go, Vector2 position, Transform parent = null)
    {
      go.transform.SetParent(parent);
      go.transform.position = position;
      return go;
    }

    static NumberRangeFloat Floats(float min, float max) => new NumberRangeFloat { min = min, max = max };

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Fills serialized fields, private ones too, as the engine does from the editor's files.
    /// </summary>
    static T Set<T>(T target, params (string name, object value)[] fields)
    {
      foreach (var (name, value) in fields)
      {
        var type = target.GetType();
        FieldInfo field;
        while ((field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null) type = type.BaseType;
        field.SetValue(target, value);
      }
      return target;
    }
  }
}
