/*
 * Runs four real-time monitors (startup entries, application event log, recycle bin and session
 * switch) and funnels what each finds into the single RealTimeMonitorItemFound event, tagged with
 * an eRealtimeMonitorType. StartAllRealTimeMonitor tears down any existing monitor, builds a fresh
 * one, wires its event to a private handler and starts it. StopAllRealTimeMonitor does only the
 * teardown, and ShieldPartialActivation picks between the two. The recycle-bin, event-log and
 * startup handlers drop events when their settings flag is set or the app is busy, while the
 * session handler instead requires a clean trial licence. Startup items also pass a prefix skip
 * list and a file scan before being reported.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Linq;

using BrileDor.Base;
using BrileDor.Base.SecScanner;
using BrileDor.Shields;
using BrileDor.StartupManager;
using BrileDor.JunkBase;


namespace BrileDor.Shield
{
    public class cShields
    {
        #region "Variables"
        private cStartupMonitor oStartManager;
        private cEventViewerMonitor oEventViewer;
        private cRecycleBinMonitor oRecycleBinMonitor;
        private cSystemMonitor oSystemMonitor;
        /// <summary>
        /// Recycle-bin item count at the last report, compared against each new scan in
        /// RecycleBinFilesFormdeleted so that only growth of the bin is reported.
        /// </summary>
        private long iRecycleBinItemCount = 0;
        /// <summary>
        /// Case-insensitive prefixes tested against a new startup item's display name and
        /// description. If the constructor fails this stays null; isAllowedForSkipThreat then
        /// catches the resulting exception and returns false, so every item goes to the scan.
        /// </summary>
        internal List<string> lstSkipForThreatShield = null;
        internal List<string> UninstallByStartup = new List<string>();

        #endregion

        /// <summary>
        /// The runtime type of oResult follows oRealtimeMonitorType as the handlers below pass it:
        /// cRecycleBinItem, cApplicationEventLogDetail, cStartupItem, or a boxed
        /// SessionSwitchReason.
        /// </summary>
        public delegate void delMonitorItemFound(cEnumsAll.eRealtimeMonitorType oRealtimeMonitorType, object oResult);
        public event delMonitorItemFound RealTimeMonitorItemFound;

        /// <summary>
        /// Builds the skip list by concatenating two lists, so entries present in both are kept
        /// twice. This is harmless because matching only asks whether any entry hits. An entry
        /// ending in a space matches only names where that space follows the prefix.
        /// </summary>
        public cShields()
        {
            List<string> lstAllowSkipForThreat = null, lstAllowSkipIfDescMatch = null;
            try
            {
                lstAllowSkipForThreat = new List<string>()
                {
                    "Intel HD Graphics Driver Application",
                    "Intel Graphics Driver Application",
                    "Intel Graphics Control Panel", "AMD External Events", "OneKey Recovery",
                    "Logitech Internal ", "Logitech Logi Options Tray",
                    "PowerToys System Tray", "Logitech G HUB", "Google Update", "Microsoft Edge Update",
                    "OneDriveStandaloneUpdaterTask", "NvTmMon_{B2FE1952-0186-46C3-BAEC-A80AA35AC5B8}", "CCleaner Smart Cleaning Monitor"
                };
                lstAllowSkipIfDescMatch = new List<string>()
                {
                    "Intel Graphics Control Panel", "Logitech Internal ", "Logitech Logi Options Tray",
                    "PowerToys System Tray", "NvTmMon_{B2FE1952-0186-46C3-BAEC-A80AA35AC5B8}",
                    "Intel® HD Graphics Control", "Intel® Graphics Device Control", "Google Update", "Update Core Logon",
                    "Microsoft Edge Update", "Adobe Acrobat Update", "Microsoft Office Report Message",
                    "Intel Graphics Command Center Monitor", "Logi One Touch", "Logitech Gaming Software",
                    "Logi Bolt", "Microsoft Telemetry Logon", "CCleaner Smart Cleaning Monitor", "Logi AI",
                    "Microsoft Visual Studio ", ".NET Core Runtime", "Microsoft Windows Desktop Runtime",
                    "Microsoft Word Checker Package"
                };
                lstSkipForThreatShield = new List<string>();
                lstSkipForThreatShield.AddRange(lstAllowSkipForThreat);
                lstSkipForThreatShield.AddRange(lstAllowSkipIfDescMatch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cShields.cShields", ex);
            }
            finally
            {
                lstAllowSkipForThreat = null;
                lstAllowSkipIfDescMatch = null;
            }
        }

        internal void StartAllRealTimeMonitor()
        {
            try
            {
                // Monitors start only for trial registration status. Any other status changes
                // nothing, so monitors already running from an earlier call keep running.
                if (Base.GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial)
                {
                    // The monitors are skipped only when SkipNotifierIfVM is set and the hardware
                    // also reports a virtual machine; if either is false they start.
                    if (!Base.GlobalObjects.SkipNotifierIfVM || !Base.GlobalObjects.oHardwareDetails.IsVirtualMachine)
                    {
                        #region "Realtime monitors"
                        // Each monitor is unsubscribed, stopped and dropped before its replacement
                        // is created, so repeated calls never leave two live monitors feeding the
                        // same handler. Removing with a new delegate instance works because
                        // delegates with the same target and method compare equal.
                        if (oStartManager != null)
                        {
                            oStartManager.StartupItemAdded -= new cStartupMonitor.delStartupItemAdded(startupItemAdded);
                            oStartManager.StopMonitors();
                            oStartManager = null;
                        }
                        oStartManager = new cStartupMonitor();
                        oStartManager.StartupItemAdded += new cStartupMonitor.delStartupItemAdded(startupItemAdded);
                        oStartManager.StartMonitors();
                        if (oEventViewer != null)
                        {
                            oEventViewer.ApplicationEventFound -= new cEventViewerMonitor.delApplicationEventFound(eventViewerApplicationEventFound);
                            oEventViewer.StopAppEventLog();
                            oEventViewer = null;
                        }

                        oEventViewer = new cEventViewerMonitor();
                        oEventViewer.ApplicationEventFound += new cEventViewerMonitor.delApplicationEventFound(eventViewerApplicationEventFound);
                        oEventViewer.StartAppEventLog();


                        // Reset before the recycle-bin monitor restarts, so the first later scan
                        // that finds any items is reported regardless of counts seen before.
                        iRecycleBinItemCount = 0;
                        if (oRecycleBinMonitor != null)
                        {
                            oRecycleBinMonitor.ApplicationEventFound -= new cRecycleBinMonitor.delApplicationEventFound(RecycleBinFilesFormdeleted);
                            oRecycleBinMonitor.StopMonitering();
                            oRecycleBinMonitor = null;
                        }

                        oRecycleBinMonitor = new cRecycleBinMonitor();
                        oRecycleBinMonitor.ApplicationEventFound += new cRecycleBinMonitor.delApplicationEventFound(RecycleBinFilesFormdeleted);
                        oRecycleBinMonitor.StartMonitering();

                        if (oSystemMonitor != null)
                        {
                            oSystemMonitor.SystemEventFound -= new cSystemMonitor.delSystemEventFound(SystemLockoutEventFound);
                            oSystemMonitor.EndSystemMonitor();
                            oSystemMonitor = null;
                        }
                        oSystemMonitor = new cSystemMonitor();
                        oSystemMonitor.SystemEventFound += new cSystemMonitor.delSystemEventFound(SystemLockoutEventFound);
                        oSystemMonitor.StartSystemMonitor();
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.StartAllRealTimeMonitor", ex);
            }
        }

        /// <summary>
        /// Called with one deleted item's path, but rescans the whole bin for totals and reports
        /// only when the item count has grown since the last report.
        /// </summary>
        private void RecycleBinFilesFormdeleted(string sItemFound)
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.RecycleBinShow)
                    return;

                // Checking the event for null avoids the bin scan entirely when nobody is
                // listening.
                if (!Base.GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    
                    cRecycleBinItem oRecycleBinItem = null;
                    cJunkPrivacyScanner oPrivacyScanner = null;
                    cPrivacyFoundItem oFilesFound = null;

                    try
                    {
                        oRecycleBinItem = new cRecycleBinItem();
                        oPrivacyScanner = new cJunkPrivacyScanner();                        

                        oFilesFound = oPrivacyScanner.GetRecycleBinItems();
                                                
                        if (oFilesFound != null)
                        {
                            oRecycleBinItem.sDeletedItem = sItemFound;
                            oRecycleBinItem.TotalItemCount = oFilesFound.TotalItem;
                            oRecycleBinItem.TotalItemSize = oFilesFound.FileSize;
                            // A bin with zero total size is never reported, even when its item
                            // count is positive.
                            if (oRecycleBinItem.TotalItemSize > 0)
                            {
                                // If the bin shrank, the stored count falls back to 0 so it can be
                                // reported again. For example, stored 5 and scan 3 resets to 0;
                                // since 3 > 0 it reports and stores 3. A later scan of 3 reports
                                // nothing, and a scan of 7 reports and stores 7.
                                iRecycleBinItemCount = (iRecycleBinItemCount > oFilesFound.TotalItem ? 0 : iRecycleBinItemCount);
                                if (oFilesFound.TotalItem > iRecycleBinItemCount)
                                {
                                    iRecycleBinItemCount = oFilesFound.TotalItem;
                                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.RecycleBinItem, oRecycleBinItem);
                                }
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        Base.GlobalObjects.AppLogger.LogException("cShields.RecycleBinFilesFormdeleted1", ex);
                    }
                    finally
                    {
                        oRecycleBinItem = null;
                        oPrivacyScanner = null;
                        oFilesFound = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.RecycleBinFilesFormdeleted", ex);
            }
        }

        private void eventViewerApplicationEventFound(cApplicationEventLogDetail oApplicationEventLogDetail)
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.AppCrashShow)
                    return;

                // The detail object is forwarded unchanged; the only filtering is the setting and
                // busy checks.
                if (!Base.GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.ApplicationEventLog, oApplicationEventLogDetail);
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.eventViewerApplicationEventFound", ex);
            }
        }

        /// <summary>
        /// Items whose name or description starts with a skip-list entry are dropped. Every other
        /// item goes to a one-item file scan whose callback decides whether it is reported.
        /// </summary>
        private void startupItemAdded(cStartupItem oStartupItem)
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.StartupShow)
                    return;

                if (!Base.GlobalObjects.IsAppBusy() && RealTimeMonitorItemFound != null)
                {
                    try
                    {
                        if (!isAllowedForSkipThreat(oStartupItem.DisplayName, oStartupItem.Desc))
                        {
                            // A new scanner and subscription are created for each item and the
                            // instance is not kept, so fileScanner_StartupItemScanned is the only
                            // path by which the result returns.
                            cFileSysteScanner oFileScanner = new cFileSysteScanner();
                            oFileScanner.StartupItemScanned += fileScanner_StartupItemScanned;
                            oFileScanner.BeginScan(new List<cStartupItem>() { oStartupItem }, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Base.GlobalObjects.AppLogger.LogException("cShields.startupItemAdded", ex);
                    }
                    finally
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.startupItemAdded2", ex);
            }
        }

        /// <summary>
        /// Reports an item only once the scanner has given it a status other than NotScanned. The
        /// setting and busy checks were applied before the scan and are not repeated here.
        /// </summary>
        private void fileScanner_StartupItemScanned(cStartupItem oStartupItem)
        {
            try
            {
                if (oStartupItem.ScanStatus != eScanStatus.NotScanned)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.StartupItem, oStartupItem);
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.fileScanner_StartupItemScanned", ex);
            }
        }

        /// <summary>
        /// Tears down whichever monitors exist and nulls their fields so StartAllRealTimeMonitor
        /// can build new ones. Fields that are already null are skipped, so a second call has
        /// nothing to stop.
        /// </summary>
        internal void StopAllRealTimeMonitor()
        {
            try
            {
                #region "Realtime monitors"
                if (oStartManager != null)
                {
                    oStartManager.StartupItemAdded -= new cStartupMonitor.delStartupItemAdded(startupItemAdded);
                    oStartManager.StopMonitors();
                    oStartManager = null;
                }
                if (oEventViewer != null)
                {
                    oEventViewer.ApplicationEventFound -= new cEventViewerMonitor.delApplicationEventFound(eventViewerApplicationEventFound);
                    oEventViewer.StopAppEventLog();
                    oEventViewer = null;
                }

                if (oRecycleBinMonitor != null)
                {
                    oRecycleBinMonitor.ApplicationEventFound -= new cRecycleBinMonitor.delApplicationEventFound(RecycleBinFilesFormdeleted);
                    oRecycleBinMonitor.StopMonitering();
                    oRecycleBinMonitor = null;
                }
                if(oSystemMonitor !=null)
                {
                    oSystemMonitor.SystemEventFound += new cSystemMonitor.delSystemEventFound(SystemLockoutEventFound);
                    oSystemMonitor.EndSystemMonitor();
                    oSystemMonitor = null;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.StopAllRealTimeMonitor", ex);
            }
        }

        /// <summary>
        /// After the activation state is reset (the main window's activate-now result), the
        /// shields are applied again as at start-up: started when SystemCare is on (the licence
        /// check stays in StartAllRealTimeMonitor), stopped otherwise.
        /// </summary>
        public void ShieldPartialActivation()
        {
            try
            {
                if (GlobalObjects.GENERAL_SETTINGS.SystemCare)
                {
                    StartAllRealTimeMonitor();
                }
                else
                {
                    StopAllRealTimeMonitor();
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.ShieldPartialActivation", ex);
            }
        }

        /// <summary>
        /// Reached through cSystemMonitor, which forwards only session unlocks. The licence check
        /// runs when the event fires, not when the monitor started: only a trial registration with
        /// IsTrailClean set is reported.
        /// </summary>
        private void SystemLockoutEventFound(SessionSwitchReason oSessionSwitchReason)
        {
            try
            {
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Trial && GlobalObjects.LicManager.regDetails.IsTrailClean)
                {
                    RealTimeMonitorItemFound(cEnumsAll.eRealtimeMonitorType.SystemMonitorEvent, oSessionSwitchReason);
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.SystemLockoutEventFound", ex);
            }
        }

        /// <summary>
        /// True when any skip-list entry is a case-insensitive prefix of the name or of the
        /// description; for example, name "abc tray helper" against entry "ABC Tray" gives true. A
        /// null or empty name and description never match.
        /// </summary>
        private bool isAllowedForSkipThreat(string sName, string sDesc)
        {
            bool bAllowedForSkipThreat = false;
            try
            {
                // Counts matches across the whole list only to test whether there is at least one
                // hit.
                if (lstSkipForThreatShield.Count(
                    X => isMatchBasedOnStartingWithS(sName, X) || isMatchBasedOnStartingWithS(sDesc, X)) > 0)
                {
                    bAllowedForSkipThreat = true;
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.isAllowedForSkipThreat", ex);
            }
            return bAllowedForSkipThreat;
        }

        /// <summary>
        /// The second argument receives the skip-list entry and the first the text being tested.
        /// The result is true only when the lowered text begins with the lowered entry, and a null
        /// or empty argument gives false.
        /// </summary>
        private bool isMatchBasedOnStartingWithS(string sName, string sDesc)
        {
            bool bIsExactMatch = false;
            try
            {
                if (!string.IsNullOrEmpty(sName) && !string.IsNullOrEmpty(sDesc) &&
                    sName.ToLower().StartsWith(sDesc.ToLower()))
                {
                    bIsExactMatch = true;
                }
            }
            catch (Exception ex)
            {
                Base.GlobalObjects.AppLogger.LogException("cShields.isMatchBasedOnStartingWithS", ex);
            }
            return bIsExactMatch;
        }
    }
}
