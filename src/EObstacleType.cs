/// <summary>
/// Obstacle kinds: Small is cleared by a jump, Tall by a double jump, Tunnel by ducking.
/// </summary>
public enum EObstacleType
{
	Small = 0,
	Tall,
	Tunnel,
	GolfCart,
	COUNTER
}
