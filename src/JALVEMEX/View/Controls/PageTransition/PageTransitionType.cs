/*
 * Names nine transition styles, most with a variant that adds a fade.
 */
using System.Windows;

namespace JALVEMEX.View.Controls.PageTransition
{
	public enum PageTransitionType
	{
		Fade,
		Slide,
		SlideAndFade,
		Grow,
		GrowAndFade,
		Flip,
		FlipAndFade,
		Spin,
		SpinAndFade
	}
}
