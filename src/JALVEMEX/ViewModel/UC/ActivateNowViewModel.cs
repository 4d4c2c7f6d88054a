/*
 * Runs license-key activation for the activation panel. The user types or pastes a key, its shape
 * is checked, and a shared BackgroundWorker installs it online off the UI thread. OnDoWork marks
 * the app busy, shortens the button caption and stores the returned serial status in the worker
 * result. OnWorkCompleted clears the key, restores the caption and chooses the follow-up dialog or
 * navigation from that status and the current registration state. AutoActivate reuses the same
 * worker with a fixed key and can hide the success dialog for one run. The other commands open the
 * money-back page or forward to the buy-now slider.
 */
using System;
using System.Reflection;
using BrileDor.Base;
using JALVEMEX.Model;
using System.ComponentModel;
using JALVEMEX.Views.UC;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.Model.UC;

using System.Text.RegularExpressions;
using JALVEMEX.UIClasses;
using System.Windows;
using System.Windows.Input;

namespace JALVEMEX.ViewModel.UC
{
    public class ActivateNowViewModel : cBaseWindowModel
    {
        #region Private Variables
        /// <summary>
        /// Bound model that holds the caption texts shown on the activation panel, such as the
        /// activate button text and the apply/upgrade label.
        /// </summary>
        private ActivateNowModel _oActivateNowModel;
        /// <summary>
        /// One worker serves both manual and automatic activation, so the DoWork and
        /// RunWorkerCompleted handlers are wired once, in the constructor.
        /// </summary>
        private BackgroundWorker bw;
        /// <summary>
        /// Control received as the ActivateNow command parameter and passed to SetBusyState when
        /// work starts and when it ends; it stays null until a non-null parameter arrives.
        /// </summary>
        private ucActivateNow _oSource = null;
        private bool IsAutoActivate = false;
        /// <summary>
        /// Fixed key string that AutoActivate sends to the worker in place of a user-entered key.
        /// </summary>
        private string _AutoActivationKey = "";
        #endregion
        #region  Properties
        public ActivateNowModel oActivateNowModel
        {
            get { return _oActivateNowModel; }
            set { _oActivateNowModel = value; }
        }
        #endregion
        #region Constructor

        public ActivateNowViewModel()
        {

            try
            {

                this.oActivateNowModel = new JALVEMEX.Model.UC.ActivateNowModel();
                resetAllControls();
                bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(OnDoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnWorkCompleted);
                _AutoActivationKey = "AUTO_ACTIVATION_KEY";
                // The label depends on the license state: an expired registration shows the
                // apply-key text, and any other state shows the upgrade-to-pro text.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    oActivateNowModel.ActivateUpgradeToPro = StringLoader.GetString("Str_ApplyLicKey");
                }
                else
                    oActivateNowModel.ActivateUpgradeToPro = StringLoader.GetString("Str_UpgradeToPro");

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// Each getter builds a fresh DelegateCommand around the matching private method, so
        /// bindings get a new instance on every read.
        /// </summary>
        public System.Windows.Input.ICommand ActivateNowCommand
        {
            get
            {

                return new DelegateCommand(ActivateNow);
            }
        }
        public System.Windows.Input.ICommand PasteFromClipBoardCommand
        {
            get
            {

                return new DelegateCommand(Paste);
            }
        }
        public System.Windows.Input.ICommand OpenMoneyBackURLCommand
        {
            get
            {
                return new DelegateCommand(OpenMoneyBackURL);
            }
        }
        public System.Windows.Input.ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(AcceptCommandExecute);
            }
        }
        #endregion

        #region Command Execution

        private void OpenMoneyBackURL(object ob)
        {
            try
            {
                UIGlobalObjects.OpenMoneyBackPage("", eDiscount.Unknown, eUtmContentType.Unknown);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        private void AcceptCommandExecute(object ob)
        {
            try
            {
                // The nag source is recorded only while it is still Default, so a source set
                // earlier in the session is kept.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.Default)
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ActivateWindow;
                BuyNowSliderCommand.Execute(ob);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        internal void resetAllControls()
        {
            try
            {
                this.ActivationKey = string.Empty;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Only a Window parameter is acted on, and it is closed through the application
        /// dispatcher; any other value is ignored.
        /// </summary>
        private void OpenActivateNowWindow(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    cUIThread.UIThread(
                                System.Windows.Application.Current.Dispatcher,
                                delegate()
                                {
                                    (oCommandParameter as Window).Close();

                                }
                              );
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        /// <summary>
        /// Public field read by OnWorkCompleted; the finally block there sets it back to true, so
        /// one suppressed success dialog does not carry over to the next activation.
        /// </summary>
        public bool IsShowSuccessMessage = true;
        public void AutoActivate(bool IsShowSuccessMessage = true)
        {
            try
            {
                this.IsShowSuccessMessage = IsShowSuccessMessage;
                IsAutoActivate = true;
                // The fixed key reaches OnDoWork as e.Argument, just as a typed key does from
                // ActivateNow.
                bw.RunWorkerAsync(_AutoActivationKey);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        private void ActivateNow(object oCommandParameter)
        {
            try
            {
                // A BackgroundWorker that is still running rejects another RunWorkerAsync call, so
                // a click during activation does nothing.
                if (bw.IsBusy != true)
                {
                    if (oCommandParameter != null)
                    {
                        // A direct cast is used, so a parameter that is not a ucActivateNow
                        // throws, and the catch below logs it.
                        _oSource = (ucActivateNow)oCommandParameter;

                    }
                    var key = this.ActivationKey;
                    // Empty and malformed keys get the same dialog, whose help text is formatted
                    // with the ValidTill date in long date form.
                    if (string.IsNullOrEmpty(key))
                    {
                        cDialogNotifier.InformDialog(StringLoader.GetString("Str_InvalidSerial"), string.Format(StringLoader.GetString("Str_InvalidSerialHelp"), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString()), MessageDialogType.OK);

                    }
                    else
                    {
                        // The key must be exactly four groups of five letters or digits joined by
                        // hyphens, in either case. For example, "abcde-12345-FGHIJ-67890" passes,
                        // while "ABCD-12345-FGHIJ-67890" or a key with a trailing space fails.
                        if (!Regex.IsMatch(key, "^([A-Z0-9]{5})-([A-Z0-9]{5})-([A-Z0-9]{5})-([A-Z0-9]{5})$", RegexOptions.IgnoreCase))
                        {
                            cDialogNotifier.InformDialog(StringLoader.GetString("Str_InvalidSerial"), string.Format(StringLoader.GetString("Str_InvalidSerialHelp"), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString()), MessageDialogType.OK);

                        }
                        else
                        {
                            bw.RunWorkerAsync(key);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        private void Paste(object ob)
        {
            try
            {
                // Convert.ToString turns a null clipboard result into an empty string, and Trim
                // removes the spaces or line breaks that often come with a copied key, so the
                // regex check in ActivateNow sees the bare key.
                this.ActivationKey = Convert.ToString(System.Windows.Clipboard.GetText()).Trim();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        #endregion
        #region Backgroundworker
        private string _ActivationKey;
        public string ActivationKey
        {
            set
            {
                _ActivationKey = value;
                // Raising the change lets the bound text box follow the value; resetAllControls
                // and OnWorkCompleted clear the key through this setter.
                OnPropertyChanged("ActivationKey");

            }
            get
            {
                return _ActivationKey;
            }
        }
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This runs on the worker thread, so the caption change below is marshalled to the
                // dispatcher rather than set directly.
                GlobalObjects.APP_BUSY = true;
                cUIThread.UIThread(
                                System.Windows.Application.Current.Dispatcher,
                                delegate()
                                {
                                    // While the request runs, the button caption is cut to at most
                                    // 50 characters.
                                    oActivateNowModel.Activate_now = UIGlobalObjects.ShortenText(StringLoader.GetString("Str_Activate_now"), 50);
                                }
                              );

                UIGlobalObjects.SetBusyState(_oSource, false);
                string key = (e.Argument as string);
                // This blocking online call is the whole of the background work; its status
                // becomes e.Result for OnWorkCompleted.
                CEnumServ.ESerialStats eStat = UIGlobalObjects.LicMWeb.InstallActivationKeyOnline(key, ePro.AppRegistrationKeyId);
                e.Result = eStat;

            }
            catch (Exception ex)
            {
                // If the call throws, e.Result is never set, so OnWorkCompleted finds it null and
                // shows no status dialog.
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
        }
        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                UIGlobalObjects.SetBusyState(_oSource, true);
                cUIThread.UIThread(
                                System.Windows.Application.Current.Dispatcher,
                                delegate()
                                {
                                    ActivationKey = "";
                                    oActivateNowModel.Activate_now = StringLoader.GetString("Str_Activate_now");
                                }
                              );
                // A null result skips the status handling, and then only the busy flag is cleared.
                if (e.Result != null)
                {
                    switch ((CEnumServ.ESerialStats)e.Result)
                    {
                        // These three statuses count as an accepted key, but what the user sees
                        // depends on the license manager's registration status afterwards.
                        case CEnumServ.ESerialStats.SerialActive:
                        case CEnumServ.ESerialStats.SerialActiveSuccess:
                        case CEnumServ.ESerialStats.ActiveSerialAlrdyUsed:
                            {
                                // When registered, the log is cleared, the success dialog appears
                                // unless suppressed, the start-menu buy-now entry and tray popup
                                // are updated, and the main window is told to switch to its
                                // activated state.
                                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                                {

                                    UIGlobalObjects.LogClear();
                                    if (IsShowSuccessMessage)
                                        cDialogNotifier.InformDialog(StringLoader.GetString("Str_Registered"), string.Format(StringLoader.GetString("Str_ProLicValidtillHelp"), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString()), MessageDialogType.OK);


                                    GlobalObjects.oHelper.UpdateStartMenuBuyNow(true);
                                    UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.TrayNotifierSTPostReg, null, true);
                                    OnCallMainWindowEvent(cEventHandler.eActivateNow.SetActivateState, null);
                                }
                                else
                                {
                                    // When still unregistered, a clean trial shows the trial
                                    // validity and opens buy-now; a trial already used on this
                                    // machine asks the user instead.
                                    if (GlobalObjects.LicManager.regDetails.IsTrailClean)
                                    {
                                        cDialogNotifier.InformDialog(StringLoader.GetString("Str_CurrentTrial"), string.Format(StringLoader.GetString("Str_TrialLicValidtillHelp"), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString()), MessageDialogType.OK);
                                        BuyNowCommand.Execute(null);
                                    }
                                    else
                                    {
                                        // Choosing Yes opens buy-now; choosing No only switches
                                        // the main window to its activate state.
                                        if (cDialogNotifier.InformDialog(StringLoader.GetString("Str_UpForCurrentMachine"), string.Format(StringLoader.GetString("Str_TrialLicAlrdyUsedHelp"), UIGlobalObjects.LicMWeb.regDetails.ValidTill.ToLongDateString()), MessageDialogType.YesNo) == MessageDialogResult.Yes)
                                        {
                                            BuyNowCommand.Execute(null);
                                        }
                                        else
                                            OnCallMainWindowEvent(cEventHandler.eActivateNow.SetActivateState, null);
                                    }
                                }
                            }
                            break;
                        // Every failure status, including no connection, gets the same
                        // invalid-serial dialog. Its help text is the phone-contact version when
                        // GetPhoneDisplayStatus is true, and the browse version otherwise.
                        case CEnumServ.ESerialStats.InvalidSerial:
                        case CEnumServ.ESerialStats.ExpiredSerial:
                        case CEnumServ.ESerialStats.PCLimitExceeded:
                        case CEnumServ.ESerialStats.SerialBlkListed:
                        case CEnumServ.ESerialStats.NoConnection:
                        case CEnumServ.ESerialStats.Unknown:
                            {
                                UIGlobalObjects.LogClear();
                                cDialogNotifier.InformDialog(StringLoader.GetString("Str_InvalidSerial"), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? "Str_InvalidActKeyContactPhoneNetFlt" : "Str_InvalidActKeyHelpBrows"), MessageDialogType.OK);
                            } break;

                    }
                }
                // Clears the busy flag that OnDoWork set at the start of the work.
                GlobalObjects.APP_BUSY = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(MethodInfo.GetCurrentMethod(), ex);
            }
            finally
            {
                // Resetting here runs after every completion, even when the handling above throws.
                IsShowSuccessMessage = true;
            }
        }
        #endregion
    }
}
