using System;
using System.Linq;
using System.Windows;
using JALVEMEX.ViewModel.FRMS;

namespace BrileDor.Base
{
    /// <summary>
    /// The part of GlobalObjects that deals with the WPF user interface: the notification manager,
    /// the main view model and the open windows. Kept apart so the engine part compiles without
    /// the UI.
    /// </summary>
    public static partial class GlobalObjects
    {
        #region UI objects

        // The main window's view model; set by App.OnStartup when it is built.
        public static MainWindowViewModel CURRENT_DISPATCHER;

        #endregion

        #region Windows

        /// <summary>
        /// Ends the application; sCaller is logged as the reason.
        /// </summary>
        public static void ClosingApplication(string sCaller)
        {
            try
            {
                AppLogger.WriteLogVerbose("Closing application: {0}", sCaller);
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("GlobalObjects.ClosingApplication", ex);
            }
        }

        #endregion
    }
}
