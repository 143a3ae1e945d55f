using UnityEngine;

/// <summary>
/// Cooldown widget under an ability button; shown while the ability is active.
/// </summary>
public class btnCd : MonoBehaviour
{
}
