/*
 * Declares handler delegates for single-date and multi-date selection changes, with argument
 * classes that add nothing to RoutedEventArgs, and lists three selection modes.
 */
using System;
using System.Windows;

namespace JALVEMEX.Views.Controls.Calendar
{
	public delegate void SelectedDateChangedEventHandler(object sender, SelectedDateChangedEventArgs e);

	public delegate void SelectedDatesChangedEventHandler(object sender, SelectedDatesChangedEventArgs e);

	public class SelectedDateChangedEventArgs : RoutedEventArgs
	{
	}

	public class SelectedDatesChangedEventArgs : RoutedEventArgs
	{
	}

	public enum SelectionType
	{
		Single,
		Multiple,
		Week
	}
}
