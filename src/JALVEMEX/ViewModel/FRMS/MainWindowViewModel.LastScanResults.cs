/*
 * Keeps the record of the last scan in step with the scanner's live results, the stored settings
 * and the registration details. After a trial clean, SaveLastScanResultsAfterTrialClean writes
 * oMainScanner.Data to the last-scan XML file and copies its PUA items into the registration
 * details. It rebuilds the per-category counts only while the stored status is CompletePending,
 * which is the status GetCleanCompleteLastScanDetails puts on the record it creates.
 * UpdateClenanStatusFromUserStats builds a record with no traces, with levels for each section
 * chosen by license status and by which scanners ran. LoadLastScanResults reads the XML back into
 * oMainScanner.Data unless the stored status shows the run is already finished.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Xml.Serialization;

using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.UC;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region :: Constructor and Initial Load ::

        /// <summary>
        /// Clears all four recent-clean flags and writes them back. These are the flags
        /// SaveLastScanResultsAfterTrialClean reads to decide which sections get the NoItemFound
        /// level.
        /// </summary>
        private void CleanClassFlags()
        {
            cTrialCleanStats oTrialCleanStats = null;

            try
            {
                // The read-modify-write has to finish with SetTrialCleanStats. Changing the object
                // alone does not persist anything.
                oTrialCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                oTrialCleanStats.IsRecentSecurityClean = false;
                oTrialCleanStats.IsRecentRegistryClean = false;
                oTrialCleanStats.IsRecentJunkPrivacyClean = false;
                oTrialCleanStats.IsRecentDriverUpdateClean = false;
                GlobalObjects.GENERAL_SETTINGS.SetTrialCleanStats(oTrialCleanStats);
            }
            catch (Exception ex)
            {
                // A failure at any step is only logged, so the stored flags can be left as they
                // were before the call.
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("v3"), ex);
            }
            finally
            {
                // The finally block runs whether or not an exception was thrown. It drops the
                // local reference and has no other effect.
                oTrialCleanStats = null;
            }
        }

        /// <summary>
        /// Appends the PUA items from the given results to the last-scan list kept in the
        /// registration details, then writes those details back. Items that are not PUA are never
        /// stored here.
        /// </summary>
        private void SaveRemovedTracesIntoList(List<ScanResult> lstRemovedTracks)
        {
            try
            {
                // The list is created on the first call. Every later call adds to the list that is
                // already there.
                if (GlobalObjects.LicManager.regDetails.lstLastScanResult == null)
                {
                    GlobalObjects.LicManager.regDetails.lstLastScanResult = new List<ScanResult>();
                }
                
                // AddRange does not remove duplicates, so calling this twice with the same results
                // stores those PUA items twice. A null argument makes Where throw, and the catch
                // below logs it.
                GlobalObjects.LicManager.regDetails.lstLastScanResult.AddRange(lstRemovedTracks.Where(x => x.IsPUAItem).ToList());
                // Writes the whole regDetails object back, not only the list, so other fields
                // changed in memory are persisted here too.
                GlobalObjects.LicManager.SetActivationDetailsFromReg(GlobalObjects.LicManager.regDetails);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i302"), ex);
            }
        }

        /// <summary>
        /// Returns true only when the XML serializer reports success. The counting and settings
        /// updates that follow do not change the return value.
        /// </summary>
        public bool SaveLastScanResultsAfterTrialClean()
        {
            bool isSaved = false;
            cTrialCleanStats oTrialCleanStats = null;

            try
            {
                // Counts items that still count as infected: every non-PUA item, plus each PUA
                // item for which GetSecFile is true. This total chooses between the recount branch
                // and the no-traces branch below.
                int infectedItems = 0;
                oTrialCleanStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                // When Data is null, serialization is skipped, infectedItems stays 0, and a
                // CompletePending record goes to the no-traces branch. That branch never reads
                // Data.
                if (oMainScanner.Data != null)
                {
                    SaveRemovedTracesIntoList(oMainScanner.Data);
                    // This scanner marks no item as skipped, so the live data is kept whole for the
                    // file written next and every count below.
                    oMainScanner.Data = new List<ScanResult>(oMainScanner.Data);
                    // The third argument is passed through to the serializer as-is. The method's
                    // result is whatever the serializer returns.
                    isSaved = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<ScanResult>>(oMainScanner.Data, GlobalObjects.GetLastScanResultPath(), true);
                    infectedItems += oMainScanner.Data.Count(x => !x.IsPUAItem);
                    // Example: 3 non-PUA items and 2 PUA items, one of which passes GetSecFile,
                    // give 3 + 1 = 4. With only PUA items and none passing GetSecFile, the total
                    // is 0.
                    infectedItems += (oMainScanner.Data.Where(x => x.IsPUAItem).Count(y => GetSecFile(y)));
                }

                // The stored record, not a fresh one, is the base. When its status is not
                // CompletePending, no field is recomputed and nothing is saved, yet the record
                // still reaches LastScanSettings below.
                cLastScanSettings oLs = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // CompletePending acts as a one-time gate. Both branches leave a status other than
                // CompletePending only in the else branch, which sets NoTracesFound.
                if (oLs.CleanStatus == cEnumsAll.eCleanStatus.CompletePending)
                {
                    if (infectedItems > 0)
                    {
                        // Every category count filters out PUA items. Those items only affect
                        // infectedItems and IsPUAPIPItemFound, never the stored per-category
                        // totals.
                        oLs.RegCount = oMainScanner.Data.Count(x => !x.IsPUAItem && GlobalObjects.ScanResultsFilterPredicateRegistry(x));
                        oLs.RegSystemCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetRegisrtyCount(y));
                        oLs.RegSoftwareCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetRegisrtyHistory(y));
                        oLs.RegUninstallCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetRegisrtyUninstalls(y));
                        // Only the startup count compares SubCategory directly. The other registry
                        // counts go through helper predicates.
                        oLs.RegStartupDisplayCount = oMainScanner.Data.Count(x => !x.IsPUAItem && x.SubCategory == eSubTypes.Startup);

                        oLs.SecCount = oMainScanner.Data.Count(x => !x.IsPUAItem && GlobalObjects.ScanResultsFilterPredicateSecurity(x));
                        // This check gets the full list, PUA items included. The counts around it
                        // see only non-PUA items.
                        oLs.IsPUAPIPItemFound = GlobalObjects.IsPUAPUPTraceFound(oMainScanner.Data);
                        oLs.SecFileCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetSecFile(y));
                        oLs.SecStartupCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetSecStart(y));
                        oLs.SecRegistryCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetSecRegistry(y));
                        oLs.SecServiceCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetSecService(y));
                        oLs.SecBrowserCount = oMainScanner.Data.Where(x => !x.IsPUAItem).Count(y => GetSecBrowser(y));

                        // The junk and privacy values here come from summing each group's found
                        // item counts and sizes; a non-PUA junk or privacy item falls into exactly
                        // one of the two groups.
                        oLs.JunkCount = (int)oMainScanner.Data.Where(x => !x.IsPUAItem && x.JunkFoundItem != null).Sum(x => FoundItemCount(x));
                        oLs.JunkSize = oMainScanner.Data.Where(x => !x.IsPUAItem && x.JunkFoundItem != null).Sum(x => FoundItemSize(x));

                        oLs.PrivacyCount = (int)oMainScanner.Data.Where(x => !x.IsPUAItem && x.PrivacyFoundItem != null).Sum(x => FoundItemCount(x));
                        oLs.PrivacySize = oMainScanner.Data.Where(x => !x.IsPUAItem && x.PrivacyFoundItem != null).Sum(x => FoundItemSize(x));

                        // A driver item counts only when its DriverFoundItem says it is outdated.
                        // A driver entry that is found but current adds nothing.
                        oLs.DriverOutdatedCount = oMainScanner.Data.Where(x => !x.IsPUAItem && x.DriverFoundItem != null).Count(x => x.DriverFoundItem.IsOutdated);

                        // The totals go into _scanViewModel before the four FoundPercent values
                        // are read back from it. The stored percentages are taken after this
                        // scan's totals have been set.
                        _scanViewModel.JunkSize = oLs.JunkSize;
                        _scanViewModel.JunkValue = oLs.JunkCount;
                        _scanViewModel.PrivSize = oLs.PrivacySize;
                        _scanViewModel.PrivValue = oLs.PrivacyCount;
                        // Example: 40 junk items of 200 size units and 10 privacy items of 50 give
                        // JunkTotalValue 50 and JunkTotalSize 250.
                        _scanViewModel.JunkTotalSize = oLs.JunkSize + oLs.PrivacySize;
                        _scanViewModel.JunkTotalValue = oLs.JunkCount + oLs.PrivacyCount;
                        _scanViewModel.RegTotalValue = oLs.RegCount;
                        _scanViewModel.SecurityTotalValue = oLs.SecCount;

                        // The casts to int cut off any fraction, so 33.9 is stored as 33.
                        oLs.RegPercent = (int)_scanViewModel.RegFoundPercent;
                        oLs.JunkPercent = (int)_scanViewModel.JunkFoundPercent;
                        oLs.SecurityPercent = (int)_scanViewModel.SecurityFoundPercent;
                        oLs.DriverPercent = (int)_scanViewModel.DriverFoundPercent;

                        #region checking clean status flag
                        // A section gets NoItemFound only when its count is now zero and the
                        // matching recent-clean flag is set. In every other case the section's
                        // stored level is left unchanged.
                        if ((oLs.SecCount == 0) && (oTrialCleanStats.IsRecentSecurityClean))
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        if ((oLs.RegCount == 0) && (oTrialCleanStats.IsRecentRegistryClean))
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        // JunkPrivCount is read from the record as it stands. This method never
                        // assigns it, unlike JunkCount and PrivacyCount.
                        if ((oLs.JunkPrivCount == 0) && (oTrialCleanStats.IsRecentJunkPrivacyClean))
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        if ((oLs.DriverOutdatedCount == 0) && (oTrialCleanStats.IsRecentDriverUpdateClean))
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }
                        #endregion

                        // Example: Reg 2, Sec 1, Junk 10, Privacy 3, Driver 1 gives a
                        // TotalErrorCount of 17. PUA items are not part of this sum.
                        oLs.TotalErrorCount = (oLs.RegCount + oLs.SecCount + oLs.JunkCount + oLs.PrivacyCount + oLs.DriverOutdatedCount);
                        // The CleanStatus is not changed on this path, so the saved record stays
                        // CompletePending.
                        GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(oLs);
                    }
                    else
                    {
                        // With nothing left to count, the record moves to NoTracesFound. After
                        // that, a later LoadLastScanResults returns early instead of reading the
                        // XML file.
                        oLs.CleanStatus = cEnumsAll.eCleanStatus.NoTracesFound;
                        oLs.IsPUAPIPItemFound = false;
                        oLs.RegCount = 0;
                        oLs.RegSystemCount = 0;
                        oLs.RegSoftwareCount = 0;
                        oLs.RegUninstallCount = 0;
                        oLs.RegStartupDisplayCount = 0;

                        oLs.SecCount = 0;
                        oLs.SecFileCount = 0;
                        oLs.SecStartupCount = 0;
                        oLs.SecRegistryCount = 0;
                        oLs.SecServiceCount = 0;
                        oLs.SecBrowserCount = 0;

                        oLs.JunkCount = 0;
                        oLs.JunkSize = 0;
                        oLs.PrivacyCount = 0;
                        oLs.PrivacySize = 0;

                        oLs.DriverOutdatedCount = 0;

                        _scanViewModel.JunkSize = oLs.JunkSize;
                        _scanViewModel.JunkValue = oLs.JunkCount;
                        _scanViewModel.PrivSize = oLs.PrivacySize;
                        _scanViewModel.PrivValue = oLs.PrivacyCount;
                        _scanViewModel.JunkTotalSize = oLs.JunkSize + oLs.PrivacySize;
                        _scanViewModel.JunkTotalValue = oLs.JunkCount + oLs.PrivacyCount;
                        _scanViewModel.RegTotalValue = oLs.RegCount;
                        _scanViewModel.SecurityTotalValue = oLs.SecCount;

                        // All four sections get an equal share of 25, so the percentages still add
                        // up to 100 when every count is zero.
                        oLs.RegPercent = 25;
                        oLs.JunkPercent = 25;
                        oLs.SecurityPercent = 25;
                        oLs.DriverPercent = 25;

                        #region checking clean status flag
                        // Only this branch sets ScanCleanFinalLevel. It becomes NoItemFound when
                        // any recent-clean flag is set, and each section follows its own flag
                        // below without checking a count.
                        if (oTrialCleanStats.IsRecentCleanAny)
                        {
                            oLs.ScanCleanFinalLevel = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }
                        if (oTrialCleanStats.IsRecentSecurityClean)
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        if (oTrialCleanStats.IsRecentRegistryClean)
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        if (oTrialCleanStats.IsRecentJunkPrivacyClean)
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }

                        if (oTrialCleanStats.IsRecentDriverUpdateClean)
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NoItemFound;
                        }
                        #endregion

                        // Every term was zeroed just above, so this always stores 0.
                        oLs.TotalErrorCount = (oLs.RegCount + oLs.SecCount + oLs.JunkCount + oLs.PrivacyCount + oLs.DriverOutdatedCount);
                        GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(oLs);
                    }
                }

                // This runs whether or not the record was recomputed, so the status bar shows the
                // stored record even when the gate was closed.
                LastScanSettings = oLs;
                UpdateStatusBarForLastScan();
                return isSaved;
            }
            catch (Exception ex)
            {
                // On an exception the result is whatever was reached before it. It is true if
                // serialization had already succeeded, even when the settings were not updated.
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i60"), ex);
                return isSaved;
            }
            finally
            {
                // Runs on every path, including the early return and the exception path.
                MemoryManagement.FlushMemory();
            }
        }
        #endregion

        #region ::Loading and Saving last scan result::
        /// <summary>
        /// Starts a new record marked CompletePending with the current time and reports through
        /// isStopped whether the scanner's Stop value is 1. The record is not saved here.
        /// </summary>
        private cLastScanSettings GetCleanCompleteLastScanDetails(ref bool isStopped)         
        {
            cLastScanSettings oLs = null;
            try
            {
                oLs = new cLastScanSettings();
                oLs.CleanStatus = cEnumsAll.eCleanStatus.CompletePending;
                oLs.ScanDate = DateTime.Now;
                // isStopped is assigned only after the record is built. If an exception is thrown
                // before this line, the caller's value is left as it was.
                isStopped = oMainScanner.Stop == 1;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i28"), ex);
            }
            // After a failure, this can return null or a record that is only partly set.
            return oLs;
        }

        /// <summary>
        /// Decides whether a result screen's section counts as scanned. The live scanner for that
        /// section is checked first, and the stored level nSectionValue is used only when that
        /// scanner reports nothing.
        /// </summary>
        private bool IsSectionScanned(cEventHandler.eResultChildScreen oResultChildScreen, int nSectionValue)
        {
            bool bIsSecTabInfectionClean = false;
            try
            {
                // The screen chooses the scanner: Malware uses the security scanner, DiskSpeedup
                // the junk scanner, and DriverUpdater the driver scanner.
                switch (oResultChildScreen)
                {
                    case cEventHandler.eResultChildScreen.Malware:
                        bIsSecTabInfectionClean = (oMainScanner.oSecurityScanner.GetScanSectionCount() > 0);
                        if (!bIsSecTabInfectionClean)
                        {
                            bIsSecTabInfectionClean = IsSectionScanned(nSectionValue);
                        }
                        break;

                    case cEventHandler.eResultChildScreen.DiskSpeedup:
                        bIsSecTabInfectionClean = (oMainScanner.JunkScanner.GetScanSectionCount() > 0);
                        if (!bIsSecTabInfectionClean)
                        {
                            bIsSecTabInfectionClean = IsSectionScanned(nSectionValue);
                        }
                        break;

                    // SystemSpeedup uses ScanCounter on the main scanner, not a section count.
                    case cEventHandler.eResultChildScreen.SystemSpeedup:
                        bIsSecTabInfectionClean = (oMainScanner.ScanCounter() > 0);
                        if (!bIsSecTabInfectionClean)
                        {
                            bIsSecTabInfectionClean = IsSectionScanned(nSectionValue);
                        }
                        break;

                    case cEventHandler.eResultChildScreen.DriverUpdater:
                        bIsSecTabInfectionClean = (oMainScanner.oDriverScanner.GetScanSectionCount() > 0);
                        if (!bIsSecTabInfectionClean)
                        {
                            bIsSecTabInfectionClean = IsSectionScanned(nSectionValue);
                        }
                        break;

                    // Overview never counts as scanned, and its stored level is not consulted.
                    case cEventHandler.eResultChildScreen.Overview:
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i49"), ex);
            }
            return bIsSecTabInfectionClean;
        }

        /// <summary>
        /// Returns true only for TrialScanned, TrialFullScanned and RegisterScanned. Any other
        /// value, NotScanned and NoItemFound included, gives false.
        /// </summary>
        private bool IsSectionScanned(int nSectionValue)
        {
            bool bIsSecTabInfectionClean = false;
            try
            {
                switch (nSectionValue)
                {
                    case (int)cUIEnum.eScanCleanLevel.TrialScanned:
                    case (int)cUIEnum.eScanCleanLevel.TrialFullScanned:
                    case (int)cUIEnum.eScanCleanLevel.RegisterScanned:
                        bIsSecTabInfectionClean = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i47"), ex);
            }
            return bIsSecTabInfectionClean;
        }
    
        /// <summary>
        /// Fills a record as having no traces. Each section's level depends on whether its scanner
        /// ran and on license status. A record is created when none is passed in.
        /// </summary>
        private cLastScanSettings UpdateClenanStatusFromUserStats(bool isStopped, cLastScanSettings oLs = null)
        {
            try
            {
                if (oLs == null)
                {
                    oLs = new cLastScanSettings();
                }

                #region  Default Values Setting
                // These are reset on every call, even when a record is passed in. RegCount and
                // JunkCount are not in this list, so a passed record keeps its values for them.
                oLs.RegSystemCount = 0;
                oLs.RegSoftwareCount = 0;
                oLs.RegUninstallCount = 0;
                oLs.RegStartupDisplayCount = 0;
                oLs.SecFileCount = 0;
                oLs.SecStartupCount = 0;
                oLs.SecRegistryCount = 0;
                oLs.SecServiceCount = 0;
                oLs.SecBrowserCount = 0;
                oLs.SecCount = 0;
                oLs.PrivacySize = 0;
                oLs.JunkSize = 0;
                oLs.PrivacyCount = 0;
                oLs.DriverOutdatedCount = 0;
                oLs.IsPUAPIPItemFound = false;
                // The equal 25 shares match the no-traces layout that
                // SaveLastScanResultsAfterTrialClean uses.
                oLs.RegPercent = 25;
                oLs.JunkPercent = 25;
                oLs.SecurityPercent = 25;
                oLs.DriverPercent = 25;
                #endregion

                // The date is checked only when isStopped is true, because && short-circuits. A
                // null value converts to DateTime.MinValue, and an unparseable string throws,
                // which the catch logs. This branch therefore covers a stopped scan when no
                // clean-complete date is stored.
                if ((isStopped) && (Convert.ToDateTime(GlobalObjects.GetCleanCompleteOnceStatus()) == DateTime.MinValue))
                {
                    oLs.CleanStatus = cEnumsAll.eCleanStatus.NoTracesFound;
                    oLs.TotalErrorCount = 0;
                    oLs.ScanDate = DateTime.Now;
                    // A stopped scan that never completed a clean gets the None final level. The
                    // other branch chooses a scanned level.
                    oLs.ScanCleanFinalLevel = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.None;
                    // A registered copy marks each section that ran as RegisterScanned. A trial
                    // copy marks it as TrialScanned. A section whose scanner reports nothing gets
                    // NotScanned.
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        if (oMainScanner.oSecurityScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.JunkScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.ScanCounter() > 0)
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.oDriverScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }
                    }
                    else
                    {
                        if (oMainScanner.oSecurityScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.JunkScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.ScanCounter() > 0)
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.oDriverScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }
                    }
                }
                else
                {
                    // This is the branch for a scan that was not stopped, or one where a
                    // clean-complete date is already stored.
                    oLs.CleanStatus = cEnumsAll.eCleanStatus.NoTracesFound;
                    oLs.TotalErrorCount = 0;
                    oLs.ScanDate = DateTime.Now;
                    oLs.RegPercent = 25;
                    oLs.JunkPercent = 25;
                    oLs.SecurityPercent = 25;
                    oLs.DriverPercent = 25;
                    // The final level depends only on license status. It is RegisterScanned for a
                    // registered copy and TrialScanned otherwise.
                    oLs.ScanCleanFinalLevel = (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered) ?
                        (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned :
                        (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        if (oMainScanner.oSecurityScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.JunkScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.ScanCounter() > 0)
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.oDriverScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.RegisterScanned;
                        }
                        else
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }
                    }
                    else
                    {
                        if (oMainScanner.oSecurityScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanSecurityPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.JunkScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanJunkPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        if (oMainScanner.ScanCounter() > 0)
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialScanned;
                        }
                        else
                        {
                            oLs.ScanCleanRegPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }

                        // In this trial branch, the driver section that ran gets TrialFullScanned,
                        // not TrialScanned. The stopped trial branch above uses TrialScanned.
                        if (oMainScanner.oDriverScanner.GetScanSectionCount() > 0)
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.TrialFullScanned;
                        }
                        else
                        {
                            oLs.ScanCleanDriverPercent = (int)JALVEMEX.ViewModel.Utils.cUIEnum.eScanCleanLevel.NotScanned;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, the record is returned with only the fields set before the
                // failure.
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i14"), ex);
            }
            return oLs;
        }

        /// <summary>
        /// Restores the saved scan results into oMainScanner.Data and returns the stored clean
        /// status. The status is NotScanned if reading it fails.
        /// </summary>
        public cEnumsAll.eCleanStatus LoadLastScanResults()
        {
            cEnumsAll.eCleanStatus cleanStatus = cEnumsAll.eCleanStatus.NotScanned;
            try
            {
                #region Fill last scan result in Listview
                // Clear empties the existing list in place and does not replace it, so Data is
                // left empty on every path that does not load the file.
                if (oMainScanner.Data != null)
                {
                    oMainScanner.Data.Clear();
                }

                cleanStatus = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails().CleanStatus;
                // A finished run, CleanComplete or NoTracesFound, returns before the file is read
                // and leaves Data empty.
                if (cleanStatus == cEnumsAll.eCleanStatus.CleanComplete || cleanStatus == cEnumsAll.eCleanStatus.NoTracesFound)
                {
                    return cleanStatus;
                }

                List<ScanResult> deserializedResult = null;
                // Data is replaced only when deserialization reports success. If it fails, Data
                // keeps the empty list cleared above.
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<List<ScanResult>>(ref deserializedResult, GlobalObjects.GetLastScanResultPath()))
                {
                    oMainScanner.Data = new List<ScanResult>(deserializedResult);
                }
                #endregion
                // This runs whatever the deserialization result was, so it gets null when the call
                // never assigned deserializedResult.
                GlobalObjects.SetOnlyPUAItems(deserializedResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(cLoggerString.GetString("i65"), ex);
            }
            // This point is reached only for statuses other than CleanComplete and NoTracesFound,
            // or after an exception was logged.
            return cleanStatus;
        }
        #endregion
    }
}
