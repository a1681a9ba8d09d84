/// <summary>
/// The mob kinds, as a spawner's data names them.
/// </summary>
public enum MOBTypes {
	Zombie,
	Skeleton
}
