using System;
using System.Windows;
using System.Windows.Input;
using BrileDor.Base;
using BrileDor;
using JALVEMEX.ViewModel.Utils;
namespace JALVEMEX.ViewModel.Dialogs
{
    /// <summary>
    /// This view model is using for SystemRestoreDialog window
    /// t show title, content and command of if use click on "Ok" button.
    /// </summary>
    public class SystemRestoreDialogViewModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Check if user click accept button
        /// </summary>
        public bool IsClickOk = false;
        // this variable use for save Title
        string Title_Value = String.Empty;
        /// <summary>
        /// this is a title of message
        /// </summary>
        public string Title
        {
            get
            {
                return Title_Value;
            }
            set
            {
                Title_Value = value;
                OnPropertyChanged("Title");
            }
        }

        // this variable use for save sun title1
        string Point1_Value = String.Empty;
        /// <summary>
        /// this is a first content of message
        /// </summary>
        public string Point1
        {
            get
            {
                return Point1_Value;
            }
            set
            {
                Point1_Value = value;
                OnPropertyChanged("Point1");
            }
        }

        // this variable use for save  Point2_Value
        string Point2_Value = String.Empty;
        /// <summary>
        /// this is a second content of message
        /// </summary>
        public string Point2
        {
            get
            {
                return Point2_Value;
            }
            set
            {
                Point2_Value = value;
                OnPropertyChanged("Point2");
            }
        }

        // this variable use for save  Point3_Value
        string Point3_Value = String.Empty;
        /// <summary>
        /// this is a third content of message
        /// </summary>
        public string Point3
        {
            get
            {
                return Point3_Value;
            }
            set
            {
                Point3_Value = value;
                OnPropertyChanged("Point3");
            }
        }

        // this variable use for save  Cancel_Value
        string Cancel_Value = String.Empty;
        /// <summary>
        /// Title of Cancel button
        /// </summary>
        public string Cancel
        {
            get
            {
                return Cancel_Value;
            }
            set
            {
                Cancel_Value = value;
                OnPropertyChanged("Cancel");
            }
        }

        // this variable use for save  Ok_Value
        string Ok_Value = String.Empty;
        /// <summary>
        /// Title of Ok button
        /// </summary>
        public string Ok
        {
            get
            {
                return Ok_Value;
            }
            set
            {
                Ok_Value = value;
                OnPropertyChanged("Ok");
            }
        }
        /// <summary>
        /// Close form and return false, meanning user does not accept this function.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of this property builds a new command. Both buttons share one
                // can-execute check, so they are always enabled or disabled together.
                return new DelegateCommand(CancelWindow, ButtonsWindow_Action);
            }
        }
        /// <summary>
        /// Close form and return true, meanning user accepts this function.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new DelegateCommand(OkWindow, ButtonsWindow_Action);
            }
        }
        private void CloseWindow(object obj)
        {
            object objCloseWindow = obj;
            try
            {
                // A parameter that is not a Window, including null, is ignored. The result flag
                // has already been set by the caller of this method, whether or not anything
                // closes.
                if (objCloseWindow is Window)
                {
                    // The close is routed through the application dispatcher so it happens on the
                    // UI thread.
                    cUIThread.UIThread(Application.Current.Dispatcher, () => ((Window)objCloseWindow).Close());
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OfferToolDialog_CloseWindow", ex);
            }
        }
        private void CancelWindow(object obj)
        {
            try
            {
                // The result is set before the close is requested, so a caller reading IsClickOk
                // after the window closes sees the final choice. Cancel writes false explicitly
                // rather than relying on the initial value, so a dialog reused after an earlier Ok
                // reports the new choice.
                IsClickOk = false;
                CloseWindow(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Window_Cancel_Click", ex);
            }
        }
        private void OkWindow(object obj)
        {
            try
            {
                // The result is set to true before the close is requested, for the same reason as
                // in CancelWindow.
                IsClickOk = true;
                CloseWindow(obj);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Window_Ok_Click", ex);
            }
        }
        public SystemRestoreDialogViewModel()
        {
            try
            {
                // All dialog text comes from the string resources so it follows the chosen
                // language. If a lookup throws, the remaining properties keep their empty defaults
                // and the error is logged.
                Title = StringLoader.GetString("window_title_want_you_to_create_a_system_restore_point");
                Point1 = StringLoader.GetString("button_title_text_create_system_restore_point");
                Point2 = StringLoader.GetString("status_text_restore_point_will_allow_recover_registry_windows");
                Point3 = StringLoader.GetString("status_text_this_will_take_about_15_to_30_seconds_to_complete");
                Cancel = StringLoader.GetString("window_menu_title_AutoBackup_Cancel");
                Ok = StringLoader.GetString("window_menu_title_update_ok");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SystemRestoreDialogViewModel_Constructor", ex);
            }
        }
        private bool ButtonsWindow_Action(object obj)
        {
            // This mirrors the base class flag and adds no dialog-specific condition.
            return CanExecute;
        }
    }
}
