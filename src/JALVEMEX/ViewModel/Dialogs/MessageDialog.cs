/*
 * Lists the button sets a message dialog offers and the answers it can return.
 */
using System.Windows.Controls;
using JALVEMEX.Views.Controls;
using System.Windows;

namespace JALVEMEX.ViewModel.Dialogs
{
	public enum MessageDialogType
	{
		None,
		OK,
		YesNo,
		YesNoCancel,
	}
	public enum MessageDialogResult
	{
		None,
		OK,
		Cancel,
		Abort,
		Retry,
		Ignore,
		Yes,
		No,
	}
}
