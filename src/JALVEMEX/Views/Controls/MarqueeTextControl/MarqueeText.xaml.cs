/*
 * Names the four directions in which marquee text can scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace JALVEMEX.Views.Controls.MarqueeTextControl
{
	public enum MarqueeType
	{
		LeftToRight,
		RightToLeft,
		TopToBottom,
		BottomToTop
	}
}
