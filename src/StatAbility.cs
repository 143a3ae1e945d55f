/*
 * Holds an integer stat clamped to 0..maxValue, reports each change through ValueChanged, and
 * derives its maximum from the level.
 */
using System;
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.All, refreshMin = 0.2f, refreshMax = 5f, refreshTime = 2f, preferredRefresh = PassiveAbility.RefreshType.Update)]
public abstract class StatAbility : PassiveAbility
{
	public Action<StatAbility, int> ValueChanged;

	public override void AbilityAwake()
	{
		// Set directly, because Value ignores writes while the ability is inactive.
		value = maxValue;
		base.AbilityAwake();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();

		Value = maxValue;
	}

	public int Value
	{
		get
		{
			return value;
		}

		set
		{
			if (!active)
				return;

			int oldValue = this.value;

			this.value = Mathf.Clamp(value, 0, maxValue);

			// ValueChanged receives old minus new: 80 set to 50 reports 30, and 90 set to 120 with
			// a max of 100 reports -10.
			oldValue -= this.value;

			if (ValueChanged != null)
			{
				ValueChanged(this, oldValue);
			}
		}
	}

	public int MaxValue
	{
		get
		{
			return maxValue;
		}

		set
		{
			// Player stats keep their gap to the max: 70/100 raised to 120 gives 90/120, while
			// lowering the max below the value clamps the value without an event.
			if (playerAbility)
			{
				if (value > maxValue)
				{
					int valueDif = value - maxValue;
					maxValue = value;

					Value += valueDif;
				}
				else if (Value > value)
				{
					this.value = value;
				}
			}

			maxValue = value;
		}
	}

	/// <summary>
	/// Make some actions according to current ability type
	/// </summary>
	public override void Act()
	{
		base.Act();
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();

		// Base 100, 10 per level, level 3 and multiplier 1.5 give 195.
		MaxValue = (int)((baseStats + perLevelBonus * level) * maxValueMultiplier);
	}

	public virtual void UpdateToMaxValue()
	{
		Value = maxValue;
	}

	#region Fields
	/// <summary> Base value of the stat </summary>
	[Header("Stat")]
	public int baseStats = 100;
	public int perLevelBonus = 0;
	public int maxValue = 100;
	public float maxValueMultiplier = 1f;

	/// <summary> Saved stat value </summary>
	[SerializeField]
	private int value;
	#endregion
}
