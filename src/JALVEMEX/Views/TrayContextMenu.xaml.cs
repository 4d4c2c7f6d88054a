using System;
using System.Windows;
using System.Windows.Controls;
using BrileDor.Base;
using JALVEMEX.Views.Controls;

namespace JALVEMEX.Views
{
    /// <summary>
    /// The tray icon's right-click menu, opened at the cursor; each item raises
    /// eContextMenuItemClick with its eContextMenuItem and closes the menu.
    /// </summary>
    public partial class TrayContextMenu : Window
    {
        public event Action<eContextMenuItem> eContextMenuItemClick;

        // Set once the menu is closing, so losing focus while it closes does not close it twice.
        private bool bIsClosed;

        public TrayContextMenu(double dX, double dY)
        {
            InitializeComponent();
            btnAppName.Content = GlobalObjects.GetProductNameDesc();
            Left = dX;
            Top = dY;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                eContextMenuItem eItem = (eContextMenuItem)Enum.Parse(typeof(eContextMenuItem), (string)((Button)sender).Tag);
                bIsClosed = true;
                Close();
                eContextMenuItemClick?.Invoke(eItem);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("TrayContextMenu.MenuItem_Click", ex);
            }
        }

        private void TrayContextMenu_Deactivated(object sender, EventArgs e)
        {
            try
            {
                if (!bIsClosed)
                {
                    bIsClosed = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("TrayContextMenu.TrayContextMenu_Deactivated", ex);
            }
        }
    }
}
