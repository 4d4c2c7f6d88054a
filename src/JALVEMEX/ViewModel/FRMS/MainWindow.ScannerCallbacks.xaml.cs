/*
 * Turns scanner events into updates on the scan view model and records a summary of the latest
 * scan. Callbacks raised during a scan advance counters, the current path and the section labels
 * on _scanViewModel. SetLastScanDetails reads the results held by oMainScanner.Data into the
 * last-scan settings object, but only for a systray launch with no scan date recorded yet. Each
 * method logs any exception to the app logger and swallows it, so a failing callback never reaches
 * the scanner.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrileDor.Base;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Forms;
using BrileDor.Settings;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Sets the tray icon tooltip to the product description and clears the minimized-to-tray
        /// flag.
        /// </summary>
        void CommonTask()
        {
            try
            {
                _trayIcon.Text = GlobalObjects.GetProductNameDesc();
                GlobalObjects.AppMinimizedToShellTray = false;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("common" , ex);
            }
        }
        private void SetLastScanDetails()
        {
            cLastScanSettings objLastScanSettings = null;
            try
            {
                objLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // Either the single-slash or the double-dash form of the systray switch enables
                // the summary.
                if (GlobalObjects.GetCommandLineParams().Contains("/systray") || GlobalObjects.GetCommandLineParams().Contains("--systray"))
                {
                    // A recorded date other than DateTime.MinValue means an earlier scan exists,
                    // and that summary is left untouched.
                    if (objLastScanSettings.ScanDate == null || objLastScanSettings.ScanDate == DateTime.MinValue)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose("SetLastScanDetails");

                        objLastScanSettings.CleanStatus = cEnumsAll.eCleanStatus.CompletePending;
                        objLastScanSettings.ScanDate = DateTime.Now;

                        // Without results, only the pending status and the date are set, and the
                        // counts keep their previous values.
                        if (oMainScanner.Data != null && oMainScanner.Data.Count > 0)
                        {
                            bool isStop = oMainScanner.Stop == 1;
                            objLastScanSettings.RegCount = oMainScanner.Data.Count(GlobalObjects.ScanResultsFilterPredicateRegistry);
                            objLastScanSettings.SecCount = oMainScanner.Data.Count(GlobalObjects.ScanResultsFilterPredicateSecurity);
                            objLastScanSettings.IsPUAPIPItemFound = GlobalObjects.IsPUAPUPTraceFound(oMainScanner.Data);
                            // Junk and privacy totals add up the per-entry item count of each matching
                            // result, while registry and security totals count the matching
                            // entries themselves. The casts to int truncate a larger sum.
                            objLastScanSettings.JunkCount = (int)oMainScanner.Data.Where(GlobalObjects.ScanResultsFilterPredicateJunk).Sum(d => d.JunkFoundItem.TotalItem);
                            objLastScanSettings.PrivacyCount = (int)oMainScanner.Data.Where(GlobalObjects.ScanResultsFilterPredicatePrivacy).Sum(d => d.PrivacyFoundItem.TotalItem);
                            objLastScanSettings.PrivacySize = oMainScanner.Data.Where(GlobalObjects.ScanResultsFilterPredicatePrivacy).Sum(d => d.PrivacyFoundItem.FileSize);
                            objLastScanSettings.JunkSize = oMainScanner.Data.Where(GlobalObjects.ScanResultsFilterPredicateJunk).Sum(d => d.JunkFoundItem.FileSize);
                            // DriverOutdatedCount is not computed here, so the total uses whatever
                            // value the settings object already holds; for example registry 3,
                            // security 1, junk 10, privacy 4 and driver 0 give 18.
                            objLastScanSettings.TotalErrorCount = objLastScanSettings.RegCount + objLastScanSettings.SecCount + objLastScanSettings.JunkCount + objLastScanSettings.PrivacyCount + objLastScanSettings.DriverOutdatedCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FRMS:SetLastScanDetails", ex);
            }
        }
        private void OnStart(eSubTypes e)
        {
        }
        private void OnComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        private void _oMainScannerObj_StatusChanged()
        {
        }
        private void UpdateStringScannerCurrentPath(String path, string reg)
        {
            try
            {
                cnt++;
                // The cnt field persists between calls, so only every 5000th call updates the
                // displayed path; calls 1 to 4999 only count, and the reset starts the next window
                // of 5000.
                if (cnt % 5000 == 0)
                {
                    _scanViewModel.CurrentScanPath = string.Format("{0} {1}", path, reg);
                    cnt = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FRMS:PrintRegScannerCurrentPath", ex);
            }
        }
        private void OnRegFound(BrileDor.Base.cRegMainLight.ROOT_KEY RootIndex, string sFilePath, string sKeyName, string sValueName, BrileDor.Base.REG_RESULT_TYPE eRegType)
        {
            try
            {
                // The running registry total is raised first, and the new value is then pushed to
                // the SystemSpeedup section's details.
                this._scanViewModel.RegTotalValue++;
                _scanViewModel.SetScanDetailsUpdate(cEnumsAll.eFreeCleanSection.SystemSpeedup, _scanViewModel.RegTotalValue);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FRMS:_objAppObjectRegistryScan_OnRegFound", ex);
            }
        }

        private void OnFileFound(string path, string path1, eSubTypes sub_type, BrileDor.Base.REG_RESULT_TYPE scanServiceType)
        {
            try
            {
                // If no category relation matches sub_type, FirstOrDefault yields null and reading
                // MainCatagory throws, so the catch logs it and the status, text and sub-section
                // below keep their old values.
                this._scanViewModel.MainScanSection = oMainScanner.LsCatagory_Relations.FirstOrDefault(n => n.SubCatagory == sub_type).MainCatagory;

                this._scanViewModel.eRegScanStatus = cUIEnum.eScanStatus.ScanStarted;
                // The result type's title is looked up as a string key, giving the section label
                // shown to the user.
                this._scanViewModel.ScanSectionText = StringLoader.GetString(EnumHelper.TitleOf(scanServiceType));
                this._scanViewModel.ScanSubSection = sub_type;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FRMS:_objAppObjectRegistryScan_OnRegFound", ex);
            }
        }
        private void UpdateStatus()
        {
            try
            {
                // Each call adds exactly one item to the scanned-items total.
                this._scanViewModel.TotalItemsScanned = this._scanViewModel.TotalItemsScanned + 1;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("FRMS:_objAppObjectRegistryScan_StatusChanged", ex);
            }
        }


        #endregion

    }
}
