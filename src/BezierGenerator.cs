/// <summary>
/// Curve data a MoveTo may carry.
/// </summary>
public class BezierGenerator
{
}
