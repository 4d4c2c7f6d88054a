/*
 * Backs a tray notice about Recycle Bin contents, building its title, description and upgrade line
 * from a cRecycleBinItem and the license state. The constructor sets a default upgrade line, and
 * BindData overwrites all the text once the scan item is known. Each of the three commands first
 * marks the Recycle Bin notice as the origin in oAppNagTracking. They then either upgrade (closing
 * the window and opening the purchase step), save the don't-show choice, or open scan results in
 * the main app. Only the upgrade command closes the window, through OnClose, which records the
 * Close result when it is given a Window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Shields;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.TrayNG
{
    public class WindowTrayRecycleBinMonitorViewModel : cBaseNotifierModel
    {
        private int _WindowWidth;
        public int WindowWidth
        {
            get { return _WindowWidth; }
            set { _WindowWidth = value; OnPropertyChanged("WindowWidth"); }
        }

        private string _AppTitle;
        public string AppTitle
        {
            get { return _AppTitle; }
            set { _AppTitle = value; OnPropertyChanged("AppTitle"); }
        }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged("Title"); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }


        private string _UpgradeNow;
        public string UpgradeNow
        {
            get { return _UpgradeNow; }
            set { _UpgradeNow = value; OnPropertyChanged("UpgradeNow"); }
        }

        private bool _IsDontShow;

        /// <summary>
        /// Holds the don't-show choice that OnDontShowClick copies into the general settings and
        /// saves.
        /// </summary>
        public bool IsDontShow
        {
            get { return _IsDontShow; }
            set { _IsDontShow = value; OnPropertyChanged("IsDontShow"); }
        }
        #region Commands
        /// <summary>
        /// Each read builds a new DelegateCommand bound to the matching handler.
        /// </summary>
        public ICommand AcceptToUpgradeCommand
        {
            get { return new DelegateCommand(OnAcceptToUpgradeClick); }
        }

        public ICommand DontShowCommand
        {
            get { return new DelegateCommand(OnDontShowClick); }
        }

        public ICommand RemoveAllCommand
        {
            get { return new DelegateCommand(OnRemoveAllClick); }
        }
        #endregion



        private void OnAcceptToUpgradeClick(object param)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_RecycleBinNag;
                // The steps run in order: the notice is closed first, then the main app is shown
                // on the Overview screen, and then BuyNow runs.
                OnClose(param);

                UIClasses.UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
                UIClasses.UIGlobalObjects.BuyNow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - MoveToBinSuccessUCViewModel - OnAcceptToUpgradeClick", ex);
            }
        }

        private void OnDontShowClick(object param)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_RecycleBinNag;

                // The same IsDontShow value goes both to the in-memory RecycleBinShow setting and
                // to the setting saved under the "RecycleBin" key; the window stays open.
                GlobalObjects.GENERAL_SETTINGS.RecycleBinShow = IsDontShow;
                GlobalObjects.GENERAL_SETTINGS.SaveRealTimeNagSetting("RecycleBin", IsDontShow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - MoveToBinSuccessUCViewModel - OnDontShowClick", ex);
            }
        }

        private void OnRemoveAllClick(object param)
        {
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_RecycleBinNag;
                // Opens the scan results screen and passes whether buy-now should open with the
                // trial notice; this handler does not close the window.
                UIClasses.UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.ScanResult, GlobalObjects.IsOpenBuyNowWithTrialNag());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - MoveToBinSuccessUCViewModel - OnRemoveAllClick", ex);
            }
        }

        public WindowTrayRecycleBinMonitorViewModel()
        {
            /// for license expired or trial clean all is done.
            /// this will not update
            /// hence update it in constructor
            try
            {
                UpgradeNow = StringLoader.GetString("strNagRecycleBinContentWithSubscribeNow");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - MoveToBinSuccessUCViewModel - OnShow", ex);
            }
        }

        internal void BindData(cRecycleBinItem oScanInfo)
        {
            try
            {
                // The app title fills its placeholder with the OS display name from the hardware
                // details.
                AppTitle = string.Format(StringLoader.GetString("strAppNameForTitle"), GlobalObjects.oHardwareDetails.DisplayOS);

                // With a null oScanInfo this line throws after AppTitle is set, so Title,
                // Description and UpgradeNow keep their earlier values, and the upgrade line stays
                // at the constructor default.
                Title = string.Format(StringLoader.GetString("strNagRecycleBinTitle"), oScanInfo.TotalItemCount);
                // The description takes the item count and then the formatted total size; which
                // string key is used depends only on whether the subscription has expired.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                {
                    Description = string.Format(StringLoader.GetString("strNagRecycleBinContentWithSubscribeNow"), oScanInfo.TotalItemCount, NativeWin32Calls.GetFormattedSize(oScanInfo.TotalItemSize));
                }
                else
                {
                    Description = string.Format(StringLoader.GetString("strNagRecycleBinContentWithoutSubscribeNow"), oScanInfo.TotalItemCount, NativeWin32Calls.GetFormattedSize(oScanInfo.TotalItemSize));
                }

                // The upgrade line has three cases, checked in order: expired subscription, then
                // trial cleanup flagged, then everything else. For example, an active license with
                // IsTrailClean true gives the without-subscribe description but the trial cleanup
                // limit line.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                {
                    UpgradeNow = StringLoader.GetString("strNagRecycleBinContentWithSubscribeNow");
                }
                else
                {
                    if (GlobalObjects.LicManager.regDetails.IsTrailClean)
                    {
                        UpgradeNow = StringLoader.GetString("strNagTrialCleanupLimitLine1");
                    }
                    else
                    {
                        UpgradeNow = StringLoader.GetString("strNagRecycleBinContentWithoutSubscribeNow");
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowTrayRecycleBinMonitorViewModel - Constructor", ex);
            }
        }

        private void OnClose(object param)
        {
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        if (param is Window)
                        {
                            // oNotifierDlgResult is set only when a Window is passed, just before it is
                            // closed.
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            ((Window)param).Close();
                        }
                        else
                        {
                            // Reached when the command parameter is anything other than a Window,
                            // including null.
                            Console.WriteLine("result from tray");
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("WinDialouge - WindowTrayRecycleBinMonitorViewModel - OnClose - UIThread", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WinDialouge - WindowTrayRecycleBinMonitorViewModel - OnClose", ex);
            }
        }
    }
}
