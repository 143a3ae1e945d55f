/*
 * Drives an enemy bot's turn. Act keeps attacking a reached living opponent and switches to
 * another living Hero in the trigger when the current one dies. With no reached opponent it picks
 * the nearest living player bot, attacks it if it is inside the attack trigger, and otherwise sets
 * it as the pathfinding target. CheckItem and UncheckItem are called by the two trigger colliders:
 * they track opponents and claim free waypoints, marking a claimed one by clearing its tag. Action
 * points are spent on reaching a path target and on leaving a claimed waypoint. Update slides the
 * idle bot onto its waypoint and ends the turn if a move runs too long.
 */
using UnityEngine;
using System.Linq;

public class BotControl : Ability, IItemChecker {
  public PlayerTriggerCollider triggerCollider, wayPointsTriggerCollider;
  [ReadOnly]
  public Animal otherAnimal;

  private bool isMoving = false;
  private PathFindAbility findAbility;
  private AttackAbility attack;
  [ReadOnly]
  private bool enemyReached = false;
  private Transform currWayPoint;
  private float actionStartTime;
  /// <summary>
  /// Number of seconds a move may last before Update zeroes ActionPoints.
  /// </summary>
  private float maxActionTime = 7;

  public override void AbilityAwake() {
    base.AbilityAwake();
    attack = GetAbility<AttackAbility>();

    var health = GetAbility<Health>();
    health.Death += OnDie;
    health.Damaged += OnDamaged;

    findAbility = GetAbility<PathFindAbility>();
    // Starts as reached so the pathfinder holds the bot still until Act gives it a target.
    findAbility.targetReached = true;
    findAbility.onTargetReached += OnTargetReached;
		
    animal.OnEnergyEnded += OnEnergyEnded;

    triggerCollider.AddItemChecker(this);
    wayPointsTriggerCollider.AddItemChecker(this);
  }

  public override void Act() {
    if (otherAnimal != null) {
      // If the current opponent is dead, it switches to another living Hero bot still in
      // the trigger. If there is none, enemyReached stays false and otherAnimal is cleared below.
      if (otherAnimal.GetAbility<Health>().Value <= 0) {
        enemyReached = false;
        foreach (var item in triggerCollider.collidedObjects) {
          var gotherAnimal = item.GetComponent<Animal>();
          if (gotherAnimal != null && gotherAnimal != otherAnimal && gotherAnimal.side == Animal.Side.Hero
            && gotherAnimal.GetAbility<Health>().Value > 0) {
            otherAnimal = gotherAnimal;
            LookAtReachedOtherAnimal();
            break;
          }
        }
      } else if (!enemyReached && triggerCollider.collidedObjects.Contains(otherAnimal.gameObject)) {
        LookAtReachedOtherAnimal();
      }

      if (!enemyReached) {
        otherAnimal = null;
      }
    }
		
    if(!enemyReached) {
      // The value -1 marks "no candidate yet"; real distances are never negative. Example: living
      // bots at distances 5 and then 3 leave min at 3 with the second bot chosen.
      float min = -1;
      float tMin;
      Transform minTransform = null;

      foreach(var bot in GameplayController.Instance.playerBots) {
        if(bot.GetAbility<Health>().Value > 0) {
          tMin = (animal.transform.position - bot.transform.position).magnitude;
          if (min == -1) {
            min = tMin;
            minTransform = bot.transform;
          } else if (min > tMin) {
            min = tMin;
            minTransform = bot.transform;
          }
        }
      }

      // The bot attacks only when the nearest bot is inside the attack trigger and it still has
      // action points; otherwise it walks toward that bot.
      if (minTransform != null && triggerCollider.collidedObjects.Contains(minTransform.gameObject) && animal.ActionPoints > 0) {
        otherAnimal = minTransform.GetComponent<Animal>();
        LookAtReachedOtherAnimal();
        attack.AttackAnimal(otherAnimal);
      } else {
        if (currWayPoint != null) {
          // The A* graph is rescanned while the claimed waypoint briefly carries the WayPoint tag.
          // The waypoint then returns to Untagged, its claimed state.
          currWayPoint.tag = "WayPoint";
          GameplayController.Instance.astar.Scan();
          currWayPoint.tag = "Untagged";
        }

        if (minTransform == null) {
          Debug.LogWarning("Target not found! /nPlayer bots lenth: " + GameplayController.Instance.playerBots.Length);
        }
        // minTransform can be null here. TrySearchPath skips a null target, and the maxActionTime
        // check in Update then ends the turn.
        findAbility.SetTarget(this, minTransform);
        findAbility.targetReached = false;
        isMoving = true;
        // Timestamp used by the maxActionTime check in Update.
        actionStartTime = Time.time;
      }
    } else if (animal.ActionPoints > 0) {
      // The opponent is already reached, so the bot faces it and attacks again while it has action
      // points.
      LookAtReachedOtherAnimal();
      attack.AttackAnimal(otherAnimal);

    }
  }

  /// <summary>
  /// SetTarget clears targetReached when the target changes. Setting it true afterwards makes the
  /// pathfinder hold position instead of walking into the opponent.
  /// </summary>
  private void LookAtReachedOtherAnimal() {
    findAbility.SetTarget(this, otherAnimal.transform);
    findAbility.targetReached = true;
    enemyReached = true;
  }
  
  /// <summary>
  /// With no energy left the bot stops pathing, and Update may then glide it onto its waypoint.
  /// </summary>
  private void OnEnergyEnded(Animal animal) {
    findAbility.targetReached = true;
    isMoving = false;
  }

  public void CheckItem(GameObject item, PlayerTriggerCollider _trigger) {
    var item_animal = item.GetComponent<Animal>();
    // A corpse's new collider enters the trigger too; only a living Hero bot is taken.
    if (item_animal != null && item_animal.side == Animal.Side.Hero && item_animal.GetAbility<Health>().Value > 0) {
      otherAnimal = item_animal;
      enemyReached = true;
      findAbility.targetReached = true;
      // The bot attacks at once only outside the player's turn and only if it has action points
      // left.
      if (animal.ActionPoints > 0 && !GameplayController.Instance.isPlayerTurn) {
        attack.AttackAnimal(otherAnimal);
      }
    } else if (item.layer == LayerMask.NameToLayer("Map") && _trigger == wayPointsTriggerCollider) {
      var wayPoint = item.GetComponent<WayPoint>();
      if (wayPoint.currentAnimal == null) {
        item.tag = "Untagged";
        currWayPoint = item.transform;
        wayPoint.currentAnimal = animal;
      }
    }
  }

  public void UncheckItem(GameObject item, PlayerTriggerCollider _trigger) {
    var item_animal = item.GetComponent<Animal>();
    if (item_animal != null && item_animal.side == Animal.Side.Hero) {
      enemyReached = false;
      if (item_animal == otherAnimal) {
        otherAnimal = null;
      }
    } else if (item.layer == LayerMask.NameToLayer("Map") && _trigger == wayPointsTriggerCollider) {
      var wayPoint = item.GetComponent<WayPoint>();
      if (wayPoint.currentAnimal == animal) {
        // Leaving its own claimed waypoint costs one action point, and the waypoint is tagged and
        // freed for others.
        animal.ActionPoints -= 1;
        item.tag = "WayPoint";
        item.GetComponent<WayPoint>().currentAnimal = null;
      }
    }
  }

  public void OnTargetReached() {
    isMoving = false;
    // Each completed path costs one action point.
    animal.ActionPoints -= 1;
  }

  void Update() {
    // While not pathing, the bot moves onto its claimed waypoint's position at 10 units per
    // second.
    if (!isMoving && currWayPoint != null && animal.transform.position != currWayPoint.position) {
        animal.transform.position = Vector3.MoveTowards(animal.transform.position, currWayPoint.position, 10 * Time.deltaTime);
    }

		// Example: a move started at 20 s with maxActionTime 7 zeroes action points on any frame
		// after 27 s while still moving.
		if(Time.time > actionStartTime + maxActionTime && isMoving) {
			animal.ActionPoints = 0;
		}
  }

  /// <summary>
  /// On death the claimed waypoint is released so other bots can take it.
  /// </summary>
  private void OnDie(Health health, string message) {
    if (currWayPoint == null) {
      return;
    }
    currWayPoint.tag = "WayPoint";
    currWayPoint.GetComponent<WayPoint>().currentAnimal = null;
  }

  /// <summary>
  /// The bot turns to face the damage source, which must be an Animal for this cast.
  /// </summary>
  private void OnDamaged(UnityEngine.Object source, Health health, string message) {
    findAbility.SetTarget(this, ((Animal)source).animalTransform);
    findAbility.targetReached = true;
  }
}
