/*
 * Rolls an integer damage value scattered randomly within randomRange of the stat's Value.
 */
using UnityEngine;

[Prefix("Урон", null)]
public class Damage : StatAbility {
  [Header("Damage")]
  public float randomRange = 5;

  public int RandomDamage => (int) Random.Range(Value - randomRange, Value + randomRange);
}
