/*
 * Moves an animal along the ground, refreshed on FixedUpdate. Act scales and clamps moveDirection,
 * Move turns it into velocity on a CharacterController or Rigidbody and yaws by moveDirection.x,
 * and FixedUpdate optionally tilts the body to the surface below. Collisions with other animals
 * are collected between steps by AnimalOnCollisionStay and consumed by CheckContactedAnimals.
 * While active it is registered among the animal's collision checkers, and on deactivation the
 * model's lean and offset are reset.
 */
using System.Collections.Generic;
using UnityEngine;

[UsesAnimation("", "", UsesAnimationAttribute.MoveType.All, tag = "surfaceMove")]
[Prefix("Классическое перемещение", "Move")]
public class MoveAbility : BaseMoveAbility
{
  [Header("Move")]
  public bool rotateToGround;
  public LayerMask layerMask;
  public bool rotateZ;

  public float zRotateAngle = 30;
  public float zRotateOffset = 2;

  public float maxMoveBackSpeed = 0.3f;
  public float maxUpCoefficient = 0.6f;
  public float gravityAddition = 0.1f;

  /// <summary>
  /// Horizontal velocity for the current step, built in Move.
  /// </summary>
  internal Vector3 totalVelocity;
  internal Vector3 trimmedVelocity;
  internal List<ContactPoint> animalsContacts;
  /// <summary>
  /// The first ray starts 0.2 above the feet along the body's down axis; if it misses, a
  /// straight-down ray is tried. The forward vector eases at rate 8 per second toward right ×
  /// normal, the slope direction under the animal, and its y is capped at maxUpCoefficient to limit
  /// how steeply it pitches up.
  /// </summary>
  protected virtual void FixedUpdate() {
    if (rotateToGround) {
      Ray ray = new Ray(animal.animalTransform.position + Vector3.up * 0.2f, -animal.animalTransform.up);
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, 10, layerMask, QueryTriggerInteraction.Ignore)) {
        Vector3 av = animal.animalTransform.forward;
        av = Vector3.Lerp(av, Vector3.Cross(animal.animalTransform.right, hit.normal).normalized, Time.deltaTime * 8);
        av.y = Mathf.Min(av.y, maxUpCoefficient);
        animal.animalTransform.LookAt(animal.animalTransform.position + av, Vector3.up);
      }
      else {
        ray.direction = Vector3.down;
        if (Physics.Raycast(ray, out hit, 10, layerMask, QueryTriggerInteraction.Ignore)) {
          Vector3 av = animal.animalTransform.up;
          av = Vector3.Lerp(av, hit.normal, Time.deltaTime * 8);
          Vector3 bv = animal.animalTransform.forward;
          bv = Vector3.Lerp(bv, Vector3.Cross(animal.animalTransform.right,hit.normal), Time.deltaTime * 8);
          bv.y = Mathf.Min(bv.y, maxUpCoefficient);
          animal.animalTransform.LookAt(animal.animalTransform.position + bv, Vector3.up);
        }
      }
    }
  }

  /// <summary>
  /// Bots follow the path finder's direction flattened to the ground plane; with no active path or
  /// with the target reached they stop and their rigidbody velocity is zeroed.
  /// </summary>
  protected override void CastBotMovement() {
    if (pathFindAbility.active && !pathFindAbility.targetReached) {
      Vector3 spd = pathFindAbility.moveDirection;
      moveDirection = spd.XZ();
    }
    else {
      moveDirection = Vector3.zero;
      animal.rb.velocity = Vector3.zero;
    }

    // Assumes the animal is a Bot. Each step turns toward the target by refreshTime * rotateSpeed
    // / 90 of the remaining rotation.
    if ((animal as Bot).mustLookOnTarget) {
      if (pathFindAbility.TargetReached) {
        if (pathFindAbility.target != null) {
          var lookPosition = pathFindAbility.target.position - transform.position;
          Quaternion rotation = Quaternion.LookRotation(lookPosition.XZ(), Vector3.up);
          animal.animalTransform.rotation = Quaternion.Lerp(animal.animalTransform.rotation, rotation, refreshTime * rotateSpeed / 90f);
        }
      }
    }
  }

  public override void Act() {
    base.Act();
    // Backing up is slowed: z of -1 becomes -0.3 with the default maxMoveBackSpeed.
    if (moveDirection.z < 0) {
      moveDirection.z *= maxMoveBackSpeed;
    }

    // Keeps diagonal input from being faster, e.g. (1, 0, 1) of length 1.41 becomes (0.71, 0,
    // 0.71).
    if (moveDirection.magnitude > 1) {
      moveDirection.Normalize();
    }
  }

  protected override void UpdateAnimator() {
    base.UpdateAnimator();

    // Eases from the animator's current moveForward, minus 0.3 while turning hard, toward z *
    // speedMultiplier; the result is used here only to drive RotateModel.
    float forward = Mathf.Lerp(animal.animators[0].GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z * speedMultiplier, Time.deltaTime * 12);
    RotateModel(forward);
  }

  protected override void Move() {
    float upModifier = 1;
    Vector3 av = animal.animalTransform.forward;
    // Going uphill slows movement by the body's tilt: tilted 30° gives 1 - 30/90 ≈ 0.67 of full
    // speed.
    if (av.y > 0) {
      upModifier = 1 - Vector3.Angle(Vector3.up, animal.animalTransform.up) / 90f;
    }
    totalVelocity = animal.animalTransform.forward.XZ().normalized * moveDirection.z * moveSpeed *
                     speedMultiplier * upModifier;
    // Trimming also clears the contacts gathered since the last step.
    trimmedVelocity = CheckContactedAnimals();

    if (animal.cc != null) {
      animal.cc.Move(totalVelocity * refreshTime);
    }
    else {
      // The rigidbody keeps its own vertical velocity and gets an extra downward push of
      // gravityAddition each step.
      animal.rb.velocity = totalVelocity + animal.rb.velocity.Y() + Vector3.down * gravityAddition;
    }

    animal.animalTransform.eulerAngles += Vector3.up * moveDirection.x * rotateSpeed * refreshTime;
  }

  /// <summary>
  /// Each contact replaces the velocity with its projection on that contact's normal, stopping once
  /// its squared length drops below 0.1.
  /// </summary>
  Vector3 CheckContactedAnimals() {
    Vector3 spd = totalVelocity;
    foreach (var contact in animalsContacts) {
      if (spd.sqrMagnitude < 0.1f) {
        break;
      }
      spd = Vector3.Project(spd, -contact.normal);
    }
    animalsContacts.Clear();
    return spd;
  }

  /// <summary>
  /// Leans the model around z in proportion to forward speed and turn input, e.g. zRotateAngle 30,
  /// forward 1 and x 1 give -30°. When the current z is above 180 the target gets +360 (330°) so
  /// the lerp does not sweep across the wrap; the lean in -180..180 then sets a sideways offset,
  /// -30 * 2/30 = -2 with the defaults.
  /// </summary>
  void RotateModel(float forward) {
    if (animal.animators[0] != null) {
      if (forward > 0) {
        if (rotateZ) {
          var tr = animal.animators[0].transform;
          float angle = -zRotateAngle * forward * moveDirection.x;
          var eulerAngles = tr.eulerAngles;
          if (eulerAngles.z > 180) {
            angle += 360;
          }
          tr.eulerAngles =
            Vector3.Lerp(tr.eulerAngles, tr.eulerAngles.XY(angle), Time.deltaTime * 4);
          float zrot = tr.eulerAngles.z;
          if (zrot > 180) {
            zrot -= 360;
          }

          zrot *= zRotateOffset / zRotateAngle;
          tr.localPosition = tr.localPosition.YZ(zrot);
        }
      }
    }
  }

  protected override void OnActivate() {
    base.OnActivate();

    animal.useGravity = true;
    foreach (var anim in animal.animators) {
      if (anim != null) {
        anim.SetInteger("moveType", 0);
      }
    }
    animal.animalTransform.eulerAngles = animal.animalTransform.eulerAngles.Y();

    // Pairs with the Remove in OnDeactivate; while registered, collisions reach
    // AnimalOnCollisionStay.
    animal.collisionCheckers.Add(this);
  }

  protected override void OnDeactivate() {
    animal.collisionCheckers.Remove(this);
    base.OnDeactivate();

    foreach (var anim in animal.animators) {
      if (anim != null) {
        var tr = anim.transform;
        tr.localRotation = Quaternion.identity;
        tr.localPosition = Vector3.zero;
      }
    }
    // Called after the model pose is cleared so the base animator update sees the reset pose.
    base.UpdateAnimator();
  }

  public override void ApplyCloudData(Animal.CloudAbilitiesData data) {
    moveSpeed = data.baseLevel;
  }

  public override void AbilityAwake() {
    // The contact list must exist before the first collision callback, so it is created before
    // base.AbilityAwake.
    animalsContacts = new List<ContactPoint>();
    type = RefreshType.FixedUpdate;
    base.AbilityAwake();
  }

  public override void AnimalOnCollisionStay(Collision col) {
    // The local animal is the other body; only Animal colliders count, and only their first
    // contact point is stored.
    var animal = col.collider.GetComponent<Animal>();
    if (animal != null) {
      animalsContacts.Add(col.contacts[0]);
    }
  }
}
