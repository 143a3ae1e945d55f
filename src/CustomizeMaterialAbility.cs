/*
 * Applies skins as material arrays to renderers found under RootForFind, or under the animal if it
 * is unset, skipping two named renderers. Each renderer's layer is recorded at awake, so Set
 * restores those layers with the selected skin, while SetTempMaterial puts one material and one
 * layer on every renderer until Set runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Prefix("Замена скина")]
public class CustomizeMaterialAbility : CustomizeAbillity {
  [Serializable]
  public class Skin {
    public Material[] materials;
  }

  public Skin[] skins;
  
  [HideInInspector]
  public Renderer[] renderers;

  private List<int> renderersLayers;

  public Transform RootForFind;

  public override void AbilityAwake() {
    base.AbilityAwake();

    if (RootForFind) {
      renderers = RootForFind.GetComponentsInChildren<Renderer>(true).Where(renderer => !(renderer.name == "Hair1.002" || renderer.name == "MidTie.001")).ToArray();
    } else {
      renderers = animal.GetComponentsInChildren<Renderer>(true).Where(renderer => !(renderer.name == "Hair1.002" || renderer.name == "MidTie.001")).ToArray();
    }

    totalObjects = skins.Length;

    // With no skins configured, the first renderer's current materials become the only skin.
    CheckSkins();

    // The list holds one layer per non-null renderer, captured before any temporary material
    // changes it.
    renderersLayers = new List<int>();
    foreach(var renderer in renderers) {
      if (renderer) {
        renderersLayers.Add(renderer.gameObject.layer);
      }
    }
  }

  protected override void Set() {
    if (renderers == null) {
      // If Set runs before awake, the renderers are gathered first.
      AbilityAwake();
    }

    for (int j = 0; j < renderers.Length; j++) {
      if (renderers[j]) {
        renderers[j].sharedMaterials = skins[selected].materials;
        renderers[j].gameObject.layer = renderersLayers[j];
      }
    }
  }

  public void SetSelectedMaterial() {
    Set();
  }

  public void SetTempMaterial(Material material, LayerMask layer) {
    var materials = new Material[] { material };
    CheckSkins();
    for (int j = 0; j < renderers.Length; j++) {
      if (renderers[j]) {
        renderers[j].sharedMaterials = materials;
        // This turns a single-bit mask into a layer index: a mask of 256 (bit 8) gives log2 = 8.
        renderers[j].gameObject.layer = (int)Mathf.Log(layer, 2);
      }
    }
  }

  private void CheckSkins() {
    if (skins == null || skins.Length == 0) {
      if (renderers != null && renderers.Length > 0 && renderers[0] != null) {
        var skin = new Skin() { materials = renderers[0].sharedMaterials };
        skins = new Skin[] { skin };
      }
    }
  }
}
