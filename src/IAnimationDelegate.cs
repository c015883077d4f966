/// <summary>
/// Receiver of an AnimBase's callbacks.
/// </summary>
public interface IAnimationDelegate
{
}
