using System;
using System.Linq;
using System.Windows;
using BrileDor.Base;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Helpers shared by the tray notifiers.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// Runs when a tray notifier's close timer ends: closes every open tray window (a window
        /// whose view model is in this namespace) and stops the blinking tray icon.
        /// </summary>
        internal static void CloseAllBlinkingTray(string sPassKey)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    foreach (Window oWindow in Application.Current.Windows.OfType<Window>().Where(X => X.DataContext != null && X.DataContext.GetType().Namespace == typeof(Common).Namespace).ToList())
                    {
                        oWindow.Close();
                    }
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).StopShellTrayAnimation();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Common.CloseAllBlinkingTray", ex);
            }
        }
    }
}
