/*
 * Orbits the camera rigs with the controls panel's vector, yawing camRigX and pitching camRigY,
 * and eases both back to straight ahead while the animal moves and the panel is not active.
 */
using UnityEngine;

public class RotateCamAbility : PassiveAbility
{
  public Transform camRigX;
  public Transform camRigY;

  private BaseMoveAbility moveAbility;

  public override void AbilityStart() {
    base.AbilityStart();
    moveAbility = GetAbility<BaseMoveAbility>();
  }


  public override void Act() {
    if (ControlsPanel.Instance == null) {
      return;
    }
    float move = moveAbility.moveDirection.z;
    if (!ControlsPanel.Instance.active && Mathf.Abs(move) > 0.1f) {
      camRigX.localRotation = Quaternion.Lerp(camRigX.localRotation, Quaternion.identity, Time.deltaTime * 8);
      camRigY.localRotation = Quaternion.Lerp(camRigY.localRotation, Quaternion.identity, Time.deltaTime * 8);
    }
    else {
      Vector3 vec = ControlsPanel.Instance.currentVector;
    
      camRigY.Rotate(vec.y, 0, 0);
      camRigX.Rotate(0, -vec.x, 0);
      Vector3 eulerAngles = camRigY.eulerAngles;
      // Pitch stays within 40° either side: angles above 180 are upward views clamped to 320–360,
      // the rest clamped to 0–40.
      if (eulerAngles.x > 180) {
        eulerAngles.x = Mathf.Clamp(eulerAngles.x, 320f, 360f);
      }
      else {
        eulerAngles.x = Mathf.Clamp(eulerAngles.x, 0, 40);
      }
    
      camRigY.eulerAngles = eulerAngles;
      camRigY.localEulerAngles = camRigY.localEulerAngles.XY();
    }

    
  }
}
