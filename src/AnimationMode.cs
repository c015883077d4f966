/// <summary>
/// How a MoveTo travels along its path.
/// </summary>
public enum AnimationMode
{
	Linear
}
