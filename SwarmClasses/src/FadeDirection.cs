/*
 * Direction of a fade; ControlResizingFader.Animate does nothing while it is None.
 */
namespace SwarmClasses
{
	public enum FadeDirection
	{
		In,
		Out,
		None
	}
}
