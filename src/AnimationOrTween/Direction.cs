/*
 * Signed play direction: negative reverses, positive plays forward, zero toggles.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
