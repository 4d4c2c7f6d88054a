/*
 * Declares window abstractions and context-menu commands. IChildWindow and IChildWindowNested have
 * the same four members but are distinct types, so an object implementing only one cannot be
 * passed where the other is expected.
 */
using System.Windows.Controls;
using JALVEMEX.Views.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace JALVEMEX.Views.Controls
{
	public interface IChildWindow
	{
		void Close();
		bool? ShowDialog();
		/// <summary>
		/// The owner is typed as object, so the compiler does not check what kind of window is
		/// passed.
		/// </summary>
		void SetOwner(object window);
		bool? DialogResult { get; set; }
	}
	public interface IChildWindowNested
	{
		void Close();
		bool? ShowDialog();
		void SetOwner(object window);
		bool? DialogResult { get; set; }
	}
	public interface IMainWindow
	{
		void Close();
		bool? DialogResult { get; set; }
	}
	public interface IModalDialogPopup
	{
		Control HostedContent { get; set; }
		bool IsOpen { get; set; }
		string Title { get; set; }
	}
	/// <summary>
	/// None is 0 and the default, so an unset menu item reads as None.
	/// </summary>
	public enum eContextMenuItem
	{
		None,
		AppName,
		CheckForUpdate,
		RunFullScan,
		StartupBoost,
		BackupRestore,
		ChangeSettings,
		Support,
		QuitApp,
	}
}
