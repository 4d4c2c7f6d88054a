using System;
using System.Windows;
using BrileDor.Base;

namespace JALVEMEX.Views.Splash
{
    /// <summary>
    /// The splash shown while the main window is being built; closed from MainWindow_Loaded.
    /// </summary>
    public static class cSplash
    {
        private static Window oSplashWindow;

        public static void ShowSplashScreen()
        {
            try
            {
                oSplashWindow = new Window
                {
                    Title = GlobalObjects.GetProductNameDesc(),
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ShowInTaskbar = false,
                    Content = GlobalObjects.GetProductNameDesc()
                };
                oSplashWindow.Show();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSplash.ShowSplashScreen", ex);
            }
        }

        public static void CloseSplashScreen()
        {
            try
            {
                if (oSplashWindow != null)
                {
                    oSplashWindow.Close();
                    oSplashWindow = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSplash.CloseSplashScreen", ex);
            }
        }
    }
}
