/*
 * Base for abilities that show one of totalObjects variants chosen by the index selected.
 * Non-player abilities pick a random index at start, and activation normalizes the index before
 * the subclass's Set applies it.
 */
using UnityEngine;
using System;

public abstract class CustomizeAbillity : Ability {
  public int totalObjects;

  [Header("Customize")]
  public int selected = -1;

  public override void AbilityStart() {
    if (selected < 0 && !playerAbility) {
      selected = UnityEngine.Random.Range(0, totalObjects);
    }

    base.AbilityStart();
  }

  protected override void OnActivate() {
    base.OnActivate();
    SetCustom();
  }

  public void SetCustom(int set) {
    selected = set;
    SetCustom();
  }

  public void SetCustom() {
    if (active) {
      // An index past the end wraps to 0, and a negative one draws Random.Range(0, totalObjects),
      // which gives 0 to totalObjects-1.
      if (selected >= totalObjects) {
        selected = 0;
      } else if (selected < 0) {
        selected = UnityEngine.Random.Range(0, totalObjects);
      }
      Set();
    }
  }

  protected virtual void Set() {
  }
}
