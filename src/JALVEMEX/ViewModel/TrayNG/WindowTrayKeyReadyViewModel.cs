/*
 * Backs a tray pop-up that offers a one-time free key. Accept records where the nag came from,
 * closes the window through CloseWindow and then shows the main app on its Overview screen.
 * FreeKeyReady opens the free key page and then closes the window. CloseWindow runs on the
 * application dispatcher: it closes the pop-up when the command parameter is a Window, and
 * otherwise calls GlobalObjects.ClosingApplication. The constructor leaves the title empty, so a
 * caller must call SetAppTitle to fill it. Every handler logs its exceptions and does not rethrow
 * them.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;

using BrileDor.Base;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Threading;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowTrayKeyReadyViewModel : cBaseNotifierModel
    {
        string _sAppTitle = ""; 
        /// <summary>
        /// Raises a change notification so the bound view updates. It stays empty until SetAppTitle
        /// runs.
        /// </summary>
        public string AppTitle
        {
            get
            {
                return _sAppTitle;
            }
            set
            {
                _sAppTitle = value;
                OnPropertyChanged("AppTitle");
            }
        }

        public WindowTrayKeyReadyViewModel()
        {
        }

        /// <summary>
        /// Each get builds a new DelegateCommand. The view is expected to pass the window as the
        /// command parameter.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(Accept);
            }
        }

        public ICommand FreeKeyReadyCommand
        {
            get
            {
                return new DelegateCommand(FreeKeyReady);
            }
        }

        private void Accept(Object oWindow)
        {
            try
            {
                // The nag source is recorded before the window closes and the main screen opens.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_OneTimeFreeKeyReady;
                CloseWindow(oWindow);
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Accept()", ex);
            }
        }

        private void FreeKeyReady(Object oWindow)
        {
            try
            {                
                // The free key page is opened before this pop-up closes; if opening it
                // throws, the pop-up stays open.
                UIGlobalObjects.OpenOneTimeFreeKeyPage();
                CloseWindow(oWindow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("LaunchJALVEMEXStandard()", ex);
            }
        }

        private void CloseWindow(Object oWindow)
        {
            try
            {
                // Window.Close must run on the thread that owns the window, so the work is sent
                // through the application dispatcher.
                cUIThread.UIThread(Application.Current.Dispatcher, (Action)delegate
                {
                    try
                    {
                        // A parameter that is not a Window, including null, takes the else branch.
                        if (oWindow is Window)
                        {
                            // The dialog result is set before Close, so it is already in place
                            // while the window is closing.
                            this._NotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)oWindow).Close();
                        }
                        else
                        {
                            GlobalObjects.ClosingApplication("WelradexEvents() - LaunchJALVEMEXStandard()");
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("CloseWindow() - UIThread", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("CloseWindow()", ex);
            }
        }

        internal void SetAppTitle()
        {
            try
            {
                // The localized format string receives the OS display name as its argument. If
                // formatting throws, the exception is logged and AppTitle keeps its previous
                // value.
                AppTitle = string.Format(StringLoader.GetString("txtWinTrayKeyReady"), GlobalObjects.oHardwareDetails.DisplayOS);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SoftwareVersion()", ex);
            }
        }
    }
}
