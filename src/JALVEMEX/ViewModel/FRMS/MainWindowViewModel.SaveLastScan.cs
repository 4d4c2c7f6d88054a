/*
 * Saves the result of the latest scan or clean and refreshes what the main window shows about it.
 * SaveLastScanResults first writes the scanner's result list to XML. It then builds a
 * cLastScanSettings, loading it after a scan or loading it and filling in cleaned counts after a
 * clean. If that object is still CompletePending and results exist, it recounts what was found per
 * category, pushes the numbers into the scan view model and picks a level for each section by
 * license state; otherwise it zeroes the found counts. The settings are stored through
 * GENERAL_SETTINGS and kept in LastScanSettings, then the PUA, manual-repair and OTS state is
 * refreshed.
 */
using System;
using System.Linq;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;
using JALVEMEX.ViewModel.Dialogs;
using JALVEMEX.ViewModel.UC;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        #region 'Methods'

        /// <summary>
        /// IsScan is true after a scan and false after a clean. bIsUpdateForExclusion is read only
        /// when IsScan is true. The return value is only the XML save result from the first step;
        /// the later bookkeeping does not change it.
        /// </summary>
        public bool SaveLastScanResults(bool IsScan = true, bool bIsUpdateForExclusion = false)
        {
            var bIsSaved = false;
            try
            {
                // Stays false for an exclusion update. It is set through the ref argument after a
                // normal scan and from StopClean after a clean. Every later "not stopped" check
                // reads it.
                var bIsStopped = false;
                // Both branches below assign this, and every later step writes into this one
                // object before it is stored.
                cLastScanSettings lastScanSettings = null;
                if (oMainScanner.Data != null)
                {
                    // Excluded items never reach Data (the scanner leaves them out), so the whole
                    // list is saved; the flag returned by the method is this save's result alone,
                    // and it stays false when Data is null.
                    bIsSaved = GlobalObjects.SERIALIZE_DATA.SerializeObjToXML(oMainScanner.Data.ToList(), GlobalObjects.GetLastScanResultPath(), true);
                }

                if (IsScan)
                {
                    // Runs before the last-scan details are loaded, on both the normal and the
                    // exclusion path.
                    UpdateOemDriverCount();
                    if (bIsUpdateForExclusion)
                    {
                        // An exclusion update reloads the stored details as they are, so
                        // bIsStopped stays false.
                        lastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                    }
                    else
                    {
                        lastScanSettings = GetCleanCompleteLastScanDetails(ref bIsStopped);
                    }
                }
                else
                {
                    // After a clean, the scanner's StopClean flag decides whether the clean counts
                    // as interrupted in the checks below.
                    bIsStopped = oMainScanner.StopClean;
                    // Starts from the stored details, so TotalErrorCount and the ScanClean levels
                    // read below are still the values saved by the previous run.
                    lastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                    // Each result adds its FoundItemCount rather than 1, so a single result
                    // holding many traces counts for all of them.
                    lastScanSettings.CleanJunkCount = (int)oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) && !r.IsPUAItem)).Sum(item => FoundItemCount(item));
                    lastScanSettings.CleanJunkSize = oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) || GlobalObjects.ScanResultsFilterPredicatePrivacy(r))).Sum(item => FoundItemSize(item));
                    // The && binds tighter than ||, so the Registry type check applies only to
                    // "System"; a result of any type with Record3 "Software" or "Uninstall", or
                    // a startup item, is also counted.
                    lastScanSettings.CleanRegCount = oMainScanner.Data.Count(r => (GlobalObjects.ScanResultsFilterPredicateRegistry(r) && GetRegisrtyCount(r) || GetRegisrtyHistory(r) || GetRegisrtyUninstalls(r) || r.SubCategory == eSubTypes.Startup));
                    // PUA items are left out of the cleaned security count, while the found
                    // SecCount further down includes them.
                    lastScanSettings.CleanSecCount = oMainScanner.Data.Count(r => (GlobalObjects.ScanResultsFilterPredicateSecurity(r) && !r.IsPUAItem));
                    lastScanSettings.CleanPrivacyCount = (int)oMainScanner.Data.Where(r => GlobalObjects.ScanResultsFilterPredicatePrivacy(r)).Sum(item => FoundItemCount(item));
                    // This sum overwrites the junk-only figure above, so the count reported after
                    // a clean includes privacy traces. Summing the item counts then casting to int means
                    // a total above int.MaxValue wraps to a wrong value rather than failing.
                    lastScanSettings.CleanJunkCount = (int)oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) || GlobalObjects.ScanResultsFilterPredicatePrivacy(r))).Sum(item => FoundItemCount(item));
                    // A driver result that is no longer outdated counts as updated. With 5 driver
                    // results and 2 still outdated, this gives 3, the total gives 5 and the
                    // outdated count gives 2.
                    lastScanSettings.UpdateDriverCount = oMainScanner.Data.Where(r => (r.DriverFoundItem != null && !r.DriverFoundItem.IsOutdated)).Count();
                    lastScanSettings.TotalDriverScanCount = oMainScanner.Data.Where(r => r.DriverFoundItem != null).Count();
                    lastScanSettings.DriverOutdatedCount = oMainScanner.Data.Where(r => (r.DriverFoundItem != null && r.DriverFoundItem.IsOutdated)).Count();
                    lastScanSettings.CleanDate = DateTime.Now;
                    // Adds UpdateDriverCount and DriverOutdatedCount, so every driver result
                    // enters the total once, whether or not its update went through.
                    lastScanSettings.CleanTotalCount = lastScanSettings.CleanRegCount + lastScanSettings.CleanSecCount + lastScanSettings.CleanJunkCount + lastScanSettings.CleanPrivacyCount + lastScanSettings.UpdateDriverCount + lastScanSettings.DriverOutdatedCount;

                    var eFreeCleanSectionType = GlobalObjects.GetFreeCleanSection();
                    // The full clean path is taken when the free-clean setting covers all sections
                    // or the license is registered. Otherwise the free-count path in the else
                    // branch runs.
                    if (EnumExtensions.HasFlag(eFreeCleanSectionType, cEnumsAll.eFreeCleanSection.All) || GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        if (bIsStopped == false)
                        {
                            // On a failed driver update, an error dialog is shown and CleanStatus
                            // keeps its loaded value. The phone display status only chooses which
                            // message text is used.
                            if (oMainScanner.IsDriverUpdateFailed)
                            {
                                cDialogNotifier.InformDialog(StringLoader.GetString(cStringIDs.DNU_STARTSCAN_FALURE_SUBHEADER_TEXT), StringLoader.GetString(GlobalObjects.GetPhoneDisplayStatus() ? cStringIDs.DNU_DRIVER_UPDATE_SCAN_FAIL_MESSAGE : cStringIDs.DNU_STARTSCAN_FALURE_MESSAGE), MessageDialogType.OK);
                            }
                            else
                            {
                                // Marking the clean complete here makes the CompletePending test
                                // below fail, so the method goes to the branch that zeroes the
                                // found counts.
                                lastScanSettings.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
                                GlobalObjects.SetCleanCompleteOnceStatus(lastScanSettings.CleanDate);
                            }
                        }
                    }
                    else
                    {
                        int nFreeCount = GlobalObjects.GetFreeCleanCount();
                        // Compares against the previous run's TotalErrorCount, which has not been
                        // recomputed yet. For example, a free count of 5 against a stored total of
                        // 5 completes the clean, but 5 against 8 does not.
                        if (nFreeCount == lastScanSettings.TotalErrorCount && bIsStopped == false)
                        {
                            lastScanSettings.CleanStatus = cEnumsAll.eCleanStatus.CleanComplete;
                            GlobalObjects.SetCleanCompleteOnceStatus(lastScanSettings.CleanDate);
                        }

                        // Any positive free count on a clean that was not stopped records the
                        // clean date, even when the status was not set to complete. In the
                        // 5-against-8 case, only the date is recorded.
                        if (nFreeCount > 0 && bIsStopped == false)
                        {
                            GlobalObjects.SetCleanCompleteOnceStatus(lastScanSettings.CleanDate);
                        }
                    }
                }

                // Only a still-pending status recounts the found items. Complete or any other
                // status goes to the else branch, which resets the found counts to zero.
                if (lastScanSettings.CleanStatus == cEnumsAll.eCleanStatus.CompletePending)
                {
                    if (oMainScanner.Data != null && oMainScanner.Data.Count > 0)
                    {
                        // RegCount counts every registry-filtered result. The next three lines
                        // split that same subset by the System, Software and Uninstall helpers.
                        lastScanSettings.RegCount = oMainScanner.Data.Count(ObjRes => GlobalObjects.ScanResultsFilterPredicateRegistry(ObjRes));
                        lastScanSettings.RegSystemCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateRegistry(ObjRes)).Count(val => GetRegisrtyCount(val));
                        lastScanSettings.RegSoftwareCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateRegistry(ObjRes)).Count(val => GetRegisrtyHistory(val));
                        lastScanSettings.RegUninstallCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateRegistry(ObjRes)).Count(val => GetRegisrtyUninstalls(val));
                        // Counts startup items across all results, not only the registry-filtered
                        // ones.
                        lastScanSettings.RegStartupDisplayCount = oMainScanner.Data.Count(val => val.SubCategory == eSubTypes.Startup);
                        lastScanSettings.SecCount = oMainScanner.Data.Count(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes));
                        // Looks at the whole result list, so a PUA/PUP trace in any category sets
                        // this flag.
                        lastScanSettings.IsPUAPIPItemFound = GlobalObjects.IsPUAPUPTraceFound(oMainScanner.Data);

                        // The five security sub-counts below all split the security-filtered
                        // subset, each by its own helper.
                        lastScanSettings.SecFileCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes)).Count(val => GetSecFile(val));

                        lastScanSettings.SecStartupCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes)).Count(val => GetSecStart(val));

                        lastScanSettings.SecRegistryCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes)).Count(val => GetSecRegistry(val));

                        lastScanSettings.SecServiceCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes)).Count(val => GetSecService(val));

                        lastScanSettings.SecBrowserCount = oMainScanner.Data.Where(ObjRes => GlobalObjects.ScanResultsFilterPredicateSecurity(ObjRes)).Count(val => GetSecBrowser(val));

                        // The found counts for junk and privacy sum the item counts in the same way as
                        // the clean counts, so they share the same int overflow limit.
                        lastScanSettings.JunkCount = (int)oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) && !r.IsPUAItem)).Sum(item => FoundItemCount(item));
                        lastScanSettings.JunkSize = oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) || GlobalObjects.ScanResultsFilterPredicatePrivacy(r))).Sum(item => FoundItemSize(item));
                        lastScanSettings.PrivacyCount = (int)oMainScanner.Data.Where(r => GlobalObjects.ScanResultsFilterPredicatePrivacy(r)).Sum(item => FoundItemCount(item));
                        lastScanSettings.PrivacySize = oMainScanner.Data.Where(r => (GlobalObjects.ScanResultsFilterPredicateJunk(r) || GlobalObjects.ScanResultsFilterPredicatePrivacy(r))).Sum(item => FoundItemSize(item));
                        lastScanSettings.DriverOutdatedCount = oMainScanner.Data.Where(r => (r.DriverFoundItem != null && r.DriverFoundItem.IsOutdated)).Count();
                        // These values must be set before the percentages are read back from
                        // _scanViewModel a few lines down.
                        _scanViewModel.JunkSize = lastScanSettings.JunkSize;
                        _scanViewModel.JunkValue = lastScanSettings.JunkCount;
                        _scanViewModel.PrivSize = lastScanSettings.PrivacySize;
                        _scanViewModel.PrivValue = lastScanSettings.PrivacyCount;
                        // The junk totals add junk and privacy together, for example 10 junk and 4
                        // privacy items give a JunkTotalValue of 14.
                        _scanViewModel.JunkTotalSize = lastScanSettings.JunkSize + lastScanSettings.PrivacySize;
                        _scanViewModel.JunkTotalValue = lastScanSettings.JunkCount + lastScanSettings.PrivacyCount;
                        _scanViewModel.RegTotalValue = lastScanSettings.RegCount;
                        _scanViewModel.SecurityTotalValue = lastScanSettings.SecCount;
                        // These percentages are read back from the scan view model after its
                        // values were set just above, so the assignments to _scanViewModel must
                        // come first.
                        lastScanSettings.RegPercent = (int)_scanViewModel.RegFoundPercent;
                        lastScanSettings.JunkPercent = (int)_scanViewModel.JunkFoundPercent;
                        lastScanSettings.SecurityPercent = (int)_scanViewModel.SecurityFoundPercent;
                        lastScanSettings.DriverPercent = (int)_scanViewModel.DriverFoundPercent;

                        lastScanSettings.TotalDriverScanCount = oMainScanner.Data.Where(r => (r.DriverFoundItem != null)).Count();
                        // Sums the found counts, for example 3 registry, 1 security, 10 junk, 4
                        // privacy and 2 outdated drivers give 20.
                        lastScanSettings.TotalErrorCount = lastScanSettings.RegCount + lastScanSettings.SecCount + lastScanSettings.JunkCount + lastScanSettings.PrivacyCount + lastScanSettings.DriverOutdatedCount;

                        // With nothing found, UpdateClenanStatusFromUserStats builds the stored
                        // object and no per-section levels are set here.
                        if (lastScanSettings.TotalErrorCount > 0)
                        {
                            // This branch runs only when a clean was stopped partway. A scan, or a
                            // clean that ran to the end, takes the else branch.
                            if (IsScan == false && oMainScanner.StopClean == true)
                            {
                                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                                {
                                    lastScanSettings.ScanCleanFinalLevel = (int)cUIEnum.eScanCleanLevel.CleanComplete;
                                    // For a scanned section, any items still found give
                                    // CleanComplete. If none remain but some were cleaned, it gets
                                    // CleanInterrupt; otherwise its level is left unchanged. For
                                    // example, SecCount 0 with CleanSecCount 4 gives
                                    // CleanInterrupt. An unscanned section always keeps its level.
                                    lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(lastScanSettings.ScanCleanSecurityPercent) ? (lastScanSettings.SecCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (lastScanSettings.CleanSecCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanInterrupt : lastScanSettings.ScanCleanSecurityPercent)) : lastScanSettings.ScanCleanSecurityPercent;
                                    lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(lastScanSettings.ScanCleanJunkPercent) ? (lastScanSettings.JunkPrivCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (lastScanSettings.CleanJunkPrivCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanInterrupt : lastScanSettings.ScanCleanJunkPercent)) : lastScanSettings.ScanCleanJunkPercent;
                                    lastScanSettings.ScanCleanRegPercent = IsSectionScanned(lastScanSettings.ScanCleanRegPercent) ? (lastScanSettings.RegCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (lastScanSettings.CleanRegCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanInterrupt : lastScanSettings.ScanCleanRegPercent)) : lastScanSettings.ScanCleanRegPercent;
                                    lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(lastScanSettings.ScanCleanDriverPercent) ? (lastScanSettings.DriverOutdatedCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (lastScanSettings.CleanSecCount > 0 ? (int)cUIEnum.eScanCleanLevel.CleanInterrupt : lastScanSettings.ScanCleanDriverPercent)) : lastScanSettings.ScanCleanDriverPercent;
                                }
                                else
                                {
                                    lastScanSettings.ScanCleanFinalLevel = (int)cUIEnum.eScanCleanLevel.ScanClean_Complete;
                                    // On an unregistered copy, each scanned section gets
                                    // ScanClean_Complete when it still has found items and
                                    // ScanClean_SecCompleted when it has none. The driver line
                                    // uses the SecInProgress and SecInterrupt pair instead.
                                    lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(lastScanSettings.ScanCleanSecurityPercent) ? (lastScanSettings.SecCount > 0 ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanClean_SecCompleted) : lastScanSettings.ScanCleanSecurityPercent;
                                    lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(lastScanSettings.ScanCleanJunkPercent) ? (lastScanSettings.JunkPrivCount > 0 ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanClean_SecCompleted) : lastScanSettings.ScanCleanJunkPercent;
                                    lastScanSettings.ScanCleanRegPercent = IsSectionScanned(lastScanSettings.ScanCleanRegPercent) ? (lastScanSettings.RegCount > 0 ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanClean_SecCompleted) : lastScanSettings.ScanCleanRegPercent;
                                    lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(lastScanSettings.ScanCleanDriverPercent) ? (lastScanSettings.DriverOutdatedCount > 0 ? (int)cUIEnum.eScanCleanLevel.ScanClean_SecInProgress : (int)cUIEnum.eScanCleanLevel.ScanClean_SecInterrupt) : lastScanSettings.ScanCleanDriverPercent;
                                }                                
                            }
                            else
                            {
                                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                                {
                                    lastScanSettings.ScanCleanFinalLevel = (int)cUIEnum.eScanCleanLevel.CleanComplete;
                                    // This overload of IsSectionScanned also takes the result
                                    // screen, so each section is checked against its own screen.
                                    // Scanned sections get the complete level and the others get
                                    // ScanCleanInterrupt.
                                    lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(cEventHandler.eResultChildScreen.Malware, lastScanSettings.ScanCleanSecurityPercent) ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(cEventHandler.eResultChildScreen.DiskSpeedup, lastScanSettings.ScanCleanJunkPercent) ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanRegPercent = IsSectionScanned(cEventHandler.eResultChildScreen.SystemSpeedup, lastScanSettings.ScanCleanRegPercent) ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(cEventHandler.eResultChildScreen.DriverUpdater, lastScanSettings.ScanCleanDriverPercent) ? (int)cUIEnum.eScanCleanLevel.CleanComplete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                }
                                else
                                {
                                    lastScanSettings.ScanCleanFinalLevel = (int)cUIEnum.eScanCleanLevel.ScanClean_Complete;
                                    // Unregistered copies use ScanClean_Complete for scanned
                                    // sections, except drivers, which get ScanClean_SecInProgress.
                                    lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(cEventHandler.eResultChildScreen.Malware, lastScanSettings.ScanCleanSecurityPercent) ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(cEventHandler.eResultChildScreen.DiskSpeedup, lastScanSettings.ScanCleanJunkPercent) ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanRegPercent = IsSectionScanned(cEventHandler.eResultChildScreen.SystemSpeedup, lastScanSettings.ScanCleanRegPercent) ? (int)cUIEnum.eScanCleanLevel.ScanClean_Complete : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                    lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(cEventHandler.eResultChildScreen.DriverUpdater, lastScanSettings.ScanCleanDriverPercent) ? (int)cUIEnum.eScanCleanLevel.ScanClean_SecInProgress : (int)cUIEnum.eScanCleanLevel.ScanCleanInterrupt;
                                }                                    
                            }
                            // Stores the object as changed here, without passing it through the
                            // user-stats helper.
                            GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(lastScanSettings);
                        }
                        else
                        {
                            // Stores whatever UpdateClenanStatusFromUserStats returns. That may
                            // not be the same object that is later assigned to LastScanSettings.
                            GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(UpdateClenanStatusFromUserStats(bIsStopped, lastScanSettings));
                        }
                    }
                    else
                    {
                        // An empty or null result list skips every recount. After a scan the
                        // loaded details are handed on; after a clean, null is passed.
                        if (IsScan)
                        {
                            GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(UpdateClenanStatusFromUserStats(bIsStopped, lastScanSettings));
                        }
                        else
                        {
                            GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(UpdateClenanStatusFromUserStats(bIsStopped, null));
                        }
                    }
                }
                else
                {
                    // The Clean* counts filled in after a clean are not reset here, because the
                    // level choices below read them.
                    lastScanSettings.JunkSize = lastScanSettings.TotalErrorCount = lastScanSettings.RegCount = lastScanSettings.SecCount = lastScanSettings.JunkCount = lastScanSettings.PrivacyCount = 0;
                    lastScanSettings.DriverOutdatedCount = lastScanSettings.TotalDriverScanCount = 0;
                    lastScanSettings.IsPUAPIPItemFound = false;
                    lastScanSettings.RegSystemCount = 0;
                    lastScanSettings.RegSoftwareCount = 0;
                    lastScanSettings.RegUninstallCount = 0;
                    lastScanSettings.SecFileCount = 0;
                    lastScanSettings.SecStartupCount = 0;
                    lastScanSettings.SecRegistryCount = 0;
                    lastScanSettings.SecServiceCount = 0;
                    lastScanSettings.SecBrowserCount = 0;
                    lastScanSettings.PrivacySize = lastScanSettings.JunkSize = 0;
                    lastScanSettings.PrivacyCount = lastScanSettings.JunkCount = 0;
                    lastScanSettings.DriverOutdatedCount = 0;
                    lastScanSettings.RegStartupDisplayCount = 0;
                    // All four section percentages get the same fixed value here instead of being
                    // read from _scanViewModel.
                    lastScanSettings.RegPercent = lastScanSettings.JunkPercent = lastScanSettings.SecurityPercent = lastScanSettings.DriverPercent = 25;
                    lastScanSettings.CleanDate = DateTime.Now;

                    if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                    {
                        // A registered copy uses one level for all sections, CleanComplete after a
                        // scan and CleanInterrupt after a clean. A scanned section takes it only
                        // if its clean count is positive, for example CleanRegCount 2 after a
                        // clean gives CleanInterrupt. Otherwise the section keeps its stored
                        // level.
                        var percentageLevel = (IsScan ? cUIEnum.eScanCleanLevel.CleanComplete : cUIEnum.eScanCleanLevel.CleanInterrupt);
                        lastScanSettings.ScanCleanFinalLevel = (int)(percentageLevel);
                        lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(lastScanSettings.ScanCleanSecurityPercent) ? (lastScanSettings.CleanSecCount > 0 ? (int)percentageLevel : lastScanSettings.ScanCleanSecurityPercent) : lastScanSettings.ScanCleanSecurityPercent;
                        lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(lastScanSettings.ScanCleanJunkPercent) ? (lastScanSettings.CleanJunkPrivCount > 0 ? (int)percentageLevel : lastScanSettings.ScanCleanJunkPercent) : lastScanSettings.ScanCleanJunkPercent;
                        lastScanSettings.ScanCleanRegPercent = IsSectionScanned(lastScanSettings.ScanCleanRegPercent) ? (lastScanSettings.CleanRegCount > 0 ? (int)percentageLevel : lastScanSettings.ScanCleanRegPercent) : lastScanSettings.ScanCleanRegPercent;
                        lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(lastScanSettings.ScanCleanDriverPercent) ? (lastScanSettings.UpdateDriverCount > 0 ? (int)percentageLevel : lastScanSettings.ScanCleanDriverPercent) : lastScanSettings.ScanCleanDriverPercent;
                    }
                    else
                    {
                        // Unregistered copies get a second level that applies only to the driver
                        // section. Every scanned section takes its value regardless of counts.
                        var percentageVal1 = (IsScan ? cUIEnum.eScanCleanLevel.ScanClean_Complete : cUIEnum.eScanCleanLevel.ScanClean_SecCompleted);
                        var percentageVal2 = (IsScan ? cUIEnum.eScanCleanLevel.ScanClean_SecInProgress : cUIEnum.eScanCleanLevel.ScanClean_SecInterrupt);
                        lastScanSettings.ScanCleanFinalLevel = (int)percentageVal1;
                        lastScanSettings.ScanCleanSecurityPercent = IsSectionScanned(lastScanSettings.ScanCleanSecurityPercent) ? (int)percentageVal1 : lastScanSettings.ScanCleanSecurityPercent;
                        lastScanSettings.ScanCleanJunkPercent = IsSectionScanned(lastScanSettings.ScanCleanJunkPercent) ? (int)percentageVal1 : lastScanSettings.ScanCleanJunkPercent;
                        lastScanSettings.ScanCleanRegPercent = IsSectionScanned(lastScanSettings.ScanCleanRegPercent) ? (int)percentageVal1 : lastScanSettings.ScanCleanRegPercent;
                        lastScanSettings.ScanCleanDriverPercent = IsSectionScanned(lastScanSettings.ScanCleanDriverPercent) ? (int)percentageVal2 : lastScanSettings.ScanCleanDriverPercent;
                    }
                    GlobalObjects.GENERAL_SETTINGS.SetLastScanDetails(lastScanSettings);
                }

                // This assignment happens on every path that reaches here, including the ones that
                // stored the helper's result instead of this object.
                LastScanSettings = lastScanSettings;
                GetScanFinalLevel();

                // Reads oMainScanner.Data directly, so it runs after the settings are stored,
                // whether or not results were found.
                GlobalObjects.SetOnlyPUAItems(oMainScanner.Data);

                // Manual repair is shown only after a clean, in the price-plan activation flow, on
                // a trial license.
                if (!IsScan && GlobalObjects.AppActivationFlow == cEnumsAll.eActivationFlow.PricePlan && GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                {
                    _scanResultViewModel.ShowManualRepair(true);
                }

                SetOTSVisibility();

                // Returns only the XML save result; none of the settings bookkeeping affects it.
                return bIsSaved;
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged and the method returns the save flag
                // as it was at that moment. Settings stored before the exception stay stored, and
                // any later steps are skipped.
                GlobalObjects.AppLogger.LogException(cStringIDs.TANALYTIC_CATEGORY_VIEW_MODEL, ex);
                return bIsSaved;
            }
            finally
            {
                // Runs on every exit, after the normal return and after the catch alike.
                MemoryManagement.FlushMemory();
            }
        }

        #endregion

    }
}
