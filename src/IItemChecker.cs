using UnityEngine;

/// <summary>
/// Gets the objects that enter and leave a PlayerTriggerCollider.
/// </summary>
public interface IItemChecker
{
	void CheckItem(GameObject item, PlayerTriggerCollider trigger);

	void UncheckItem(GameObject item, PlayerTriggerCollider trigger);
}
