using UnityEngine;

/// <summary>
/// A squad unit on the battle grid, the player's or an enemy.
/// </summary>
public class Bot : Animal
{
	/// <summary> Turn toward the path target while standing (MoveAbility) </summary>
	public bool mustLookOnTarget;
}
