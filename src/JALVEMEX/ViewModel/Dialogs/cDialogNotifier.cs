/*
 * Static helpers create the application's dialog windows on the UI dispatcher, show them, and pass
 * each dialog's outcome back to the caller. Each helper builds a window, takes its view model from
 * DataContext, hands the view model its input and calls ShowDialog or Show. It then reads a result
 * field from that view model. InformDialog and OfferApp own the message and offer dialogs.
 * ShowDialog routes through Dlg_ShowDialog, which switches on a dialog name to pick the window and
 * chooses which result, if any, goes back to the caller. Failures are logged, and the default
 * result for that path is returned.
 */
using System;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views.Dialogs;
using BrileDor.Base;
using JOVeF9ieGdOoZdieyk5M;

namespace JALVEMEX.ViewModel.Dialogs
{
    public class cDialogNotifier
    {
        /// <summary>
        /// OwnerWindow is optional. When it is omitted, the application's main window becomes the
        /// owner.
        /// </summary>
        internal static MessageDialogResult InformDialog(string Title, string Description, MessageDialogType MType, System.Windows.Window OwnerWindow = null)
        {
            JALVEMEX.ViewModel.Dialogs.MessageDialogViewModel s = null;
            // This value starts at None and is replaced only after ShowDialog returns inside the
            // dispatched action. The caller gets the user's choice only if the dispatcher helper
            // runs the action before it returns.
            MessageDialogResult loRes = MessageDialogResult.None;
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    if (OwnerWindow == null)
                    {
                        // The cast requires the main window to be a MainWindow. Any other type
                        // throws InvalidCastException, and if that exception reaches the catch
                        // below, it is logged and None is returned.
                        OwnerWindow = (JALVEMEX.Views.FRMS.MainWindow)System.Windows.Application.Current.MainWindow;
                    }
                    JALVEMEX.Views.Dialogs.MessageDialog frmDlg = new MessageDialog(OwnerWindow);
                    s = (JALVEMEX.ViewModel.Dialogs.MessageDialogViewModel)frmDlg.DataContext;
                    // Inform has to run before ShowDialog, because ShowDialog blocks until the
                    // dialog closes.
                    s.Inform(Title, Description, MType);
                    frmDlg.ShowDialog();
                    // After the dialog closes, the result is read from the view model field that
                    // one of its button actions wrote.
                    loRes = s.oDlgResult;
                });
                return loRes;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965444330), ex);
                return loRes;
            }
            finally
            {
                // Clearing the local only drops this method's reference to the view model and has
                // no effect on the result.
                s = null;
            }
        }
        /// <summary>
        /// This works like InformDialog, but the owner is always the main window and the caller
        /// gets a bool.
        /// </summary>
        internal static bool OfferApp(ActDisplayModelBase oDisp)
        {
            OfferAppDialogViewModel s = null;
            bool loRes = false;
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    JALVEMEX.Views.FRMS.MainWindow oWin = (JALVEMEX.Views.FRMS.MainWindow)System.Windows.Application.Current.MainWindow;
                    JALVEMEX.Views.Dialogs.OfferAppDialog frmDlg = new JALVEMEX.Views.Dialogs.OfferAppDialog(oWin);
                    s = (OfferAppDialogViewModel)frmDlg.DataContext;
                    s.SetData(oDisp);
                    frmDlg.ShowDialog();
                    // The method returns false unless bIsAccept on the view model is true after
                    // the dialog closes, or unless it fails before that point.
                    loRes = s.bIsAccept;
                });
                return loRes;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-345657051 + -1531429836) ^ -1876989879), ex);
                return loRes;
            }
            finally
            {
                s = null;
            }
        }
        /// <summary>
        /// The form that hands the answer to a callback: oOnAnswer gets the name of the button the
        /// user picked and the dialog's title.
        /// </summary>
        internal static MessageDialogResult ShowMessageDialog(string Title, string Description, MessageDialogType MType, Action<string, string> oOnAnswer)
        {
            // This call shows the dialog with the main window as owner and blocks until it closes.
            MessageDialogResult eResult = InformDialog(Title, Description, MType);
            // The callback is optional and receives the enum member's name. For example, pressing
            // Ok passes "OK", and the close button passes "None". The title goes as the second
            // argument, and the same result is also returned.
            oOnAnswer?.Invoke(eResult.ToString(), Title);
            return eResult;
        }

        /// <summary>
        /// This is the entry point for dialogs chosen by name. The dispatched action calls
        /// Dlg_ShowDialog and copies its result back into loRes. Tag is passed through unchanged as
        /// the input for whichever dialog is chosen.
        /// </summary>
        internal static eNotifierDlgResult ShowDialog(eNotifierDialogName DlgName, bool bIsModal = true, object Tag = null)
        {
            eNotifierDlgResult loRes = eNotifierDlgResult.Unknown;
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, new Action(()=>
                {
                    loRes = Dlg_ShowDialog(DlgName, bIsModal, Tag);
                }));
                return loRes;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119393997), ex);
                return loRes;
            }
        }
        /// <summary>
        /// Each case has its own try/catch, so a failure while building or showing one window is
        /// logged and the method still returns the value loRes holds at that moment, usually
        /// Unknown.
        /// </summary>
        private static eNotifierDlgResult Dlg_ShowDialog(eNotifierDialogName DlgName, bool bIsModal, object Tag)
        {
            eNotifierDlgResult loRes = eNotifierDlgResult.Unknown;
            try
            {
                switch (DlgName)
                {
                    case eNotifierDialogName.Settings:
                        JALVEMEX.Views.UC.wGeneralSettings frmGenSettings = null;
                        try
                        {
                            frmGenSettings = new JALVEMEX.Views.UC.wGeneralSettings();
                            JALVEMEX.ViewModel.UC.GenSettings.GeneralSettingsViewModel oVM = (JALVEMEX.ViewModel.UC.GenSettings.GeneralSettingsViewModel)frmGenSettings.DataContext;
                            // The settings view model receives Tag before the window appears, and
                            // the window's owner is the main window.
                            oVM.LoadAllSettings(Tag);
                            frmGenSettings.Owner = System.Windows.Application.Current.MainWindow;
                            // The Settings and AddExclusion cases use bIsModal. If it is false,
                            // Show returns at once. These two cases never assign loRes, so they
                            // always return Unknown.
                            if (bIsModal)
                            { 
                                frmGenSettings.ShowDialog();
                            }
                            else { frmGenSettings.Show(); }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(90328254 - -89201855) ^ 179432669), ex);
                        }
                        break;
                    // The exclusion window gets no input and returns no result. Its only options
                    // are whether it is modal.
                    case eNotifierDialogName.AddExclusion:
                        JALVEMEX.Views.UC.wAddExclusion frmAddExclusion = null;
                        try
                        {
                            frmAddExclusion = new JALVEMEX.Views.UC.wAddExclusion();
                            frmAddExclusion.Owner = System.Windows.Application.Current.MainWindow;
                            if (bIsModal)
                            {
                                frmAddExclusion.ShowDialog();
                            }
                            else { frmAddExclusion.Show(); }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797497415), ex);
                        }
                        finally { frmAddExclusion = null; }
                        break;
                    // The CleanNag, FixAllTrailNag and FixAllTrailNagWithPhoneNo windows are
                    // always modal and ignore bIsModal. Each returns the result its view model
                    // holds once the window closes.
                    case eNotifierDialogName.CleanNag:
                        JALVEMEX.ViewModel.NG.WindowCleanNagViewModel vmCleanNag = null;
                        try
                        {
                            JALVEMEX.Views.NG.WindowCleanNag frmCleanNag = new JALVEMEX.Views.NG.WindowCleanNag();
                            vmCleanNag = (JALVEMEX.ViewModel.NG.WindowCleanNagViewModel)frmCleanNag.DataContext;
                            frmCleanNag.Owner = System.Windows.Application.Current.MainWindow;
                            frmCleanNag.ShowDialog();
                            // This line runs only after ShowDialog returns. If anything earlier
                            // throws, loRes stays Unknown.
                            loRes = vmCleanNag.ResultType;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1733321934 ^ 1733485306), ex);
                        }
                        finally { vmCleanNag = null; }
                        break;
                    case eNotifierDialogName.FixAllTrailNag:
                        JALVEMEX.ViewModel.NG.WindowFixAllTrailNagViewModel vmFixNag = null;
                        try
                        {
                            JALVEMEX.Views.NG.WindowFixAllTrailNag frmFixNag = new JALVEMEX.Views.NG.WindowFixAllTrailNag();
                            vmFixNag = (JALVEMEX.ViewModel.NG.WindowFixAllTrailNagViewModel)frmFixNag.DataContext;
                            frmFixNag.Owner = System.Windows.Application.Current.MainWindow;
                            frmFixNag.ShowDialog();
                            loRes = vmFixNag.ResultType;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2115757375 ^ -2115593029), ex);
                        }
                        finally { vmFixNag = null; }

                        break;
                    // The DriverDetail case runs its work through the dispatcher helper a second
                    // time, so it also holds up when Dlg_ShowDialog is reached from a thread other
                    // than the UI thread.
                    case eNotifierDialogName.DriverDetail:
                        JALVEMEX.Views.FRMS.MainWindow frmDriver = null;
                        JALVEMEX.Model.UC.DriverResultItems Item = null;
                        JALVEMEX.Views.NG.WindowDriverDetail WinDriverDlg = null;
                        JALVEMEX.ViewModel.NG.WindowDriverDetailViewModel vmPnpDeviceFound = null;
                        try
                        {
                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                            {
                                //Show driver detail window
                                frmDriver = (JALVEMEX.Views.FRMS.MainWindow)System.Windows.Application.Current.MainWindow;
                                // Tag must be a DriverResultItems. A different type throws
                                // InvalidCastException, and a null Tag reaches
                                // DisplayDriverDetails as null.
                                Item = (JALVEMEX.Model.UC.DriverResultItems)Tag;

                                WinDriverDlg = new JALVEMEX.Views.NG.WindowDriverDetail();
                                vmPnpDeviceFound = (JALVEMEX.ViewModel.NG.WindowDriverDetailViewModel)WinDriverDlg.DataContext;
                                vmPnpDeviceFound.DisplayDriverDetails(Item);
                                WinDriverDlg.Owner = System.Windows.Application.Current.MainWindow;
                                WinDriverDlg.ShowDialog();
                                // The result comes from MsgBtnResult. The other modal cases read
                                // ResultType or DialogResult instead.
                                loRes = vmPnpDeviceFound.MsgBtnResult;
                            }
                            );
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2134982241 ^ 2135144771), ex);
                        }
                        finally {
                            vmPnpDeviceFound = null;
                            Item = null;
                            WinDriverDlg = null;
                        }

                        break;
                    case eNotifierDialogName.FixAllTrailNagWithPhoneNo:
                        JALVEMEX.ViewModel.NG.WindowFixAllTrailNagPhoneNoViewModel vmFixNagPhoneNo = null;
                        try
                        {
                            JALVEMEX.Views.NG.WindowFixAllTrailNagWithPhoneNo frmFixNagPhoneNo = new JALVEMEX.Views.NG.WindowFixAllTrailNagWithPhoneNo();
                            vmFixNagPhoneNo = (JALVEMEX.ViewModel.NG.WindowFixAllTrailNagPhoneNoViewModel)frmFixNagPhoneNo.DataContext;
                            frmFixNagPhoneNo.Owner = System.Windows.Application.Current.MainWindow;
                            frmFixNagPhoneNo.ShowDialog();
                            // This case reads DialogResult from its view model, whereas the other
                            // two modal cases read ResultType.
                            loRes = vmFixNagPhoneNo.DialogResult;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(266771510 >> 3 ^ 33445110), ex);
                        }
                        finally { vmFixNagPhoneNo = null; }

                        break;
                    // Unknown, Tutorial and any unlisted name open no window and return Unknown.
                    case eNotifierDialogName.Unknown:
                    case eNotifierDialogName.Tutorial:
                    default:
                        // Do nothing.
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1212814193 ^ -1212717919), ex);
            }
            // For the Settings and AddExclusion cases, for the no-op cases and for any failure,
            // this returns Unknown.
            return loRes;
        }
    }
}
