/// <summary>
/// The kind of enemy vehicle a chase is run against; CheckDistance picks what ends the chase by it.
/// </summary>
public enum EnemyVehicalType
{
	GreenCar,
	ATV,
	Helecopter
}
