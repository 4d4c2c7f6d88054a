/*
 * Decides which notification, nag and tray popup windows to show, and shows them through the WPF
 * dispatcher; it also downloads and runs offer installers and sends tracking requests for offers.
 * ShowStartupPopups reads the license state and trial day count and hands a popup type to
 * ShowPopup. ShowPopup checks the turn-off setting through IsNotificationTurnedOff, optionally
 * closes other nags through the main window, then builds the window, prepares its view model and
 * shows it. Several popups are launched from a new STA thread, so ShowPopup does not wait for
 * them. The realtime-monitor overload of ShowPopup keeps the recycle-bin window in fields so that
 * later events update it, and most entry points log exceptions through GlobalObjects.AppLogger
 * instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Web;
using System.Windows;
using System.Windows.Threading;
using JALVEMEX.ViewModel;
using JALVEMEX.ViewModel.NG;
using JALVEMEX.ViewModel.TrayNG;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views.NG;
using BrileDor.Base;
using BrileDor.Upgrader;
using BrileDor.Utility;
using BrileDor.Shields;
using BrileDor.StartupManager;
using BrileDor.DriverEngine;
using JALVEMEX.PS;
using System.Threading;

namespace JALVEMEX.UIClasses
{
    /// <summary>
    /// Its only state is the recycle-bin monitor window and that window's view model; everything
    /// else is read from GlobalObjects and App.oMainWindowReference on each call.
    /// </summary>
    public class cNotificationManager
    {
        /// <summary>
        /// Recycle-bin monitor window most recently opened by the realtime ShowPopup overload. It
        /// is assigned inside the dispatched delegate and reused while a window with that name is
        /// still open, so a new recycle-bin event refreshes this window instead of opening another.
        /// </summary>
        private WindowTrayRecycleBinMonitor oWindowTrayRecycleBinMonitor;

        /// <summary>
        /// View model taken from that window's DataContext. Both this field and the window field
        /// must be non-null for the reuse branch to be taken; otherwise a fresh window replaces
        /// both.
        /// </summary>
        private WindowTrayRecycleBinMonitorViewModel oWindowTrayRecycleBinMonitorViewModel;

        public enum eNagType
        {
            Trial = 0,
            Clean = 1,
            Exit = 2,
            Aboutus = 3,
            RegisterKey = 4,
            CTA = 5
        }

        /// <summary>
        /// Selects the window ShowPopup builds. Settings, Uninstall, UninstallNoPhone and Trial
        /// have no case in ShowPopup, so passing any of them returns Continue without showing
        /// anything. ShowUninstallNag opens WindowUninstall directly, without using this enum.
        /// </summary>
        public enum ePopupType
        {
            TrayNotifierDayRemaining = 0,
            TrayNotifier = 1,
            Settings = 2,
            Uninstall = 3,
            UninstallNoPhone = 4,
            TrayNotiferDis = 5,
            TrayNotifierSTPostReg = 6,
            Trial = 7,
            PPINag = 8,
            TrayNotifierNew = 9,
            TrayNotiferDiscountNew = 10,
            CenterNotifierUpgrade = 11,
            TrayNotifierMalware = 12,
            TrayNotifierJunkPrivacy = 13,
            CenterNotifierUpgradeInfo = 14,
            FreeKeyReadyNotifier = 15,
            TrayNotifierInvalidRegistry = 16,
            TrayNotifierOutdatedDriver = 17,
        }

        /// <summary>
        /// Tells FirePixelInWeb which Notifier URL to use: TrackViewUrl, TrackAcceptedUrl or
        /// NotifierUrlOnClick. The first two are requested silently; the click URL is opened
        /// through the shell instead.
        /// </summary>
        public enum eUrlType
        {
            ViewPixel = 1,
            AcceptPixel = 2,
            OpenInBrowser = 3
        }

        /// <summary>
        /// Maps the install day count to a discount tier. While registered, or on days 1 to 3, it
        /// returns Unknown; days 4 and 5 give Dis_25; day 6 onward gives Dis_50. For example,
        /// DaysInstalled 5 passes both 5 &gt; 3 and 5 &lt;= 5 and gets Dis_25, while 6 reaches the
        /// else branch and gets Dis_50. Any status other than Registered goes through the day
        /// check, not only Trial. Exceptions are swallowed without logging, and whatever tier was
        /// set so far is returned.
        /// </summary>
        public eDiscount GetDiscountStatusIfTrial()
        {
            eDiscount woDiscount = eDiscount.Unknown;

            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    return woDiscount;
                }

                //Day 4&5 show 25 % discount
                if (GlobalObjects.LicManager.regDetails.DaysInstalled > 3 && GlobalObjects.LicManager.regDetails.DaysInstalled <= 5)
                {
                    // Days 4 and 5 only; the upper bound keeps day 6 and later out of this tier.
                    woDiscount = eDiscount.Dis_25;
                }//Day 6 onwards , show 50% discount
                else if (GlobalObjects.LicManager.regDetails.DaysInstalled > 5)
                {
                    woDiscount = eDiscount.Dis_50;
                }
            }
            catch (Exception)
            {
            }

            return woDiscount;
        }

        /// <summary>
        /// Refreshes registration details, then shows a tray nag only for a trial install whose CTA
        /// status is false. Days 1 to 3 show the plain tray notifier, or the new-style notifier
        /// when bShowOtherStartupNag is true. Day 4 onward shows the discount variant, passing
        /// Dis_60 as the tag. Other registration states and a null LicManager show nothing. No
        /// exception is caught here beyond those that ShowPopup catches itself.
        /// </summary>
        public void ShowStartupPopups(Boolean bShowOtherStartupNag = false)
        {
            if (GlobalObjects.LicManager != null)
            {
                // Reloads the activation details before RegStatus and DaysInstalled are read
                // below, so that the switch works on the stored activation state.
                GlobalObjects.LicManager.GetActivationDetailsFromReg();
                switch (GlobalObjects.LicManager.regDetails.RegStatus)
                {
                    case eRegStats.Trial:
                        if (!GlobalObjects.GetCTAStatus())
                        {
                            //Day 1,2,3 , show CTA Popup
                            if (GlobalObjects.LicManager.regDetails.DaysInstalled <= 3)
                            {
                                ShowPopup(bShowOtherStartupNag ? ePopupType.TrayNotifierNew : ePopupType.TrayNotifier);
                            }  //Day 4 onwards, show discount CTA 
                            else
                            {
                                // TrayNotiferDiscountNew opens the same WindowTrayNotifierNew as
                                // TrayNotifierNew but with LoadNagSettings(true), unless the
                                // Paddle purchase branch in ShowPopup applies.
                                ShowPopup(ePopupType.TrayNotiferDiscountNew, eDiscount.Dis_60);
                            }

                        }
                        break;
                }




            }

        }

        public eNotifierDlgResult ShowNag(eNagType oNag)
        {
            eNotifierDlgResult ResultDlg = eNotifierDlgResult.Cancel;

            switch (oNag)
            {
                case eNagType.Trial:
                    break;

                case eNagType.Clean:
                    break;

                case eNagType.Exit:
                    break;

                case eNagType.Aboutus:
                    break;

                case eNagType.RegisterKey:
                    break;
                case eNagType.CTA:
                    break;
            }

            return ResultDlg;
        }

        /// <summary>
        /// Shows the popup chosen by oPopup. It returns Continue at once when there is no main
        /// window reference or when notifications are turned off for this type. The cases that
        /// start a thread return without waiting for the dialog, so the caller cannot rely on
        /// receiving the dialog's result from them. The other cases call CloseOtherNags on the
        /// calling thread and hand window creation to cUIThread with the application dispatcher.
        /// Passing IsCloseOtherNags as false leaves existing nags open.
        /// </summary>
        public eNotifierDlgResult ShowPopup(ePopupType oPopup, object tag = null, bool IsCloseOtherNags = true)
        {
            eNotifierDlgResult ReturnVal = eNotifierDlgResult.Continue;
            try
            {
                // Every branch calls CloseOtherNags on this reference when IsCloseOtherNags is
                // true, so without a main window nothing is shown.
                if (App.oMainWindowReference == null)
                {
                    return ReturnVal;
                }

                // Don't show popups if user has enabled 'Don't show or notify me'.
                if (IsNotificationTurnedOff(oPopup))
                {
                    return ReturnVal;
                }

                // Types with no case here leave the switch without any action, and Continue is
                // returned.
                switch (oPopup)
                {
                    case ePopupType.TrayNotifierDayRemaining:
                        {
                            // A separate thread runs CloseOtherNags and the dispatch away from the
                            // caller's thread; the caller carries on as soon as Start is called.
                            var oThread = new Thread(() =>
                            {
                                try
                                {
                                    if (IsCloseOtherNags)
                                    {
                                        App.oMainWindowReference.CloseOtherNags();
                                    }

                                    cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                    {
                                        // The view model is taken from DataContext before
                                        // ShowDialog, so that its oNotifierDlgResult can be read
                                        // after the modal dialog closes.
                                        var objTrayNotifierDays = new WindowTrayNotifierDays();
                                        var objTrayNotifierDaysViewModel =
                                            ((WindowTrayNotifierDaysViewModel)objTrayNotifierDays.DataContext);
                                        objTrayNotifierDays.ShowDialog();
                                        // Writes the captured ReturnVal only after the user closes
                                        // the dialog; ShowPopup has not waited for this, so the
                                        // assignment may come after the method has already
                                        // returned.
                                        ReturnVal = objTrayNotifierDaysViewModel.oNotifierDlgResult;

                                    });
                                }
                                catch (Exception Ex)
                                {
                                    // Exceptions thrown on the worker thread have to be caught
                                    // here. The outer try in ShowPopup never sees them, and in
                                    // .NET an unhandled exception on a thread ends the process.
                                    GlobalObjects.AppLogger.LogException("ShowingTrayNotifierDays", Ex);
                                }
                            });
                            // WPF requires single-threaded apartment threads for UI work, and
                            // SetApartmentState throws if it is called after the thread has
                            // started, so it must come before Start.
                            oThread.SetApartmentState(ApartmentState.STA);
                            oThread.Start();
                        }
                        break;

                    // Same thread-and-dispatch pattern as the day-remaining popup, but it
                    // dispatches through cUIThread.UIThread instead of UIThreadAsync and shows the
                    // plain WindowTrayNotifier.
                    case ePopupType.TrayNotifier:
                        {
                            //New ..
                            var oThread = new Thread(() =>
                            {
                                try
                                {
                                    if (IsCloseOtherNags)
                                    {
                                        App.oMainWindowReference.CloseOtherNags();
                                    }

                                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                    {
                                        var objTrayNotifier = new WindowTrayNotifier();
                                        var objTrayNotifierViewModel =
                                            ((WindowTrayNotifierViewModel)objTrayNotifier.DataContext);
                                        objTrayNotifier.ShowDialog();
                                        ReturnVal = objTrayNotifierViewModel.oNotifierDlgResult;

                                    });
                                }
                                catch (Exception Ex)
                                {
                                    GlobalObjects.AppLogger.LogException("ShowingWindowTrayNotifier", Ex);
                                }
                            });
                            oThread.SetApartmentState(ApartmentState.STA);
                            oThread.Start();
                        } //End
                        break;

                    case ePopupType.TrayNotiferDis:
                        {
                            // Users on the Paddle price plan who have already purchased never get
                            // this nag. They see WindowTrayActivate, and only when
                            // GetPhoneDisplayStatus is true; otherwise nothing is shown. Everyone
                            // else gets WindowTrayNotifierNew with LoadNagSettings(true).
                            if (GlobalObjects.AppActivationFlow == cEnumsAll.eActivationFlow.PaddlePricePlan && GlobalObjects.LicManager.regDetails.IsAlreadyPurchase)
                            {
                                if (GlobalObjects.GetPhoneDisplayStatus())
                                {
                                    var oThread = new Thread(() =>
                                     {
                                         try
                                         {
                                             if (IsCloseOtherNags)
                                             {
                                                 App.oMainWindowReference.CloseOtherNags();
                                             }

                                             cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                             {
                                                 var oDialog = new WindowTrayActivate();
                                                 var objDialogViewModel = ((WindowTrayActRemViewModel)oDialog.DataContext);
                                                 // Binds the view model before the modal dialog
                                                 // opens, since nothing can be bound from this thread
                                                 // while ShowDialog blocks.
                                                 objDialogViewModel.BindDataNoTime();
                                                 oDialog.ShowDialog();
                                             });
                                         }
                                         catch (Exception Ex)
                                         {
                                             GlobalObjects.AppLogger.LogException("ShowingWindowTrayActivate", Ex);
                                         }
                                     });
                                    oThread.SetApartmentState(ApartmentState.STA);
                                    oThread.Start();
                                }
                            }
                            else
                            {
                                var oThread = new Thread(() =>
                                {
                                    try
                                    {
                                        if (IsCloseOtherNags)
                                        {
                                            App.oMainWindowReference.CloseOtherNags();
                                        }

                                        cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                        {
                                            var objTrayNotifierNew = new WindowTrayNotifierNew();
                                            var objTrayNotifierViewModelNew =
                                                ((WindowTrayNotifierNewViewModel)
                                                    objTrayNotifierNew.DataContext);
                                            // The argument true here, against false in the
                                            // TrayNotifierNew case, is the only difference between
                                            // the two uses of this window.
                                            objTrayNotifierViewModelNew.LoadNagSettings(true);
                                            objTrayNotifierNew.ShowDialog();
                                            ReturnVal = objTrayNotifierViewModelNew.oNotifierDlgResult;
                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        GlobalObjects.AppLogger.LogException("ShowWindowTrayNotifierNew", Ex);
                                    }

                                });
                                oThread.SetApartmentState(ApartmentState.STA);
                                oThread.Start();
                            }
                        }
                        break;

                    // Shown modeless with Show, so no dialog result is captured and ReturnVal
                    // stays Continue. This type is also absent from IsNotificationTurnedOff, so
                    // the turn-off setting does not suppress it.
                    case ePopupType.TrayNotifierSTPostReg:
                        {
                            var oThread = new Thread(() =>
                            {
                                try
                                {
                                    if (IsCloseOtherNags)
                                    {
                                        App.oMainWindowReference.CloseOtherNags();
                                    }

                                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                    {
                                        var oStartupTouchPopUpTrayPostReg = new WindowTrayPostReg();
                                        oStartupTouchPopUpTrayPostReg.Show();
                                    });
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException("ShowingTrayPostRegNotifier", ex);
                                }

                            });
                            oThread.SetApartmentState(ApartmentState.STA);
                            oThread.Start();
                        }
                        break;

                    // No worker thread here: CloseOtherNags runs synchronously on the caller's
                    // thread before the window is dispatched. The window is forced Topmost and
                    // shown modeless after SetLastScanStatus prepares the view model.
                    case ePopupType.PPINag:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowPPINag();
                                    var oModel = ((WindowPPINagViewModel)oWindow.DataContext);
                                    oModel.SetLastScanStatus();
                                    oWindow.Topmost = true;
                                    oWindow.Show();
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException("PPINagEx", ex);
                            }
                        }
                        break;

                    case ePopupType.TrayNotifierNew:
                        {
                            var oThread = new Thread(() =>
                            {
                                try
                                {
                                    if (IsCloseOtherNags)
                                    {
                                        App.oMainWindowReference.CloseOtherNags();
                                    }

                                    cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                    {
                                        var objTrayNotifierNew = new WindowTrayNotifierNew();
                                        var objTrayNotifierViewModelNew =
                                            ((WindowTrayNotifierNewViewModel)
                                                objTrayNotifierNew.DataContext);
                                        objTrayNotifierViewModelNew.LoadNagSettings(false);
                                        objTrayNotifierNew.ShowDialog();
                                        ReturnVal = objTrayNotifierViewModelNew.oNotifierDlgResult;
                                    });
                                }
                                catch (Exception Ex)
                                {
                                    GlobalObjects.AppLogger.LogException("ShowWindowTrayNotifierNew", Ex);
                                }

                            });
                            oThread.SetApartmentState(ApartmentState.STA);
                            oThread.Start();
                        }
                        break;

                    // Same logic as TrayNotiferDis, so both types show the same windows under the
                    // same purchase and phone-display conditions.
                    case ePopupType.TrayNotiferDiscountNew:
                        {
                            if (GlobalObjects.AppActivationFlow == cEnumsAll.eActivationFlow.PaddlePricePlan && GlobalObjects.LicManager.regDetails.IsAlreadyPurchase)
                            {
                                if (GlobalObjects.GetPhoneDisplayStatus())
                                {
                                    var oThread = new Thread(() =>
                                    {
                                        try
                                        {
                                            if (IsCloseOtherNags)
                                            {
                                                App.oMainWindowReference.CloseOtherNags();
                                            }

                                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                            {
                                                var oDialog = new WindowTrayActivate();
                                                var objDialogViewModel = ((WindowTrayActRemViewModel)oDialog.DataContext);
                                                objDialogViewModel.BindDataNoTime();
                                                oDialog.ShowDialog();
                                            });
                                        }
                                        catch (Exception Ex)
                                        {
                                            GlobalObjects.AppLogger.LogException("ShowingWindowTrayActivate", Ex);
                                        }
                                    });
                                    oThread.SetApartmentState(ApartmentState.STA);
                                    oThread.Start();
                                }
                            }
                            else
                            {
                                var oThread = new Thread(() =>
                                {
                                    try
                                    {
                                        if (IsCloseOtherNags)
                                        {
                                            App.oMainWindowReference.CloseOtherNags();
                                        }

                                        cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                        {
                                            var objTrayNotifierNew = new WindowTrayNotifierNew();
                                            var objTrayNotifierViewModelNew =
                                                ((WindowTrayNotifierNewViewModel)
                                                    objTrayNotifierNew.DataContext);
                                            objTrayNotifierViewModelNew.LoadNagSettings(true);
                                            objTrayNotifierNew.ShowDialog();
                                            ReturnVal = objTrayNotifierViewModelNew.oNotifierDlgResult;
                                        });
                                    }
                                    catch (Exception Ex)
                                    {
                                        GlobalObjects.AppLogger.LogException("ShowWindowTrayNotifierNew", Ex);
                                    }

                                });
                                oThread.SetApartmentState(ApartmentState.STA);
                                oThread.Start();
                            }
                        }
                        break;

                    // This case and the ones after it share one shape. Other nags are closed on
                    // the calling thread, then UIThreadAsync builds the window, prepares its view
                    // model where needed and shows it modeless; ReturnVal stays Continue.
                    case ePopupType.CenterNotifierUpgrade:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTrialUpgradeNag();
                                    var oModel = ((WindowTrialUpgradeNagViewModel)oWindow.DataContext);
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("CenterNotifierUpgradeEx", Ex);
                            }
                        }
                        break;
                    case ePopupType.CenterNotifierUpgradeInfo:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowUpgradeInfo();
                                    var oModel = ((WindowUpgradeInfoViewModel)oWindow.DataContext);
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("CenterNotifierUpgradeInfoEx", Ex);
                            }
                        }

                        break;

                    case ePopupType.TrayNotifierMalware:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTraySecutiry();
                                    var oModel = ((WindowTraySecutiryViewModel)oWindow.DataContext);
                                    oModel.UpdateScanResultDisplay();
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("TrayNotifierMalwareEx", Ex);
                            }
                        }
                        break;

                    case ePopupType.TrayNotifierJunkPrivacy:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTrayJunkPrivacy();
                                    var oModel = ((WindowTrayJunkPrivacyViewModel)oWindow.DataContext);
                                    oModel.Initialize();
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("TrayNotifierJunkPrivacyEx", Ex);
                            }

                        }
                        break;

                    // InvalidRegistry, OutdatedDriver and FreeKeyReady are not listed in
                    // IsNotificationTurnedOff, so they appear even when notifications are turned
                    // off.
                    case ePopupType.TrayNotifierInvalidRegistry:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTrayInvalidRegistry();
                                    var oModel = ((WindowTrayInvalidRegistryViewModel)oWindow.DataContext);
                                    oModel.LoadPrePopulatedValues();
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("TrayNotifierInvalidRegistryEx", Ex);
                            }

                        }
                        break;

                    case ePopupType.TrayNotifierOutdatedDriver:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTrayOutdatedDriver();
                                    var oModel = ((WindowTrayOutdatedDriverViewModel)oWindow.DataContext);
                                    oModel.InitData();
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("TrayNotifierOutdatedDriver", Ex);
                            }

                        }
                        break;

                    case ePopupType.FreeKeyReadyNotifier:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThreadAsync(Application.Current.Dispatcher, delegate
                                {
                                    var oWindow = new WindowTrayKeyReady();
                                    var oModel = ((WindowTrayKeyReadyViewModel)oWindow.DataContext);
                                    oModel.SetAppTitle();
                                    oWindow.Show();
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("FreeKeyReadyNotifierEx", Ex);
                            }

                        }
                        break;




                }
            }
            catch (Exception Ex)
            {
                // Catches failures from the synchronous parts only: the non-threaded
                // CloseOtherNags calls and anything cUIThread throws back. Exceptions inside
                // started threads go to those threads' own catch blocks.
                GlobalObjects.AppLogger.LogException("ExceptionShowPopup", Ex);
            }

            return ReturnVal;
        }

        /// <summary>
        /// Closes other nags, logs the offer's UpgradeName and opens frmTrayNotifierWeb with the
        /// offer, its shown-count record and the smart-app nag kind. Unlike ShowPopup, it checks
        /// neither the main window reference nor the turn-off setting, and it runs on the calling
        /// thread. A null main window or offer raises an exception that is only logged.
        /// </summary>
        public void ShowOnlineNotification(Notifier oOfferUpdateDetails, NotifiyShown oNotificaionShown, cEnumsAll.eSmartAppNag SmartAppNag = cEnumsAll.eSmartAppNag.None)
        {
            try
            {
                App.oMainWindowReference.CloseOtherNags();
                GlobalObjects.AppLogger.WriteLogVerbose("Offer Name {0}", oOfferUpdateDetails.UpgradeName);
                var frmOfferTrayNotifier = new frmTrayNotifierWeb(oOfferUpdateDetails, oNotificaionShown, SmartAppNag);
                // Shown modeless, so the method returns as soon as the form appears.
                frmOfferTrayNotifier.Show();
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("OfferNotifierEx", Ex);
            }
        }

        /// <summary>
        /// Shows the uninstall dialog modally on the calling thread and returns the view model's
        /// result once it closes, or Cancel if anything throws before then. Because it creates and
        /// shows a WPF window directly, the caller must be on a thread that can host WPF UI.
        /// </summary>
        public eNotifierDlgResult ShowUninstallNag(bool IsCloseOtherNags = true)
        {
            eNotifierDlgResult ReturnVal = eNotifierDlgResult.Cancel;
            WindowUninstallViewModel objDialogViewModel = null;
            try
            {
                if (IsCloseOtherNags)
                {
                    App.oMainWindowReference.CloseOtherNags(false);
                }

                var oDialog = new WindowUninstall();
                objDialogViewModel = ((WindowUninstallViewModel)oDialog.DataContext);
                // ShowDialog blocks until the window closes, so the result read on the next line
                // is the user's choice.
                oDialog.ShowDialog();
                ReturnVal = objDialogViewModel.oNotifierDlgResult;
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("Unknown", Ex);
            }
            finally
            {
                objDialogViewModel = null;
            }
            return ReturnVal;
        }

        /// <summary>
        /// Downloads a file and, if the download reports Success and the file exists on disk, runs
        /// it with sParams prepared by GlobalObjects.PrepaireExeParam. It returns the download
        /// status, or NotStarted when an exception occurs before DownloadResumableFile returns, for
        /// example with a null sDownloadUrl. If running the file throws after a successful
        /// download, the method still returns Success, since only the download status is returned.
        /// </summary>
        public eDownloadStatus DowloadFile(string sDownloadUrl, string sDownloadDir = null, string sParams = null)
        {
            eDownloadStatus eFileStatus = eDownloadStatus.NotStarted;

            try
            {
                // A new DownloadManager is made on each call. The save path combines the name
                // taken from the URL with sDownloadDir, or with GlobalObjects.GetOffSavePath when
                // sDownloadDir is null or empty.
                var objDownloadManager = new DownloadManager();

                //Get file name from url (name at the last part of the url)
                string sFileName = "File.exe";
                if (sDownloadUrl.LastIndexOf("/") > -1)
                {
                    sFileName = Path.GetFileName(sDownloadUrl.Substring(sDownloadUrl.LastIndexOf("/") + 1));
                    if (String.IsNullOrEmpty(sFileName))
                    {
                        sFileName = "File.exe";
                    }
                }

                //Prepare path to save the download file
                string sSavePath = Path.Combine(String.IsNullOrEmpty(sDownloadDir) ? GlobalObjects.GetOffSavePath() : sDownloadDir, sFileName);


                //Prepare Downloadableobject
                var oDownloadable = new cUpgrade
                {
                    LocalSavePath = sSavePath,
                    UpgradeUrl = sDownloadUrl,
                    ExeParams = sParams
                };


                //Actual Download
                eFileStatus = objDownloadManager.DownloadResumableFile(oDownloadable, false, false);


                //If success
                if (eFileStatus == eDownloadStatus.Success && File.Exists(oDownloadable.LocalSavePath))
                {
                    // Runs the file only after both a Success status and the file's presence on
                    // disk are confirmed. ExeParams passes through PrepaireExeParam before it
                    // reaches RunProcess.
                    GlobalObjects.oHelper.RunProcess(oDownloadable.LocalSavePath, GlobalObjects.PrepaireExeParam(oDownloadable.ExeParams), true, true, true);
                }
                else
                {
                    // Logged for any status other than Success as well as for a missing file, so
                    // this message also covers failed downloads.
                    GlobalObjects.AppLogger.WriteLogVerbose("DownloadManager: File not found after download", sDownloadUrl);
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("DownloadManager", Ex);
            }


            return eFileStatus;
        }

        /// <summary>
        /// Overload for offers. It points the offer's UpgradeUrl at NotifierUrlOnClick and derives
        /// the file name the same way as the string overload, but falls back to setup.exe. It
        /// always saves under GetOffSavePath, then downloads and runs the file. The Notifier is
        /// modified in place, so the caller's object keeps the new UpgradeUrl and LocalSavePath
        /// afterward. Nothing is returned, and failures are only logged, labeled with the click
        /// URL.
        /// </summary>
        public void DowloadFile(Notifier _Offer, bool trackview = true, bool trackaccept = true)
        {
            DownloadManager objDownloadManager = null;
            try
            {
                objDownloadManager = new DownloadManager();

                // Must come before the name parsing and the download, since both read UpgradeUrl.
                _Offer.UpgradeUrl = _Offer.NotifierUrlOnClick;
                var name = "setup.exe";
                if (_Offer.UpgradeUrl.LastIndexOf("/") > -1)
                {
                    name = Path.GetFileName(_Offer.UpgradeUrl.Substring(_Offer.UpgradeUrl.LastIndexOf("/") + 1));
                    if (String.IsNullOrEmpty(name))
                    {
                        name = "setup.exe";
                    }
                }

                _Offer.LocalSavePath = Path.Combine(GlobalObjects.GetOffSavePath(), name);

                GlobalObjects.AppLogger.WriteLogVerbose("Offer Name {0}", _Offer.NotifierUrlOnClick);

                // The Notifier itself is passed as the downloadable item, carrying UpgradeUrl,
                // LocalSavePath and ExeParams.
                var eFileStatus = objDownloadManager.DownloadResumableFile(_Offer, false, false);

                if (eFileStatus == eDownloadStatus.Success && File.Exists(_Offer.LocalSavePath))
                {

                    GlobalObjects.oHelper.RunProcess(_Offer.LocalSavePath,
                      GlobalObjects.PrepaireExeParam(_Offer.ExeParams), true, true, true);
                }
                else
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("DownloadManager: File not found after download", _Offer.NotifierUrlOnClick);
                }
            }
            catch (Exception oEx)
            {
                GlobalObjects.AppLogger.LogException(_Offer.NotifierUrlOnClick, oEx);
            }
            finally
            {
                objDownloadManager = null;
            }
        }

        /// <summary>
        /// Sends one of an offer's tracking URLs, or opens its click URL through the shell. It can
        /// append query parameters built from the buy-now URL plus an Offering count. It returns
        /// without logging for a null offer or when the chosen URL is empty.
        /// </summary>
        public void FirePixelInWeb(Notifier _Offer, NotifiyShown _oOfferShown, eUrlType nType)
        {
            var sUrl = "";
            // Defaults to 1 when no NotifiyShown record is supplied; otherwise the recorded
            // NoOfTimesShown is sent as Offering.
            int iOfferDisp = 1;
            bool isRSAPopup = false;

            try
            {
                if (_Offer == null) { return; }

                if (_oOfferShown != null)
                {
                    iOfferDisp = _oOfferShown.NoOfTimesShown;
                }

                if (nType == eUrlType.ViewPixel)
                {
                    if (String.IsNullOrEmpty(_Offer.TrackViewUrl)) { return; }
                    sUrl = _Offer.TrackViewUrl;
                }
                else if (nType == eUrlType.AcceptPixel)
                {
                    if (String.IsNullOrEmpty(_Offer.TrackAcceptedUrl)) { return; }
                    sUrl = _Offer.TrackAcceptedUrl;
                }
                else if (nType == eUrlType.OpenInBrowser)
                {
                    if (String.IsNullOrEmpty(_Offer.NotifierUrlOnClick)) { return; }
                    sUrl = _Offer.NotifierUrlOnClick;
                    // Marks the browser path: parameters are appended without encoding, and the
                    // URL is handed to the shell instead of being requested.
                    isRSAPopup = true;
                }

                // Append notifier params if flag set
                if (_Offer.AppendParams ?? true)
                {
                    // Reached when AppendParams is true or null; only an explicit false skips the
                    // parameters.
                    var sURLTemp = sUrl;
                    // Builds the buy-now URL with source helppopup, adds Offering, keeps only the
                    // query without its leading '?', and blanks the source value. If the query
                    // were ?x=1&source=helppopup&Offering=3, the result would be
                    // x=1&source=&Offering=3. The replace only matches when source is not the
                    // first parameter, because it looks for the '&' in front of it.
                    var sParams = new Uri(GlobalObjects.BuildUrl(GlobalObjects.GetURLBuyNow(), false, null, "helppopup", "", true, ""))
                        .AddQuery("Offering", iOfferDisp.ToString()).Query.Substring(1).Replace("&source=helppopup", "&source=");

                    if (!isRSAPopup)
                    {
                        // For tracking requests, the whole parameter string is URL-encoded into
                        // one value, so x=1&source=&Offering=3 becomes
                        // x%3d1%26source%3d%26Offering%3d3. The browser path keeps the string
                        // readable.
                        sParams = HttpUtility.UrlEncode(sParams);
                    }

                    // Appended with no separator, so the stored tracking or click URL must already
                    // end with the '?', '&' or 'name=' that the parameters should follow.
                    sUrl = sURLTemp + sParams;

                }

                if (!isRSAPopup)
                {
                    // Sends a GET and discards the body, since reaching the server is all that
                    // counts. An error status makes GetResponse throw a WebException, which lands
                    // in the catch and is logged with the URL.
                    var objWebResponse = ((HttpWebResponse)(WebRequest.Create(sUrl).GetResponse()));
                    var objResponseStream = objWebResponse.GetResponseStream();
                    objResponseStream.Dispose();
                }
                else
                {
                    // Process.Start with a URL opens it through the shell's default handler for
                    // that scheme.
                    Process.Start(sUrl);
                }

                // Logged only when neither the request nor the shell launch threw.
                GlobalObjects.AppLogger.WriteLogVerbose("Fired pixel {0} URL: {1}", nType, sUrl);
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException(String.Format("Firing Pixel to URL {0}", sUrl), Ex);
            }
        }

        /// <summary>
        /// Realtime-monitor overload. It shows a modeless tray window for a startup item, an
        /// application event log entry, a recycle-bin item or a detected device, passing oInputData
        /// to the matching view model after an 'as' cast. An input of the wrong type therefore
        /// reaches the view model as null instead of failing the cast. It returns the view model's
        /// oNotifierDlgResult as read just after Show, or Continue when there is no main window or
        /// the type has no case. Unlike the other overload, it does not check the turn-off setting.
        /// </summary>
        public eNotifierDlgResult ShowPopup(cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType,
                              object oInputData,
                              bool IsCloseOtherNags = true)
        {
            eNotifierDlgResult ReturnVal = eNotifierDlgResult.Continue;

            try
            {
                if (App.oMainWindowReference == null)
                {
                    return ReturnVal;
                }

                //Invoke Window
                switch (oRealtimeMonitorType)
                {
                    case cEnumsAll.eRealtimeMonitorType.StartupItem:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags("TrayBalloonTrayStartupMonitor");
                                }

                                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                {
                                    var oClsTrayStartupMonitor = new WindowTrayStatupMonitor();
                                    var objDialogVM =
                                        ((WindowTrayStatupMonitorViewModel)oClsTrayStartupMonitor.DataContext);
                                    objDialogVM.BuildViewEvent_Monitor(oInputData as cStartupItem);
                                    oClsTrayStartupMonitor.Show();
                                    // Read right after the modeless Show, so the value is whatever
                                    // the view model holds before the user has done anything.
                                    ReturnVal = objDialogVM.oNotifierDlgResult;
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("Unknown", Ex);
                            }
                        }
                        break;

                    case cEnumsAll.eRealtimeMonitorType.ApplicationEventLog:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                {
                                    var oClsTrayAppEventLogMonitor = new WindowTrayAppEventMonitor();
                                    var genViewModel =
                                        ((WindowTrayAppEventMonitorViewModel)oClsTrayAppEventLogMonitor.DataContext);
                                    genViewModel.StartAutopilotWithApp(oInputData as cApplicationEventLogDetail);
                                    oClsTrayAppEventLogMonitor.Show();
                                    ReturnVal = genViewModel.oNotifierDlgResult;
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("Unknown", Ex);
                            }
                        }
                        break;

                    case cEnumsAll.eRealtimeMonitorType.RecycleBinItem:
                        {
                            try
                            {
                                // Reuse path: when a window with this name is already open and
                                // both fields are set, the new item is bound into the existing
                                // view model. The break then leaves the switch, which skips
                                // CloseOtherNags and window creation, and ReturnVal stays
                                // Continue.
                                if (UtilsWindows.IsWindowOpen("WindowTrayRecycleBinMonitor") && (oWindowTrayRecycleBinMonitor != null) && oWindowTrayRecycleBinMonitorViewModel != null)
                                {
                                    cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                    {
                                        oWindowTrayRecycleBinMonitorViewModel.BindData(oInputData as cRecycleBinItem);
                                    });
                                    break;
                                }

                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                // Otherwise a new window replaces the fields, so later recycle-bin
                                // events find it through the reuse check above.
                                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                {
                                    oWindowTrayRecycleBinMonitor = new WindowTrayRecycleBinMonitor();
                                    oWindowTrayRecycleBinMonitorViewModel = ((WindowTrayRecycleBinMonitorViewModel)oWindowTrayRecycleBinMonitor.DataContext);
                                    oWindowTrayRecycleBinMonitorViewModel.BindData(oInputData as cRecycleBinItem);
                                    oWindowTrayRecycleBinMonitor.Show();
                                    ReturnVal = oWindowTrayRecycleBinMonitorViewModel.oNotifierDlgResult;
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("Unknown", Ex);
                            }
                        }
                        break;

                    case cEnumsAll.eRealtimeMonitorType.DeviceDetect:
                        {
                            try
                            {
                                if (IsCloseOtherNags)
                                {
                                    App.oMainWindowReference.CloseOtherNags();
                                }

                                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                                {
                                    var oClsDeviceDetected = new WindowDeviceDetected();
                                    var genViewModel = ((WindowDeviceDetectedViewModel)oClsDeviceDetected.DataContext);
                                    // BindData receives the detected device before Show, so the
                                    // window opens already bound to it.
                                    genViewModel.BindData(oInputData as DetectedDeviceInfo);
                                    oClsDeviceDetected.Show();
                                    ReturnVal = genViewModel.oNotifierDlgResult;
                                });
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("Unknown", Ex);
                            }
                        }
                        break;
                }
            }
            catch (Exception oEx)
            {
                // The per-case catches handle most failures; this one labels anything else with
                // the monitor type name.
                GlobalObjects.AppLogger.LogException("RealTimeMonitor" + oRealtimeMonitorType.ToString(), oEx);
            }

            return ReturnVal;
        }

        // Don't show popups if user has enabled 'Don't show or notify me'.
        private bool IsNotificationTurnedOff(ePopupType oPopup)
        {
            // Only the listed popup types follow GENERAL_SETTINGS.TurnOffNotification. Every other
            // type, including TrayNotifierSTPostReg, FreeKeyReadyNotifier,
            // TrayNotifierInvalidRegistry and TrayNotifierOutdatedDriver, gets false and is shown
            // regardless. If reading the setting throws, the error is logged and false is
            // returned, so the popup is still shown.
            bool ReturnVal = false;

            try
            {
                switch (oPopup)
                {
                    case ePopupType.TrayNotifierDayRemaining:
                    case ePopupType.TrayNotifier:
                    case ePopupType.TrayNotiferDis:
                    case ePopupType.PPINag:
                    case ePopupType.TrayNotifierNew:
                    case ePopupType.TrayNotiferDiscountNew:
                    case ePopupType.CenterNotifierUpgrade:
                    case ePopupType.TrayNotifierMalware:
                    case ePopupType.TrayNotifierJunkPrivacy:
                    case ePopupType.CenterNotifierUpgradeInfo:
                        if (GlobalObjects.GENERAL_SETTINGS.TurnOffNotification)
                        {
                            ReturnVal = true;
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InternalEx" + oPopup.ToString(), ex);
            }

            return ReturnVal;
        }
    }
}
