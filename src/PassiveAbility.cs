using UnityEngine;

/// <summary>
/// An ability that the animal acts on every frame (Update) or every physics step (FixedUpdate)
/// while it is active.
/// </summary>
public abstract class PassiveAbility : Ability
{
	public enum RefreshType
	{
		Update,
		FixedUpdate
	}

	public RefreshType type = RefreshType.Update;

	/// <summary> Time between two Act calls </summary>
	public float refreshTime
	{
		get
		{
			return type == RefreshType.FixedUpdate ? Time.fixedDeltaTime : Time.deltaTime;
		}
	}
}
