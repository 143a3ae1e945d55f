/*
 * Runs a delayed melee attack. Act starts the wind-up: it stores the start time, fires the
 * "attack" trigger on every animator of the animal, shows the fist trail and holds the movement
 * ability for the animation. Update resolves the hit once attackDelay has passed. ActAttack raises
 * Attack, then damages the stored target's Health if it is on the other side, and raises Attacked
 * when the damage lands. AttackAnimal sets that target before starting the wind-up.
 */
using UnityEngine;
using System;
using System.Linq;

[Prefix("Атака", "Attack", Ability.PrefixAttribute.PrefixType.Show), UsesAnimation("", "", UsesAnimationAttribute.MoveType.All, tag = "attack")]
public class AttackAbility : ActiveAbility {

  public Action<AttackAbility, Health> Attacked;
  public Action Attack;
  public Action<Animal> Kill;
	
  [Header("Attack")]
  public float attackDelay = 0.2f;
  public float animationDuration = 0.3f;
  public PlayerTriggerCollider trigger;
  public GameObject fistTrail;
  private BaseMoveAbility moveAbility;
  /// <summary>
  /// A value of -1 means no attack is pending. Act and Update both test for it, so a second Act
  /// during the wind-up does not restart the timer.
  /// </summary>
  private float attackStartTimer = -1;
  private Animal attackedAnimal;
  private Damage damage;
	
  [HideInInspector]
  public Coroutine showEnemiesHealthCoroutine;

  public override void AbilityAwake() {
    base.AbilityAwake();

    AddActivator(this);

    damage = GetAbility<Damage>();
    if (fistTrail != null) {
      fistTrail.SetActive(false);
    }
  }

  public override void AbilityStart() {
    base.AbilityStart();
    moveAbility = GetAbility<BaseMoveAbility>();
  }

  protected override void Update() {
    base.Update();

    // Example: with attackDelay 0.2 and a start at 10.0, the hit resolves on the first frame where
    // Time.time is at least 10.2. The timer then returns to -1.
    if (attackStartTimer >= 0 && attackStartTimer + attackDelay <= Time.time) {
      ActAttack();
      attackStartTimer = -1;
      if (fistTrail != null) {
        fistTrail.SetActive(false);
      }
    }
  }

  public void AttackAnimal(Animal target) {
    attackedAnimal = target;
    Act();
  }

  public override void Act() {
    if (attackStartTimer == -1) {
      base.Act();
      attackStartTimer = Time.time;

      animal.animators.ForEach((animator) => {
        animator.SetTrigger("attack");
      });
			
      if (fistTrail != null) {
        fistTrail.SetActive(true);
      }
    }
    // This runs on every call, including a repeat during the wind-up, so the movement hold is
    // refreshed each time.
    moveAbility.delay = animationDuration;
  }
 
  private void ActAttack() {
    if (Attack != null) {
      Attack();
    }
    if (attackedAnimal != null && animal.side != attackedAnimal.side) {
      var attackedAbility = attackedAnimal.GetAbility<Health>();
      if (attackedAbility != null) {
        var damaged = attackedAbility.TryDamage(animal, "attacked by " + animal.name, damage.RandomDamage, true);
        // Action points drop to zero after any damage attempt on a valid target, even when
        // TryDamage returns false.
        animal.ActionPoints = 0;
        if (animal.side == Animal.Side.Enemie) {
          // When an enemy strikes, the victim's ManualBotControl is pointed back at the attacker,
          // so the victim must carry that component.
          attackedAnimal.GetAbility<ManualBotControl>().CurrentEnemy = animal;
        }
        if (damaged && Attacked != null) {
          Attacked(this, attackedAbility);
        }
      } else {
        Debug.Log("There is no Health on " + attackedAnimal.name + ". Make sure everything is fine.", attackedAnimal);
      }
    }
  }
}
