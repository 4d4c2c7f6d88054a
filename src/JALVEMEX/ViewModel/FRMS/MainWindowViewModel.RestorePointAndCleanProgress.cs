/*
 * Handles application startup loading, one-time restore point creation, registry backup
 * scheduling, and turning cleaning progress events into UI state. LoadApplication fills global
 * settings, language, localized strings and activation flows, in a fixed order inside a single try
 * block. CreateSystemRestorePoint creates a restore point only if the app has not made one, then
 * takes a registry backup when the user is registered or the caller forces it, but only if
 * IsBackupRequired finds no backup in the last 24 hours. UpdateCleanProgress reads the shared
 * _cleanProgressArgs and oMainScanner state and copies it into _cleaningViewModel, with Start,
 * Progress and Complete cases for the security, disk, registry and driver sections. The methods
 * with a try block log any exception and return their default result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views;
using JALVEMEX.Views.UC;
using BrileDor.Base;
using BrileDor.Upgrader;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region Private Functions

        /// <summary>
        /// Static startup loader that fills GlobalObjects. All steps share one try block, so an
        /// exception in any step skips every later one. For example, if GetStringsFromDb throws,
        /// IsShowTotorial, AppActivationFlow and TrialCleanFlow are never set and the exception is
        /// only logged.
        /// </summary>
        internal static void LoadApplication()
        {
            try
            {
                // Runs first; the language init and string loading below follow it in this order.
                GlobalObjects.GENERAL_SETTINGS.GetAllSettings();
                InitLanguageSettings();
                StringLoader oStrLoader = new StringLoader();
                oStrLoader.GetStringsFromDb();

                // When the database load leaves LOCAL_STRINGS empty, SetLanguage(0) is called as a
                // fallback before the rest of startup continues.
                if (GlobalObjects.LOCAL_STRINGS.Count() <= 0)
                {
                    SetLanguage(0);
                }
                // Reads a boolean from the common registry values and passes false as the default.
                GlobalObjects.IsShowTotorial = GlobalObjects.GetCommonRegValue<bool>(cRegConstants.SHOW_TOTORIAL, false);

                // Both flows are computed once here and cached in GlobalObjects for later use.
                GlobalObjects.AppActivationFlow = GetActivationFlow();
                GlobalObjects.TrialCleanFlow = GetTrialCleanFlow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in LoadApplication()", ex);
            }
        }

        /// <summary>
        /// Check to Open Pop to Enable System Restore OPtion
        /// </summary>
        public bool IsOpenSystemRestoreSetting()
        {
            // Stays false when the app already has a restore point or when the check throws, so
            // callers then do not open the settings prompt.
            bool isRestoreEnabled = false;
            try
            {
                if (!SysRestore.IsAppCreatedSystemRestorePoint())
                {
                    // The flag is set inside a delegate passed to cUIThread.UIThread with the
                    // application dispatcher; the lambda captures the local variable that is
                    // returned below.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                        {
                            isRestoreEnabled = true;

                        });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in ValidateSystemRestorePoint()", ex);
            }
            return isRestoreEnabled;
        }
        /// <summary>
        /// Create System Restore Point
        /// </summary>
        /// <param name="bIsTakeRegBackup">Take a registry backup even when not registered</param>
        public void CreateSystemRestorePoint(bool bIsTakeRegBackup = false)
        {
            // Any exception from restore point creation or the backup is logged, and the method
            // returns normally.
            try
            {
                // Protection is enabled and a point is created only if the app has not already
                // created one. Repeated calls therefore create at most one app restore point by
                // this path.
                if (!SysRestore.IsAppCreatedSystemRestorePoint())
                {
                    SysRestore.EnableSystemResoreProtectionTime();
                    SysRestore.CreateSystemRestorePoint(GlobalObjects.GetAppRestorePointName());
                    // Blocks the calling thread for 1000 ms after creating the point, before the
                    // registry backup step runs.
                    System.Threading.Thread.Sleep(1000);
                }

                // The backup path is taken for registered users or when the caller passes true.
                // Even then, IsBackupRequired must agree before the backup is taken.
                if ((GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered) || bIsTakeRegBackup)
                {
                    if (IsBackupRequired())
                    {
                        GlobalObjects.oRegBackup.TakeRegistryBackup();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in CreateSystemRestorePoint()", ex);
            }
        }
        /// <summary>
        /// Check Is required to Take new Backup
        /// </summary>
        private bool IsBackupRequired()
        {
            // Defaults to false, so an exception while reading backup details means no new backup
            // is taken.
            bool result = false;
            try
            {
                List<RegBackupDetails> lstRegList = GlobalObjects.oRegBackup.GetEsixtingBackupDetails();
                // An empty list means no backup exists yet, so a backup is always required in that
                // case.
                if (lstRegList.Count > 0)
                {
                    // Uses the newest BackupDate. Example: a backup 25 hours ago gives TotalHours
                    // 25 > 24, so the result is true. A backup exactly 24 hours ago gives false. A
                    // date in the future gives a negative span, so the result is also false.
                    DateTime LastBackupTime = lstRegList.Max(x => x.BackupDate);
                    TimeSpan ts = DateTime.Now - LastBackupTime;
                    if (ts.TotalHours > 24)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error  in IsBackupRequired()", ex);
            }

            return result;
        }
        #endregion

        #region Events
        /// <summary>
        /// Plain wrapper over _isBusy with no change notification or side effects.
        /// </summary>
        private bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
            }
        }
        /// <summary>
        /// Maps one progress event to UI fields, using the shared _cleanProgressArgs, which must be
        /// set before this runs; if it is null, nothing is updated. Start and Progress show the
        /// remaining work as total minus current. Complete recounts from the scanner's
        /// still-checked rows instead of using the event values.
        /// </summary>
        private void UpdateCleanProgress(eClProgType eProgType)
        {
            try
            {
                if (_cleanProgressArgs != null)
                {
                    // Snapshot of the scanner's stop flag, read once; only the SysRest_Complete
                    // case uses it.
                    bool IsStopped = oMainScanner.StopClean;

                    // Set before the switch for every event type; the SysRest and driver cases
                    // then override section text with their own values.
                    _cleaningViewModel.MainScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.SuperScanSection));

                    // Values of eClProgType that are not listed fall through to default and change
                    // only MainScanSectionText.
                    switch (eProgType)
                    {
                        case eClProgType.SysRest_Start:
                            _cleaningViewModel.ScanSectionText = string.Empty;
                            _cleaningViewModel.MainScanSectionText = StringLoader.GetString("");
                            _cleaningViewModel.CurrentScanPath = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.CurrentAction = StringLoader.GetString("");
                            break;
                        case eClProgType.SysRest_Complete:
                            _cleaningViewModel.MainScanSectionText = StringLoader.GetString("");
                            _cleaningViewModel.CurrentScanPath = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.CurrentAction = StringLoader.GetString("");
                            if (IsStopped)
                            {
                                _cleaningViewModel.MainScanSectionText = _cleaningViewModel.CurrentScanPath = StringLoader.GetString("");
                                _cleaningViewModel.oCleaningModel.CurrentAction = StringLoader.GetString("");
                            }
                            break;
                        case eClProgType.SecClean_Start:
                            _cleaningViewModel.SecurityStatusText = StringLoader.GetString("");
                            _cleaningViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.CleanStarted;
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            // Shows the remaining count. Example: SecurityTotalValue 50 and
                            // SecurityCurrentValue 20 display 30.
                            _cleaningViewModel.SecurityTotalValue = _cleanProgressArgs.SecurityTotalValue - _cleanProgressArgs.SecurityCurrentValue;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            // ItemCount holds the processed count as a string, unlike the
                            // remaining count above.
                            _cleaningViewModel.oCleaningModel.oMalware.ItemCount = Convert.ToString(_cleanProgressArgs.SecurityCurrentValue);
                            _cleaningViewModel.oCleaningModel.oMalware.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oMalware.IsScanRunning = true;
                            break;
                        case eClProgType.SecClean_Progress:
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            _cleaningViewModel.SecurityTotalValue = _cleanProgressArgs.SecurityTotalValue - _cleanProgressArgs.SecurityCurrentValue;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oMalware.ItemCount = Convert.ToString(_cleanProgressArgs.SecurityCurrentValue);
                            break;
                        case eClProgType.SecClean_Complete:
                            // On completion, the security count is reset to how many security
                            // rows are still selected in the scanner.
                            _cleaningViewModel.SecurityTotalValue = oMainScanner.Data.Count(x => x.Check && GlobalObjects.ScanResultsFilterPredicateSecurity(x));
                            // Only a zero count moves the security section to its completed state.
                            // With selected security rows still left, the malware row keeps
                            // IsScanRunning true and its other fields unchanged.
                            if (_cleaningViewModel.SecurityTotalValue == 0)
                            {
                                _cleaningViewModel.SecurityStatusText = StringLoader.GetString("");
                                _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                                _cleaningViewModel.eSecurityScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                                _cleaningViewModel.CurrentScanPath = UIGlobalObjects.ShortenText(_cleanProgressArgs.CurrentScanPath);
                                // The completed level depends on registration status, so a trial
                                // user gets TrialCleanCompleted.
                                _cleaningViewModel.SecurityScanCleanLevel = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? cUIEnum.eScanCleanLevel.RegisterCleanCompleted : cUIEnum.eScanCleanLevel.TrialCleanCompleted;
                                _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                                _cleaningViewModel.oCleaningModel.oMalware.ItemCount = Convert.ToString(_cleanProgressArgs.SecurityCurrentValue);
                                _cleaningViewModel.oCleaningModel.oMalware.ScanStatus = StringLoader.GetString("");
                                _cleaningViewModel.oCleaningModel.oMalware.IsScanRunning = false;
                            }
                            break;
                        case eClProgType.DiskClean_Start:
                            _cleaningViewModel.DiskSpeedupStatusText = StringLoader.GetString("");
                            _cleaningViewModel.eJunkScanStatus = cUIEnum.eScanStatus.CleanStarted;
                            // ScanSubSection is copied for the disk section only; the security and
                            // registry cases set just its title text.
                            _cleaningViewModel.ScanSubSection = _cleanProgressArgs.ScanSubSection;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            // Remaining junk size is total minus cleaned size. Example: 500 total
                            // and 120 cleaned display 380, and ItemCount shows the 120 through
                            // GetFormattedSize.
                            _cleaningViewModel.JunkTotalSize = _cleanProgressArgs.JunkTotaltSize - _cleanProgressArgs.JunkCurrentSize;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.ItemCount = NativeWin32Calls.GetFormattedSize(_cleanProgressArgs.JunkCurrentSize);
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.IsScanRunning = true;
                            break;
                        case eClProgType.DiskClean_Progress:
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            _cleaningViewModel.ScanSubSection = _cleanProgressArgs.ScanSubSection;
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.JunkTotalSize = _cleanProgressArgs.JunkTotaltSize - _cleanProgressArgs.JunkCurrentSize;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.ItemCount = NativeWin32Calls.GetFormattedSize(_cleanProgressArgs.JunkCurrentSize);
                            // Writes the formatted remaining size and JunkFoundPercent to the
                            // trace listeners for diagnostics; no UI effect.
                            Trace.WriteLine(string.Format("{0} {1}", NativeWin32Calls.GetFormattedSize(_cleaningViewModel.JunkTotalSize), _cleaningViewModel.JunkFoundPercent));
                            break;
                        case eClProgType.DiskClean_Complete:
                            // Sums FileSize over checked rows that have a junk item. Rows without
                            // one are skipped, so null items are never dereferenced.
                            long IsSelRegSize = oMainScanner.Data.Where(x => x.Check && x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.FileSize);
                            // Adds checked privacy sizes to the junk sum. Example: checked junk
                            // rows of 100 and 200 plus one privacy row of 50 give JunkTotalSize
                            // 350.
                            _cleaningViewModel.JunkTotalSize = IsSelRegSize + oMainScanner.Data.Where(x => x.Check && x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.FileSize);
                            // Item totals are summed the same way and cast to int. JunkTotalValue
                            // then includes the privacy items.
                            int IsSelRegValue = (int)oMainScanner.Data.Where(x => x.Check && x.JunkFoundItem != null).Sum(x => x.JunkFoundItem.TotalItem);
                            _cleaningViewModel.JunkTotalValue = IsSelRegValue + (int)oMainScanner.Data.Where(x => x.Check && x.PrivacyFoundItem != null).Sum(x => x.PrivacyFoundItem.TotalItem);
                            // Only the item count decides completion; JunkTotalSize is not
                            // checked. The cleaning model fields after this block are updated and
                            // IsScanRunning is cleared either way.
                            if (_cleaningViewModel.JunkTotalValue == 0)
                            {
                                _cleaningViewModel.DiskSpeedupStatusText = StringLoader.GetString("");
                                _cleaningViewModel.eJunkScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                                _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                                _cleaningViewModel.ScanSubSection = _cleanProgressArgs.ScanSubSection;
                                _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                                // Unlike the progress trace, this writes the raw size value
                                // without formatting.
                                Trace.WriteLine(string.Format("{0} {1}", _cleaningViewModel.JunkTotalSize, _cleaningViewModel.JunkFoundPercent));
                                // The completed level depends on registration status, as in the
                                // security and registry sections.
                                _cleaningViewModel.JunkPrivacyScanCleanLevel = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? cUIEnum.eScanCleanLevel.RegisterCleanCompleted : cUIEnum.eScanCleanLevel.TrialCleanCompleted;
                            }
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.ItemCount = NativeWin32Calls.GetFormattedSize(_cleanProgressArgs.JunkCurrentSize);
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oJunkPrivacy.IsScanRunning = false;
                            break;
                        case eClProgType.RegClean_Start:
                            _cleaningViewModel.RegistryStatusText = StringLoader.GetString("");
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            _cleaningViewModel.eRegScanStatus = cUIEnum.eScanStatus.CleanStarted;
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            // Remaining registry items. Example: RegTotaltValue 40 and
                            // RegCurrentValue 15 display 25.
                            _cleaningViewModel.RegTotalValue = _cleanProgressArgs.RegTotaltValue - _cleanProgressArgs.RegCurrentValue;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            // ItemCount shows the processed registry count as a string.
                            _cleaningViewModel.oCleaningModel.oRegistry.ItemCount = Convert.ToString(_cleanProgressArgs.RegCurrentValue);
                            _cleaningViewModel.oCleaningModel.oRegistry.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oRegistry.IsScanRunning = true;
                            break;
                        case eClProgType.RegClean_Progress:
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                            _cleaningViewModel.CurrentScanPath = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.RegTotalValue = _cleanProgressArgs.RegTotaltValue - _cleanProgressArgs.RegCurrentValue;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oRegistry.ItemCount = Convert.ToString(_cleanProgressArgs.RegCurrentValue);
                            break;
                        case eClProgType.RegClean_Complete:
                            // The registry count counts the registry rows still selected. Only a
                            // zero count switches the section to its completed state. The cleaning
                            // model fields after the if block are updated regardless.
                            _cleaningViewModel.RegTotalValue = oMainScanner.Data.Count(x => x.Check && GlobalObjects.ScanResultsFilterPredicateRegistry(x));
                            // A nonzero count leaves eRegScanStatus and the clean level unchanged,
                            // while the cleaning model row below still stops running.
                            if (_cleaningViewModel.RegTotalValue == 0)
                            {
                                _cleaningViewModel.RegistryStatusText = StringLoader.GetString("");
                                _cleaningViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(_cleanProgressArgs.ScanSubSection));
                                _cleaningViewModel.eRegScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                                _cleaningViewModel.RegistryScanCleanLevel = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? cUIEnum.eScanCleanLevel.RegisterCleanCompleted : cUIEnum.eScanCleanLevel.TrialCleanCompleted;
                            }
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oRegistry.ItemCount = Convert.ToString(_cleanProgressArgs.RegCurrentValue);
                            _cleaningViewModel.oCleaningModel.oRegistry.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oRegistry.IsScanRunning = false;
                            break;
                        // Driver update progress is shown through the WebProtection fields and
                        // eWebScanStatus of the cleaning view model. The section and path text are
                        // cleared, while CurrentAction still takes the event's path.
                        case eClProgType.DriverUpdate_Start:
                            _cleaningViewModel.WebProtectionStatusText = StringLoader.GetString("");
                            _cleaningViewModel.eWebScanStatus = cUIEnum.eScanStatus.CleanStarted;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString("");
                            _cleaningViewModel.CurrentScanPath = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oDriver.ItemCount = Convert.ToString(_cleanProgressArgs.DriverCurrentValue);
                            _cleaningViewModel.oCleaningModel.oDriver.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oDriver.IsScanRunning = true;
                            break;
                        case eClProgType.DriverUpdate_Progress:
                            // Each progress event sets the status to CleanStarted again, so the
                            // section stays in the cleaning state until the Complete case.
                            _cleaningViewModel.eWebScanStatus = cUIEnum.eScanStatus.CleanStarted;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oDriver.ItemCount = Convert.ToString(_cleanProgressArgs.DriverCurrentValue);
                            break;
                        // Driver completion does not recount scanner rows or check a remaining
                        // total; it always marks the section completed.
                        case eClProgType.DriverUpdate_Complete:
                            _cleaningViewModel.WebProtectionStatusText = StringLoader.GetString("");
                            _cleaningViewModel.eWebScanStatus = cUIEnum.eScanStatus.ScanCompletedFound;
                            _cleaningViewModel.ScanSectionText = StringLoader.GetString("");
                            // The level is RegisterCleanCompleted whatever the registration
                            // status, unlike the other three sections.
                            _cleaningViewModel.WebProtectionScanCleanLevel = cUIEnum.eScanCleanLevel.RegisterCleanCompleted;
                            _cleaningViewModel.oCleaningModel.CurrentAction = _cleanProgressArgs.CurrentScanPath;
                            _cleaningViewModel.oCleaningModel.oDriver.ItemCount = Convert.ToString(_cleanProgressArgs.DriverCurrentValue);
                            _cleaningViewModel.oCleaningModel.oDriver.ScanStatus = StringLoader.GetString("");
                            _cleaningViewModel.oCleaningModel.oDriver.IsScanRunning = false;
                            break;
                        default: break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. Fields assigned before the throw keep their new
                // values, so one event can leave the view model partly updated.
                GlobalObjects.AppLogger.LogException("Error in UpdateCleanProgress()", ex);
            }
        }

        #endregion        
    }
}
