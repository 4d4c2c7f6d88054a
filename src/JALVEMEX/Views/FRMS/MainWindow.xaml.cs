using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using BrileDor.Base;
using JALVEMEX.ViewModel.FRMS;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewsModel.Utils;

namespace JALVEMEX.Views.FRMS
{
    /// <summary>
    /// The main window: menu, the screen host bound to ShowUserControl, the slide-dialog hosts and
    /// the in-app settings panel.
    /// </summary>
    public partial class MainWindow : Window
    {
        // Colour of the item count on the backup and restore cards (AppEsteem flow and the other).
        public const string UC_GRID_NOTISTATUSCOUNTCOLOR = "#FFFF0000";
        public const string AGV_GRID_NOTISTATUSCOUNTCOLOR = "#FFFF0000";

        /// <summary>
        /// The main window of the running application.
        /// </summary>
        public static MainWindow oMainWindow
        {
            get { return App.AppWindow; }
        }

        public MainWindow()
        {
            InitializeComponent();
            NameScope.SetNameScope(this, new SlideHostNameScope(NameScope.GetNameScope(this), new Dictionary<string, object>
            {
                { VBConversions.ToString(1556719394 + 219049097), grdSlideDialog },
                { VBConversions.ToString(1211265192 + 312061544), ccSlideDialog }
            }));
        }

        /// <summary>
        /// The window's name scope: the slide host answers the names cSliderUtils looks it up by,
        /// and every other name is found in the scope the XAML made.
        /// </summary>
        private class SlideHostNameScope : INameScope
        {
            private readonly INameScope oXamlScope;
            private readonly Dictionary<string, object> dicSlideHost;

            public SlideHostNameScope(INameScope oXamlScope, Dictionary<string, object> dicSlideHost)
            {
                this.oXamlScope = oXamlScope;
                this.dicSlideHost = dicSlideHost;
            }

            public object FindName(string name)
            {
                object oElement;
                return dicSlideHost.TryGetValue(name, out oElement) ? oElement : oXamlScope.FindName(name);
            }

            public void RegisterName(string name, object scopedElement)
            {
                oXamlScope.RegisterName(name, scopedElement);
            }

            public void UnregisterName(string name)
            {
                oXamlScope.UnregisterName(name);
            }
        }

        /// <summary>
        /// The view model animates the settings panel, so it is handed the panel.
        /// </summary>
        private void MainWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (DataContext is MainWindowViewModel)
                {
                    ((MainWindowViewModel)DataContext).SettingsGrid = SettingsGrid;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.MainWindow_DataContextChanged", ex);
            }
        }

        /// <summary>
        /// Closes every other open window (nags, notifiers) before a new one is shown, except the
        /// window named sKeepWindowName.
        /// </summary>
        public void CloseOtherNags(string sKeepWindowName = null)
        {
            try
            {
                cUIThread.UIThread(Dispatcher, () =>
                {
                    foreach (Window oWindow in Application.Current.Windows.OfType<Window>().ToList())
                    {
                        if (oWindow != this && oWindow.Name != sKeepWindowName)
                        {
                            oWindow.Close();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.CloseOtherNags", ex);
            }
        }

        /// <summary>
        /// The uninstall nag's form of the call; its flag keeps nothing more open.
        /// </summary>
        public void CloseOtherNags(bool bIsCloseAll)
        {
            CloseOtherNags();
        }

        /// <summary>
        /// Brings the main window back from the tray or the task bar.
        /// </summary>
        public void ShowMainApp()
        {
            UtilsWindows.GoToMainWindow();
        }

        /// <summary>
        /// Closes the other windows (such as the upgrader when its work ends) and shows the main
        /// window; sNotify names the caller in the log.
        /// </summary>
        public void ShowWindow(string sNotify)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("MainWindow.ShowWindow: {0}", sNotify);
                UtilsWindows.CloseAllOtherWindows(JALVEMEX.Properties.ConfigurationManagement.ScriptName.frmMain.ToString());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.ShowWindow", ex);
            }
        }

        public void WinState_Show()
        {
            try
            {
                cUIThread.UIThread(Dispatcher, () =>
                {
                    ShowInTaskbar = true;
                    Show();
                    WindowState = App.oMainWindowState;
                    Activate();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.WinState_Show", ex);
            }
        }

        public void WinState_Hide()
        {
            UtilsWindows.GoToTaskTray();
        }

        public void WinState_Restore()
        {
            try
            {
                cUIThread.UIThread(Dispatcher, () =>
                {
                    if (WindowState == WindowState.Minimized || !IsVisible)
                    {
                        WinState_Show();
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.WinState_Restore", ex);
            }
        }

        /// <summary>
        /// Brings the window in front for the action sAppBar ("settings", "schedulescan") the user
        /// asked for from the tray; bForceShow shows it even when notifications are turned off.
        /// </summary>
        public void App_Bar_Shown(string sAppBar, bool bForceShow)
        {
            try
            {
                if (bForceShow)
                {
                    cUIThread.UIThread(Dispatcher, () =>
                    {
                        Topmost = true;
                        Activate();
                        Topmost = false;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindow.App_Bar_Shown " + sAppBar, ex);
            }
        }
    }
}
