/// <summary>
/// Squads whose bot stats are saved (StatsShop).
/// </summary>
public enum BotSides
{
	PlayerBot
}
