/*
 * Closes the dialog window passed as the command parameter after recording Continue in ResultType,
 * and sends any failure to the application logger. Whether the accept command can run follows the
 * inherited CanExecute flag.
 */
using System;
using BrileDor.Base;
using BrileDor.Settings;
using System.Security.Principal;
using System.Windows;
using JALVEMEX.ViewModel.UC;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JALVEMEX.Model;
using BrileDor.Settings;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Input;
using JALVEMEX.Model.NG;

namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Contains the logic for WindowCleanNag view
    /// </summary>
    public class WindowCleanNagViewModel : cBaseWindowModel
    {
        internal eNotifierDlgResult ResultType;

        public WindowCleanNagViewModel()
        {
        }

      

        public System.Windows.Input.ICommand AcceptCommand
        {
            get
            {
                // Each read builds a new DelegateCommand that pairs the handler with the check
                // that gates it.
                return new DelegateCommand(AcceptCommandHandler, CanExecuteCommandAccept);
            }
        }

        private void AcceptCommandHandler(object oCommandParameter)
        {
            try
            {
                // ResultType is set before the close is queued, so it already holds Continue when
                // the window closes. A parameter that is not a Window sets the result and closes
                // nothing.
                ResultType = eNotifierDlgResult.Continue;

                if (oCommandParameter is Window)
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                     {
                         ((Window)oCommandParameter).Close();
                     });

            }
            catch (Exception ex)
            {
                 GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        private bool CanExecuteCommandAccept(object oCommandParameter)
        {
            return CanExecute;
        }
        // End of ICommands
    }
}
