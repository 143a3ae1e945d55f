/*
 * Rolls a percentage chance to avoid a hit; on success it raises Dodged, sets the dodge trigger on
 * every animator and, when asked, plays an immediate and a delayed sound set.
 */
using System;
using UnityEngine;

[Prefix("Уворот", null)]
public class Dodge : StatAbility
{
  [Header("Sounds")]
  public AudioClip[] dodgeSounds;
  public AudioClip[] dodgeDelayedSounds;
  public float soundsDelay = 0.5f;

  public event Action<Dodge, string> Dodged;

  public override void AbilityStart() {
    base.AbilityStart();
  }

  /// <summary>
  /// Value is read as a percent: with Value 25 a roll below 0.25 dodges, about one hit in four,
  /// while Value 0 never dodges. The source, damage and isAttack arguments do not affect the roll.
  /// </summary>
  public bool TryDodge(UnityEngine.Object source, string message, float damage, bool isAttack, bool playSound = true) {
    float perc = UnityEngine.Random.Range(0f, 1f);
    if (perc < Value / 100f) {
      Dodged?.Invoke(this, message);

      if (playSound) {
        PlaySounds();
      }
      foreach (var anim in animal.animators) {
        anim.SetTrigger("dodge");
      }
      return true;
    }
    return false;
  }

  /// <summary>
  /// For the player's own ability each clip plays from an AudioSource added to the main camera and
  /// removed 0.5 s after the clip (plus the delay) ends; other animals play through SoundManager at
  /// their transform.
  /// </summary>
  void PlaySounds() {
    if (dodgeSounds != null && dodgeSounds.Length > 0) {
      if (playerAbility) {
        AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
        source.clip = dodgeSounds.RandomItem();
        source.volume = SoundManager.globalSoundsVolume;
        source.Play();
        GameObject.Destroy(source, source.clip.length + 0.5f);
      }
      else {
        SoundManager.PlaySound(dodgeSounds.RandomItem(), 1, false, animal.animalTransform);
      }
    }
    
    if (dodgeDelayedSounds != null && dodgeDelayedSounds.Length > 0) {
      if (playerAbility) {
        AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
        source.clip = dodgeDelayedSounds.RandomItem();
        source.volume = SoundManager.globalSoundsVolume;
        source.PlayDelayed(soundsDelay);
        GameObject.Destroy(source, source.clip.length + 0.5f + soundsDelay);
      }
      else {
        // The returned index fetches the SoundManager audio entry so its source can be started
        // with PlayDelayed.
        int soundIndex = SoundManager.PlaySound(dodgeDelayedSounds.RandomItem(), 1, false, animal.animalTransform);
        Audio audio = SoundManager.GetSoundAudio(soundIndex);
        audio.audioSource.PlayDelayed(soundsDelay);
      }
    }
  }
}
