/*
 * The player's farmer. Each frame it reads move, aim and shoot input, turns its body and weapon
 * toward the mouse in world space, moves within bounds, plays footsteps and fires once the reload
 * time has passed. Events swap the equipped weapon and apply upgrades to the weapon and move
 * speed. Input is switched off while a bonus choice is open and switched back on when an upgrade
 * arrives. Game over removes the component.
 */
using System.Collections.Generic;
using Game.Events;
using Game.Input;
using Game.Utils;
using Game.Weapons;
using UnityEngine;

namespace Game.Character
{
  public class FarmerController : MonoBehaviour
  {
    [Tooltip("this gets populated on awake"), SerializeField] 
    Camera mainCamera;
    [SerializeField]
    GameEventSO events;
    
    [Header("Farmer Setups")]
    [SerializeField]
    FarmerSettingsSO farmerSettings;
    
    [SerializeField]
    Weapon weapon;
    [SerializeField]
    Transform weaponGfxPos;

    [SerializeField]
    Bounds playerBounds;

    [Space]
    [SerializeField]
    List<AudioClip> footsteps;
    
    /// <summary>
    /// Created on first enable and reused on later enables.
    /// </summary>
    PlayerInput input;
    /// <summary>
    /// Copied from the settings in Awake, so speed upgrades multiply this copy and not the shared
    /// asset.
    /// </summary>
    float moveSpeed;

    float footstepStart;
    float lastShotTime;
    void Awake()
    {
      if (mainCamera == null)
      {
        mainCamera = Camera.main;
      }

      moveSpeed = farmerSettings.moveSpeed;
    }

    private void OnEnable()
    {
      if (input == null)
      {
        input = new PlayerInput();
      }

      input.Player.Enable();

      events.OnFarmerEquip += Events_OnFarmerEquip;
      events.OnGameOver += Events_OnGameOver;
      events.OnWeaponUpgrade += Events_OnWeaponUpgrade;
      events.OnBonusSelect += Events_OnBonusSelect;
    }

    private void OnDisable()
    {
      if(input != null)
      {
        input.Player.Disable();
      }
      
      events.OnFarmerEquip -= Events_OnFarmerEquip;
      events.OnGameOver -= Events_OnGameOver;
      events.OnWeaponUpgrade -= Events_OnWeaponUpgrade;
      events.OnBonusSelect -= Events_OnBonusSelect;
    }

    private void Events_OnBonusSelect(List<WeaponUpgrade> weaponUpgrades)
    {
      // Input stays off until Events_OnWeaponUpgrade turns it back on.
      input.Player.Disable();
    }

    void Events_OnGameOver(int score)
    {
      Destroy(this);
    }

    private void Events_OnFarmerEquip(Weapon wep)
    {
      weapon = wep;
      weaponGfxPos.GetComponent<SpriteRenderer>().sprite = wep.weaponGfx;
    }

    private void Events_OnWeaponUpgrade(WeaponUpgrade upgrade)
    {
      input.Player.Enable();

      // The flag upgrades each add one; range adds its amount; multipliers left at 1 and a range
      // of 0 are skipped.
      if (upgrade.increaseDamage)
      {
        weapon.damage++;
      }

      if(upgrade.increaseRange != 0)
      {
        weapon.range += upgrade.increaseRange;
      }

      if (upgrade.increaseSpread)
      {
        weapon.spread++;
      }

      if(upgrade.reloadMultiplier != 1)
      {
        weapon.reloadTime *= upgrade.reloadMultiplier;
      }

      if(upgrade.speedMultiplier != 1)
      {
        moveSpeed *= upgrade.speedMultiplier;
      }

      if (upgrade.increasePierce)
      {
        weapon.pierce++;
      }
    }

    void Update()
    {
      var mvmt = input.Player.Move.ReadValue<Vector2>();
      var shooting = input.Player.Shoot.IsPressed();
      var mousePos = input.Player.MousePosition.ReadValue<Vector2>();

      Vector3 mouseWorld = mainCamera.ScreenToWorldPoint(mousePos);
      Vector2 pointerDirection = (mouseWorld - transform.position);
      Vector2 gunDirection = (mouseWorld - weaponGfxPos.position);

      transform.up = pointerDirection;
      weaponGfxPos.up = gunDirection;
      Vector3 moveDir = Vector3.up * mvmt.y * moveSpeed + Vector3.right * mvmt.x * moveSpeed;

      transform.position += moveDir * Time.deltaTime;
      // The clamp returns a Vector2, so z is reset to 0 each frame.
      transform.position = playerBounds.Clamp(transform.position);

      if(footsteps != null && footsteps.Count > 0 && mvmt != Vector2.zero && footstepStart <= 0)
      {
        // Time between footsteps is 1 / (moveSpeed * 0.5); at speed 4 that is 0.5 s, so faster
        // movement gives faster steps.
        footstepStart = 1 / (moveSpeed * 0.5f);
        events.RaisePlayClip(footsteps[Random.Range(0, footsteps.Count)], 0.5f);
      }

      if(footstepStart > 0)
      {
        footstepStart -= Time.deltaTime;
      }

      // Holding shoot fires at most once for each reloadTime that passes. Because lastShotTime
      // starts at 0, no shot can fire until Time.time is greater than reloadTime.
      if (shooting && Time.time - lastShotTime > weapon.reloadTime)
      {
        lastShotTime = Time.time;
        weapon.Shoot(weaponGfxPos.position, weaponGfxPos.up);

        // A sound plays only when the weapon gives one.
        if(weapon.GetRandomShootSound(out var clip))
        {
          events.RaisePlayClip(clip, 1);
        }
      }
    }
  }
}
