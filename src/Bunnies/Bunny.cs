/*
 * A bunny enemy that chases the nearest farm plot that is not destroyed, falling back to the
 * farm's root, and moves toward it in hops until it is within eating distance. Generate sets its
 * speed and health from its asset. StartEating plays a sound, waits, then calls Eaten on the
 * target. Hit lowers health and, at zero, raises hit and death events, swaps in the death graphics
 * and removes the bunny. Game over removes only the component.
 */
using Game.Environment;
using Game.Events;
using Game.Utils;
using Game.Weapons;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Bunnies
{
  public class Bunny : MonoBehaviour
  {
    [SerializeField]
    GameEventSO events;

    public BunnySO settings;

    public Transform currentTarget;
    public FarmState farmState;

    public float Health => currentHealth;
    
    [SerializeField]
    GameObject gfx;

    [SerializeField]
    GameObject death;
    float currentHealth;
    float speed;

    public AudioClip nomSound;
    [SerializeField]
    List<AudioClip> deathNoises;
    [SerializeField]
    List<AudioClip> walkNoises;
    /// <summary>
    /// Handle to the running Eat coroutine, kept so Hit can stop a meal when the bunny dies partway
    /// through it.
    /// </summary>
    Coroutine eatRoutine;

    /// <summary>
    /// moveCountdown and waitCountdown alternate the hop: the bunny moves until moveCountdown runs
    /// out, then pauses for waitCountdown.
    /// </summary>
    float moveCountdown;
    float waitCountdown;

    bool gameover;

    private void Start()
    {
      death?.SetActive(false);
      gfx.SetActive(true);
    }

    private void OnEnable()
    {
      events.OnGameOver += GameOver;
    }

    private void GameOver(int score)
    {
      // Destroy(this) removes only this component, so the bunny stops acting but its GameObject
      // and graphics stay in the scene.
      Destroy(this);
    }

    private void OnDisable()
    {
      events.OnGameOver -= GameOver;
    }

    public void StartEating(IEdible edible)
    {
      // The mother root can be eaten only once every plot is null or Destroyed; before that the
      // call does nothing and no coroutine starts. An empty plot list passes the All check.
      if(edible is MotherRoot root)
      {
        if(!farmState.plots.All(p =>
        {
          return (p == null || p.state == FarmPlot.FarmPlotState.Destroyed);
        }))
        {
          return;
        }
        
      }
      
      eatRoutine = StartCoroutine(Eat(edible));
    }
    IEnumerator Eat(IEdible edible)
    {
      events.RaisePlayClip(nomSound);
      yield return new WaitForSeconds(settings.eatingTime);

      // Eaten runs only after the full eatingTime; with a null edible the sound still plays and
      // nothing is eaten.
      edible?.Eaten();
    }

    public void Generate(float speedMultiplier, int healthModifier, float? sizeModifier = null)
    {
      speed = settings.speed * speedMultiplier;
      currentHealth = settings.baseHealth + healthModifier;
      // Health never starts below 1. For example, baseHealth 3 with modifier -5 gives -2, which is
      // raised to 1, so a new bunny is never already dead.
      currentHealth = Mathf.Max(1, currentHealth);

      // With no size given, the prefab's own scale is kept.
      if (sizeModifier != null)
      {
        transform.localScale = Vector3.one * sizeModifier.Value;
      }
    }

    public void FindTarget()
    {

      // Picks the nearest plot that is not destroyed, by 2D distance. FirstOrDefault gives null
      // when no such plot is left.
      currentTarget = farmState.plots.Where(p =>
      {
        return p.state != FarmPlot.FarmPlotState.Destroyed;
      })
      .OrderBy(s =>
      {
        return Vector2.Distance(transform.position, s.transform.position);
      })
      .Select(s => s.transform).FirstOrDefault();

      if (currentTarget == null && farmState.root != null)
      {
        currentTarget = farmState.root.transform;
      }
      // If there is still nothing to attack, the component removes itself so Update stops calling
      // this every frame.
      if (currentTarget == null)
      {
        Destroy(this);
      }
    }

    public void Hit(Weapon wep)
    {
      // A dead bunny ignores further hits, so the death event is raised only once.
      if (currentHealth <= 0)
      {
        return;
      }

      float damageDone = 0;
      // Reported damage is capped at the health that was left. For example, a bunny on 2 health
      // hit for 5 reports 2.
      if (wep.damage >= currentHealth)
      {
        damageDone = currentHealth;
        currentHealth = 0;
      }
      else if (wep.damage < currentHealth)
      {
        damageDone = wep.damage;
        currentHealth -= wep.damage;
      }

      events.RaiseBunnyHit(this, damageDone);

      if (currentHealth <= 0)
      {
        events.RaiseBunnyDeath(this, damageDone);

        if(eatRoutine != null)
        {
          StopCoroutine(eatRoutine);
        }

        gfx.SetActive(false);
        death?.SetActive(true);
        // The component goes at once so movement stops while the death graphics show. The
        // GameObject follows 0.5 s later.
        Destroy(this);

        events.RaisePlayClip(deathNoises.FirstAtRandom(), 0.5f);
        Destroy(gameObject, 0.5f);
      }
    }

    void Update()
    {
      // The target is looked up again when it is missing, for example after the plot it was
      // chasing has been destroyed.
      if (currentTarget == null)
      {
        FindTarget();
        if (currentTarget == null)
        {
          return;
        }
      }

      waitCountdown -= Time.deltaTime;
      // While waiting, the bunny neither turns nor moves.
      if(waitCountdown > 0)
      {
        return;
      }

      //look at target
      Vector2 targetDir = (currentTarget.position - transform.position);
      transform.up = targetDir;

      // Inside eatDistance the bunny stops but keeps facing the target. Update never starts eating
      // itself.
      if(Vector2.Distance(transform.position, currentTarget.position) < settings.eatDistance)
      {
        return;
      }

      transform.position = Vector2.MoveTowards(transform.position, currentTarget.position, speed * Time.deltaTime);

      // moveCountdown only drops on frames where the bunny moves. Both countdowns start at 0, so
      // the first move lasts one frame; after that the bunny alternates hopTime of pausing with
      // hopTime of moving.
      moveCountdown -= Time.deltaTime;
      if(moveCountdown <= 0)
      {
        waitCountdown = settings.hopTime;
        moveCountdown = settings.hopTime;
      }
    }
  }
}
