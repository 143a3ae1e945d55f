/// <summary>
/// Refresh types that a passive ability supports (TargetRefreshAttribute).
/// </summary>
public enum RefreshMask
{
	Update,
	FixedUpdate,
	All
}
