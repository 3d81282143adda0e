/// <summary>
/// Lists three projectile kinds with fixed integer values, from Linear (0) to LineRenderer (2).
/// </summary>
public enum ProjectileType: int{
	Linear = 0,
	Arcing = 1,
	LineRenderer = 2,
}
