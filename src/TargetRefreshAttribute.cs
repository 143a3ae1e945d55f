using System;

/// <summary>
/// Tells the editor how a passive ability may be refreshed, and how often.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TargetRefreshAttribute : Attribute
{
	public RefreshMask refreshType { get; set; }
	public float refreshMin { get; set; }
	public float refreshMax { get; set; }
	public float refreshTime { get; set; }
	public PassiveAbility.RefreshType preferredRefresh { get; set; }
}
