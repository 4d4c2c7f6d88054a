/*
 * Declares the handler type and member-less routed event args for display-mode changes, plus three
 * zoom levels.
 */
using System.Windows;

namespace JALVEMEX.Views.Controls.Calendar
{
	public delegate void DisplayModeChangedEventHandler(object sender, DisplayModeChangedEventArgs e);

	public class DisplayModeChangedEventArgs : RoutedEventArgs
	{
	}

	public enum DisplayType
	{
		Month,
		Year,
		Decade,
	}
}
