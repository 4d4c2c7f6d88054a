/*
 * A view model backs a modal message dialog. It holds the dialog's title, message, dialog type and
 * button captions, and it raises a change notification from each setter so that bound controls
 * refresh. Inform fills in the content before the window is shown. Each button command writes its
 * own MessageDialogResult into oDlgResult and then closes the window passed as its parameter, so
 * the caller reads oDlgResult after ShowDialog returns. Errors in the constructor, in Inform and
 * in the actions are logged through the application logger and are not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Input;
using JOVeF9ieGdOoZdieyk5M;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Dialogs
{
    /// <summary>
    /// Message Dialog View Model
    /// </summary>
    public class MessageDialogViewModel : BaseNotifyViewModel
    {
        // Message dialog type
        private MessageDialogType oMDType;

        /// <summary>
        /// The setter has no equality check. Assigning the same dialog type again still raises a
        /// change notification, and so does every other setter in this class.
        /// </summary>
        public MessageDialogType oMessageDialogType { get => oMDType; set { oMDType = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-916532281 + 1211006916) ^ 294640617)); } }
        
        // Title of the dialog box
        private string sTitle;

        public string Title { get => sTitle; set { sTitle = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -943732444)); } }

        // Message of the dialog box
        private string sDescription;

        public string Description { get => sDescription; set { sDescription = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1292061943 ^ 1292008483)); } }

        // Ok button text
        private string sOk;

        /// <summary>
        /// This setter raises two change notifications, so a single assignment refreshes two bound
        /// members.
        /// </summary>
        public string Ok { get => sOk; set { sOk = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631018619)); OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -418958526)); } }

        // Yes button text
        private string sYes;

        public string Yes { get => sYes; set { sYes = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1687163335 ^ 1687329109)); } }

        // No button text
        private string sNo;

        public string No { get => sNo; set { sNo = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797496637)); } }

        // Cancel button text
        private string sCancel;

        public string Cancel { get => sCancel; set { sCancel = value; OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1909236742 << 6 ^ 1932232996)); } }

        /// <summary>
        /// Within this class only the five button actions write this field, and the caller reads it
        /// after the dialog closes. A close that does not go through one of those actions leaves
        /// the value at No.
        /// </summary>
        internal MessageDialogResult oDlgResult = MessageDialogResult.No;

        /// <summary>
        /// The four button captions are looked up one after another inside a single try block. If
        /// any lookup throws, the exception is logged and the captions after it stay null.
        /// </summary>
        public MessageDialogViewModel()
        {
            try
            {
                // Load Ok/Cancel/No/Yes button texts
                Ok = StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1869263565 ^ -1450937562 ^ 957593249));
                // For example, if the Ok lookup succeeds but this lookup throws, Ok holds text
                // while Cancel, No and Yes stay null.
                Cancel = StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1991749168 ^ -1991675512));
                No = StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-631119090 ^ 631018549));
                Yes = StringLoader.GetString(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056636546));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1058543066 ^ 1058708796), ex);
            }
        }

        //--------------------------------------------------------------------------------
        // [Method]: Yes Button Command.
        //--------------------------------------------------------------------------------
        public ICommand YesCommand { get => new DelegateCommand(YesAction, YesActionCanExecute); }

        //--------------------------------------------------------------------------------
        // [Method]: No Button Command.
        //--------------------------------------------------------------------------------
        public ICommand NoCommand { get => new DelegateCommand(NoAction, NoActionCanExecute); }

        //--------------------------------------------------------------------------------
        // [Method]: Cancel Button Command.
        //--------------------------------------------------------------------------------
        public ICommand CancelCommand { get => new DelegateCommand(CancelAction, CancelActionCanExecute); }

        //--------------------------------------------------------------------------------
        // [Method]: Ok Button Command.
        //--------------------------------------------------------------------------------
        public ICommand OkCommand { get => new DelegateCommand(OkAction, OkActionCanExecute); }

        //--------------------------------------------------------------------------------
        // [Method]: Close Button Command.
        //--------------------------------------------------------------------------------
        public ICommand CloseCommand { get => new DelegateCommand(CloseAction, CloseActionCanExecute); }
 

        #region Public Messenging
        // Show information dialog.
        internal void Inform(string Title, string Description, MessageDialogType MType)
        {
            // The setters run in the order Title, Description, dialog type, and each raises its
            // own change notification. If one throws, the fields after it keep their earlier
            // values and the error is only logged.
            try
            {
                this.Title = Title;
                this.Description = Description;
                oMessageDialogType = MType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2111895334), ex);
            }
        }
        #endregion


        #region Yes Button Command

        //--------------------------------------------------------------------------------
        // [Method]: Yes button Action
        //--------------------------------------------------------------------------------
        void YesAction(object parameter)
        {
            try
            {
                // The command must receive the dialog window as its parameter. With any other
                // parameter, including null, nothing happens and oDlgResult keeps its earlier
                // value.
                if (parameter is Window)
                {
                    oDlgResult = MessageDialogResult.Yes;
                    // The result is stored before the close is requested, so it is already set
                    // when the caller reads oDlgResult after ShowDialog returns.
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>  {  ((Window)parameter).Close();   });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797496373), ex);
            }
        }
        //--------------------------------------------------------------------------------
        // [Method]: Yes button Action Can Execute
        //--------------------------------------------------------------------------------
        bool YesActionCanExecute(object parameter)
        {
            // CanExecute is not declared in this class, so it comes from the base type. All five
            // commands use this one value, which enables or disables every button together.
            return CanExecute;
        }
        #endregion

        #region No Button Command

        //--------------------------------------------------------------------------------
        // [Method]: No button Action
        //--------------------------------------------------------------------------------
        void NoAction(object parameter)
        {
            try
            {
                if (parameter is Window)
                {
                    // No is also the starting value of oDlgResult. After the dialog closes, a
                    // caller cannot tell an explicit No from a close that set nothing.
                    oDlgResult = MessageDialogResult.No;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { ((Window)parameter).Close();  });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-1445661116 + -1855670237) ^ 993732539), ex);
            }
        }
        //--------------------------------------------------------------------------------
        // [Method]: No button Action Can Execute
        //--------------------------------------------------------------------------------
        bool NoActionCanExecute(object parameter)
        {
            return CanExecute;
        }
        #endregion


        #region Cancel Button Command

        //--------------------------------------------------------------------------------
        // [Method]: Cancel button Action
        //--------------------------------------------------------------------------------
        void CancelAction(object parameter)
        {
            try
            {
                if (parameter is Window)
                {
                    // This action sets Cancel and is otherwise the same as the Yes action.
                    oDlgResult = MessageDialogResult.Cancel;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { ((Window)parameter).Close();  });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-2080475736 - 1181854556) ^ 1032732782), ex);
            }
        }
        //--------------------------------------------------------------------------------
        // [Method]: Cancel button Action Can Execute
        //--------------------------------------------------------------------------------
        bool CancelActionCanExecute(object parameter)
        {
            return CanExecute;
        }

        #endregion


        #region OK Button Command
        //--------------------------------------------------------------------------------
        // [Method]: Ok button Action
        //--------------------------------------------------------------------------------
        void OkAction(object parameter)
        {
            try
            {
                if (parameter is Window)
                {
                    // This action sets OK and is otherwise the same as the Yes action.
                    oDlgResult = MessageDialogResult.OK;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { ((Window)parameter).Close();  });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~1551738268 ^ -1551839213), ex);
            }
        }
        //--------------------------------------------------------------------------------
        // [Method]: Ok button Action Can Execute
        //--------------------------------------------------------------------------------
        bool OkActionCanExecute(object parameter)
        {
            return CanExecute;
        }
        #endregion

        #region Close Button Command
        //--------------------------------------------------------------------------------
        // [Method]: Close button Action
        //--------------------------------------------------------------------------------
        void CloseAction(object parameter)
        {
            try
            {
                if (parameter is Window)
                {
                    // The Close command is the only one that sets None. A caller can therefore
                    // tell the close button apart from the four answer buttons.
                    oDlgResult = MessageDialogResult.None;
                    cUIThread.UIThread(Application.Current.Dispatcher, () => { ((Window)parameter).Close();  });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1517665744 ^ 1517762406), ex);
            }
        }
        //--------------------------------------------------------------------------------
        // [Method]: Close button Action Can Execute
        //--------------------------------------------------------------------------------
        bool CloseActionCanExecute(object parameter)
        {
            // All five can-execute checks return the same value.
            return CanExecute;
        }
        #endregion
    }
}
