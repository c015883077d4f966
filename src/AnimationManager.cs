/// <summary>
/// Runs the AnimBase animations; Main calls Update every frame. Nothing starts one, so there is
/// nothing to advance.
/// </summary>
public static class AnimationManager
{
	public static void Update()
	{
	}
}
