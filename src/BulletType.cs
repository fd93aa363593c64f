/// <summary>
/// The kinds a player bullet's type can hold, set by the host.
/// </summary>
public enum BulletType {
	NORMAL,
	BIG,
	CATCH,
	SPECIAL
}
