/*
 * Internal mouse-button states: left or right, down or up, plus None.
 */
namespace _SCREEN_CAPTURE
{
	internal enum ButtonStatus
	{
		LeftDown,
		LeftUp,
		RightDown,
		RightUp,
		None
	}
}
