using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using BrileDor.Base;
using BrileDor.DriverEngine;
using BrileDor.NagBase;
using BrileDor.Utility;
using JALVEMEX.ViewModel.FRMS;

namespace JALVEMEX
{
    /// <summary>
    /// The program's start: the WPF application that owns the main window.
    /// </summary>
    public partial class App : Application
    {
        #region Members

        // The main window, under the two names the code uses for it.
        public static JALVEMEX.Views.FRMS.MainWindow oMainWindowReference;
        public static JALVEMEX.Views.FRMS.MainWindow AppWindow;

        // The discount offered to this user, set by the main view model from the nag base.
        public static cAPPDiscount oAPPDiscount;

        // The state the main window is restored to (Normal or Maximized).
        public static WindowState oMainWindowState = WindowState.Normal;

        // The arguments this start got.
        public static List<string> LOCAL_CURR_PARAMS = new List<string>();

        #endregion

        #region Start and exit

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                base.OnStartup(e);
                LOCAL_CURR_PARAMS = e.Args.ToList();

                // A second start hands its arguments to the running copy and ends.
                if (OneInstanceController.isAppInstanceRunning())
                {
                    OneInstanceController.ShowFirstInstance(string.Join(" ", e.Args));
                    Shutdown();
                    return;
                }
                OneInstanceController.StartInstance();

                // Settings and strings are loaded before the view model reads the language.
                MainWindowViewModel.LoadApplication();

                oMainWindowReference = AppWindow = new JALVEMEX.Views.FRMS.MainWindow();
                MainWindow = AppWindow;
                MainWindowViewModel oMainWindowViewModel = new MainWindowViewModel();
                GlobalObjects.CURRENT_DISPATCHER = oMainWindowViewModel;
                AppWindow.DataContext = oMainWindowViewModel;
                AppWindow.Loaded += (sender, args) => oMainWindowViewModel.MainWindow_Loaded();
                AppWindow.SourceInitialized += (sender, args) =>
                {
                    IntPtr hWnd = new WindowInteropHelper(AppWindow).Handle;
                    oMainWindowViewModel.RegisterUSB(hWnd);
                    HwndSource.FromHwnd(hWnd).AddHook(WndProc);
                };
                AppWindow.Show();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("App.OnStartup", ex);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                // Only the copy that holds the mutex releases it.
                if (AppWindow != null)
                {
                    OneInstanceController.Stop();
                }
                base.OnExit(e);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("App.OnExit", ex);
            }
        }

        /// <summary>
        /// Hands device changes and the message of a second start to the main view model.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                MainWindowViewModel oMainWindowViewModel = (MainWindowViewModel)AppWindow.DataContext;
                if (msg == DriverClassLibrary.WM_DEVICECHANGE)
                {
                    oMainWindowViewModel.DeviceDetected(lParam);
                }
                else if (msg == NativeWin32Calls.WM_MAININSTANCESHOW)
                {
                    // The second start stored its arguments in the user registry before posting
                    // the message.
                    string sArgs = GlobalObjects.GetUserRegValue<string>(AppConstants.CONST_STARTDATA_STRING, string.Empty);
                    GlobalObjects.CURARGS_LIST = sArgs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    oMainWindowViewModel.InstaneManager_MessageReceived(GlobalObjects.CURARGS_LIST);
                    handled = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("App.WndProc", ex);
            }
            return IntPtr.Zero;
        }

        #endregion
    }
}
