/*
 * Swaps character models. If skins are set, only the selected skin's first animator object stays
 * active and that skin's animators become the animal's animators. Otherwise only the selected
 * entry of gameObjects is active. A non-empty skins list takes precedence in both counting and
 * applying.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Prefix("Смена модели", "Работает с GameObject или Animator")]
public class CustomizeModelAbility : CustomizeAbillity {
  [Serializable]
  public class Skin {
    public List<Animator> animators;
  }
  public List<Skin> skins = new List<Skin>();
  public List<GameObject> gameObjects = new List<GameObject>();

  public override void AbilityAwake() {
    base.AbilityAwake();
    if (skins.Count > 0) {
      totalObjects = skins.Count;
    } else if (gameObjects.Count > 0) {
      totalObjects = gameObjects.Count;
    }
  }

  protected override void Set() {
    if (skins.Count > 0) {
      for (int i = 0; i < skins.Count; i++) {
        // Each skin is toggled through the GameObject of its first animator only.
        skins[i].animators[0].gameObject.SetActive(i == selected);
      }
      // A new list is built, so later edits to the animal's list leave the skin's list unchanged.
      animal.animators = new List<Animator>(skins[selected].animators);
    } else {
      for (int i = 0; i < gameObjects.Count; i++) {
        gameObjects[i].SetActive(i == selected);
      }
    }
  }
}
