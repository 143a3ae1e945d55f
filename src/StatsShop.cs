using UnityEngine;

/// <summary>
/// Saves and loads the stat levels of a bot. Each StatAbility level is kept in PlayerPrefs under
/// the side, the bot's id and the ability's type, e.g. "PlayerBot_0_Health".
/// </summary>
public static class StatsShop
{
	public static void SaveBotStats(Bot bot, string side)
	{
		foreach (StatAbility ability in bot.GetAbilities<StatAbility>())
		{
			PlayerPrefs.SetInt(StatKey(bot, side, ability), ability.level);
		}
	}

	/// <summary>
	/// A stat with no saved level keeps its current one. Each level is applied at once.
	/// </summary>
	public static void LoadBotStats(Bot bot, string side)
	{
		foreach (StatAbility ability in bot.GetAbilities<StatAbility>())
		{
			ability.level = PlayerPrefs.GetInt(StatKey(bot, side, ability), ability.level);
			ability.UpdateLevel();
		}
	}

	private static string StatKey(Bot bot, string side, StatAbility ability)
	{
		return side + "_" + bot.id + "_" + ability.GetType().Name;
	}
}
