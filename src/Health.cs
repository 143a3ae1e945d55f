/*
 * Applies incoming damage to the stat's Value after first letting the animal's Dodge ability try
 * to avoid it. A hit that lands raises Damaged, spawns an effect, and either plays the hit
 * reaction or, at zero or below, runs the death sequence. Death raises Death, plays sounds, sets
 * animator death state, deactivates every ability, swaps physics colliders and counts the loss on
 * GameplayController.
 */
using System;
using System.Linq;
using UnityEngine;
[UsesAnimation("", "", UsesAnimationAttribute.MoveType.All, tag = "death")]
[UsesAnimation("", "", UsesAnimationAttribute.MoveType.All, tag = "die")]
[UsesAnimation("death", "", UsesAnimationAttribute.MoveType.All)]
[Prefix("Здоровье", null)]
public class Health : StatAbility
{
	[Header("Sounds")]
  public AudioClip[] attackedSounds;
  public AudioClip[] deathSounds;
  public AudioClip[] deathDelayedSounds;
  public GameObject[] damagedEffects;
  [Header("Health")]
  public bool fallOnGround = true;

  Dodge dodge;
  public float soundsDelay = 0.5f;
  public event Action<Health, string> Death;
  public event Action<UnityEngine.Object, Health, string> Damaged;

  public override void AbilityStart() {
    base.AbilityStart();

    // Cached once at start; TryDamage expects a Dodge ability on the same animal.
    dodge = GetAbility<Dodge>();
  }

  /// <summary>
  /// Returns false only when dodged; a landed hit returns true whether or not it kills.
  /// </summary>
  public bool TryDamage(UnityEngine.Object source, string message, int damage, bool isAttack, bool playSound = true) {
    if (dodge.TryDodge(source, message, damage, isAttack, playSound)) {
      Debug.LogWarning($"{animal.name} dodged");
      return false;
    }
    // Example: Value 10 hit for 15 leaves -5, which is not clamped and triggers Die below.
    Value -= damage;

    Debug.LogWarning($"{animal.name} getHit");
    Damaged?.Invoke(source, this, message);

    // Each hit spawns one random effect, if there are any, destroyed after 3 seconds.
    if (damagedEffects != null && damagedEffects.Length > 0) {
      GameObject.Destroy(GameObject.Instantiate(damagedEffects.RandomItem(), transform.position, Quaternion.identity), 3);
    }

    if (Value <= 0) {
      Debug.LogWarning($"{animal.name} is dead");
      Die(message);
      return true;
    }
    else {
      foreach (var anim in animal.animators) {
         anim.SetTrigger("getHit");
      }

      // The hit sound plays only for attacks, and only on a non-lethal hit; death uses
      // PlayDeathSounds instead.
      if (playSound) {
        if (isAttack) {
          if (attackedSounds != null && attackedSounds.Length > 0) {
            SoundManager.PlaySound(attackedSounds.RandomItem(), SoundManager.globalSoundsVolume);
          }
        }
      }
    }

    return true;
  }

  /// <summary>
  /// The string passed in is the hit's message, handed on to Death subscribers.
  /// </summary>
  void Die(string source) {
    Death?.Invoke(this, source);

    PlayDeathSounds();

    foreach (var anim in animal.animators) {
      anim.SetBool("dead", true);
      anim.SetTrigger("die");
    }
    // Health itself is the deactivator, so every ability of the animal, including this one, is
    // switched off.
    foreach (var ability in animal.abilities) {
      ability.AddDeactivator(this);
    }

    // Bots keep a solid body after death: a capsule with the character controller's height, center
    // and radius replaces it.
    if(animal.cc != null) {
      animal.cc.enabled = false;

      if (!playerAbility) {
        CapsuleCollider col = animal.gameObject.AddComponent<CapsuleCollider>();
        col.height = animal.cc.height;
        col.center = animal.cc.center;
        col.radius = animal.cc.radius;
      }
    }

    Destroy(animal.GetComponent<Collider>());

    Destroy(animal.rb);

    // The player's Hero bots count as allies; every other side adds to DeadEnemies.
    if (animal.side == Animal.Side.Hero) {
      GameplayController.Instance.DeadAllies++;
    }
    else {
      GameplayController.Instance.DeadEnemies++;
    }
  }

  /// <summary>
  /// Same split as the dodge sounds: player deaths play from the main camera, e.g. a 2 s delayed
  /// clip with 0.5 s delay has its source removed after 3 s; others play positioned at the animal.
  /// </summary>
  void PlayDeathSounds() {
    if (deathSounds != null && deathSounds.Length > 0) {
      if (playerAbility) {
        AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
        source.clip = deathSounds.RandomItem();
        source.volume = SoundManager.globalSoundsVolume;
        source.Play();
        GameObject.Destroy(source, source.clip.length + 0.5f);
      }
      else {
        SoundManager.PlaySound(deathSounds.RandomItem(), 1, false, animal.animalTransform);
      }
    }

    if (deathDelayedSounds != null && deathDelayedSounds.Length > 0) {
      if (playerAbility) {
        AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
        source.clip = deathDelayedSounds.RandomItem();
        source.volume = SoundManager.globalSoundsVolume;
        source.PlayDelayed(soundsDelay);
        GameObject.Destroy(source, source.clip.length + 0.5f + soundsDelay);
      }
      else {
        int soundIndex = SoundManager.PlaySound(deathDelayedSounds.RandomItem(), 1, false, animal.animalTransform);
        Audio audio = SoundManager.GetSoundAudio(soundIndex);
        audio.audioSource.PlayDelayed(soundsDelay);
      }
    }
  }
}
