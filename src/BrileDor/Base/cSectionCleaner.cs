/*
 * Removes items found by earlier scans, one section at a time, and turns the cleaners' own
 * callbacks into a single set of section events for a caller such as a progress display. The
 * constructor creates the malware cleaner and the junk/privacy scanner and subscribes to their
 * initiate, progress and complete callbacks, which are forwarded as section started, progress and
 * section completed events. CleanFoundItems raises eCleaningStarted, dispatches on the requested
 * section, and raises eCleaningCompleted in its finally block. CleanSystemSpeedupTraces removes
 * SystemSpeedup registry and shortcut entries here, entry by entry, using a registry helper with
 * RegistryKey fallbacks. StopClean only sets stop flags, which the cleaners check while they run.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using BrileDor.SecBase;

namespace BrileDor.Base
{
    public class cSectionCleaner
    {
        #region Delegates declaration
        /// <summary>
        /// Progress handlers receive the item text, the running count of handled entries and the
        /// section. The other delegates carry only the section, or nothing at all.
        /// </summary>
        public delegate void delCleaningCompleted();
        public delegate void delCleaningProgress(string sCleaningItem, int nCleanCount, cEnumsAll.eFreeCleanSection oCleanSection);
        public delegate void delCleaningSectionCompleted(cEnumsAll.eFreeCleanSection oCleanSection);
        public delegate void delCleaningSectionStarted(cEnumsAll.eFreeCleanSection oCleanSection);
        public delegate void delCleaningStarted();
        #endregion

        #region Events declaration

        /// <summary>
        /// Calls some pre-cleaning method, if necessary
        /// </summary>
        public event delCleaningStarted eCleaningStarted;

        /// <summary>
        /// Section to be cleaned, starts
        /// </summary>
        public event delCleaningSectionStarted eCleaningSectionStarted;

        /// <summary>
        /// Overall clean progress, to be used with progress bar
        /// </summary>
        public event delCleaningProgress eCleaningProgress;

        /// <summary>
        /// Section cleaning is completed
        /// </summary>
        public event delCleaningSectionCompleted eCleaningSectionCompleted;

        /// <summary>
        /// Everything is added to cleaning queue.
        /// Now second-level cleaning objects can be released
        /// </summary>
        public event delCleaningCompleted eCleaningCompleted;
        #endregion
        /// <summary>
        /// Used here only to delete the files behind FileSystemShortcuts entries. The field is
        /// public, so other code can share the same scanner.
        /// </summary>
        public SecurityScanner oSecurityScanner;



        // Cleaners
        SecCleaner.cMalwareCleaner oMalwareCleaner;
        /// <summary>
        /// Both cleaners are created once in the constructor and reused for every CleanFoundItems
        /// call. StopClean reaches them through their StopClean property.
        /// </summary>
        JunkBase.cJunkPrivacyScanner oJunkPrivNewScanner;



        // clean variables
        bool bStopSystemSpeedupClean;
        /// <summary>
        /// Shared counter passed by ref to whichever cleaner runs. CleanSystemSpeedupTraces sets it
        /// to 0 at start and raises it once per handled entry, so after a run it holds that run's
        /// count.
        /// </summary>
        int g_CleanCount;


        #region Init
        /// <summary>
        /// If a construction step throws, the exception is logged and later fields stay null.
        /// StopClean copes with that through null checks. CleanFoundItems then throws inside its
        /// own try, which only logs, and the completion event still fires.
        /// </summary>
        public cSectionCleaner()
        {
            try
            {
                this.oSecurityScanner = new SecurityScanner();

                this.oMalwareCleaner = new SecCleaner.cMalwareCleaner();
                this.oMalwareCleaner.CleanInitiated +=
                    new SecCleaner.cMalwareCleaner.delCleanInitialized(this.oSecCleanInit);
                this.oMalwareCleaner.CleanProgress +=
                    new SecCleaner.cMalwareCleaner.delCleanProgress(this.oSecCleanProgress);
                this.oMalwareCleaner.CleanCompleted +=
                    new SecCleaner.cMalwareCleaner.delCleanCompleted(this.oSecCleanCompleted);


                this.oJunkPrivNewScanner = new JunkBase.cJunkPrivacyScanner();
                this.oJunkPrivNewScanner.JunkPrivCleanInitiated +=
                    new JunkBase.cJunkPrivacyScanner.delCleanInitialized(this.oJunkPrivCleanInit);
                this.oJunkPrivNewScanner.JunkPrivCleanProgress +=
                    new JunkBase.cJunkPrivacyScanner.delCleanProgress(this.oJunkPrivCleanProgress);
                this.oJunkPrivNewScanner.JunkPrivCleanCompleted +=
                    new JunkBase.cJunkPrivacyScanner.delCleanCompleted(this.oJunkPrivCleanCompleted);

            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> init", e);
            }
        }
        #endregion

        /// <summary>
        /// Only sets flags, so each cleaner stops at its own next check, not immediately. All sets
        /// all three flags. None, DriverUpdater and combined values match no case and change
        /// nothing.
        /// </summary>
        internal void StopClean(cEnumsAll.eFreeCleanSection clean_section)
        {
            try
            {
                switch (clean_section)
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        if (this.oMalwareCleaner != null)
                        {
                            this.oMalwareCleaner.StopClean = true;
                        }
                        break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        if (this.oJunkPrivNewScanner != null)
                        {
                            this.oJunkPrivNewScanner.StopClean = true;
                        }
                        break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        // CleanSystemSpeedupTraces reads this flag before each entry, but it
                        // clears the flag when it starts. A stop sent before a SystemSpeedup run
                        // begins is therefore lost.
                        this.bStopSystemSpeedupClean = true;
                        break;
                    case cEnumsAll.eFreeCleanSection.All:
                        this.bStopSystemSpeedupClean = true;
                        if (this.oMalwareCleaner != null)
                        {
                            this.oMalwareCleaner.StopClean = true;
                        }
                        if (this.oJunkPrivNewScanner != null)
                        {
                            this.oJunkPrivNewScanner.StopClean = true;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> eStopClean", e);
            }
        }

        #region external method to clean entries
        /// <summary>
        /// pass entries to be cleaned.
        /// </summary>
        /// <param name="oCleanSection"></param>
        public void CleanFoundItems(cEnumsAll.eFreeCleanSection oCleanSection, List<ScanResult> lstDataToClean, 
            List<string> lstFoldersPath)
        {
            // lstDataToClean goes to the section that is cleaned. lstFoldersPath is used only by
            // the DiskSpeedup cleaner.
            try
            {
                // Call cleaning started method, if any
                if (this.eCleaningStarted != null)
                {
                    // Raised before the dispatch, even for sections that end up cleaning nothing.
                    this.eCleaningStarted();
                }

                switch (oCleanSection)
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        // g_CleanCount is passed by ref so the cleaner updates the shared counter
                        // in place. For Security and DiskSpeedup, the section started, progress
                        // and completed events come back through the handlers subscribed in the
                        // constructor.
                        this.oMalwareCleaner.CleanItems(lstDataToClean, ref g_CleanCount);
                        break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        this.oJunkPrivNewScanner.RemoveJunkPrivTraces(lstFoldersPath, lstDataToClean, ref g_CleanCount);
                        break;
                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        // The completion flag is filled in by CleanSystemSpeedupTraces but is not
                        // read afterwards.
                        bool complete = false;
                        this.CleanSystemSpeedupTraces(lstDataToClean, ref g_CleanCount, ref complete);
                        break;
                    case cEnumsAll.eFreeCleanSection.None:
                        break;
                    // A case label matches only its exact value. These combinations, DriverUpdater
                    // and All clean nothing, while eCleaningStarted and eCleaningCompleted still
                    // fire.
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        break;
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        break;
                    case cEnumsAll.eFreeCleanSection.Security | cEnumsAll.eFreeCleanSection.DiskSpeedup | cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        break;
                    case cEnumsAll.eFreeCleanSection.DriverUpdater:
                        break;
                    case cEnumsAll.eFreeCleanSection.All:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Reached, for example, when a cleaner field is null because the constructor
                // failed partway.
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> CleanSelected", e);
            }
            finally
            {
                // Call cleaning finished method, if any
                if (this.eCleaningCompleted != null)
                {
                    // Runs whether the dispatch succeeded or threw. Unlike the other raises, which
                    // go through guarded helpers, this invocation sits outside a try, so an
                    // exception thrown by a subscriber here reaches the caller of CleanFoundItems.
                    this.eCleaningCompleted();
                }
            }
        }
        #endregion


        #region clean system speedup traces
        /// <summary>
        /// raise progress event
        /// </summary>
        /// <param name="nCleaned"></param>
        /// <param name="oScanResult"></param>
        private void RaiseProgressEvent(int nCleaned, ScanResult oScanResult)
        {
            try
            {
                // Builds three lines. For Key "Software\A" and Value "B" the text is the Root
                // name, then "Key: Software\A", then "Value: B". For a value named "%1", Value has
                // already been set to "" by the time this runs.
                string sText = string.Format("{0}\r\nKey: {1}\r\nValue: {2}", 
                    oScanResult.Root.ToString(), oScanResult.Key, oScanResult.Value);

                // Passes the running count through unchanged as the progress count.
                this.RaiseProgress(sText, nCleaned, cEnumsAll.eFreeCleanSection.SystemSpeedup);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> RaiseProgressEvent", e);
            }         
        }
        /// <summary>
        /// Value names equal to this, ignoring case, are handled in CleanSystemSpeedupTraces by
        /// clearing the name and possibly removing the whole key.
        /// </summary>
        private static string PARANORM_APP_PATH_DEFAULT = "%1";
        /// <summary>
        /// clean system speedup.
        /// </summary>
        /// <param name="lstScanResults"></param>
        /// <param name="post_clean_entries"></param>
        /// <param name="clean_complete"></param>
        private void CleanSystemSpeedupTraces(List<ScanResult> lstScanResults,
            ref int post_clean_entries, ref bool clean_complete)
        {
            try
            {
                // Counts every visited entry, including unknown ids and the one at which a stop is
                // seen. The stop flag is cleared next, so only a StopClean call made during the
                // loop ends it.
                int ncurr_entry = 0;
                // Local variables
                this.bStopSystemSpeedupClean = false;
                bool blnDeleted = false;

                // raise start cleaning event
                this.RaiseSectionCleaningStartedEvent(cEnumsAll.eFreeCleanSection.SystemSpeedup);
                // Reset after the section started event, so progress counts run from 1 up to the
                // number of handled entries.
                post_clean_entries = 0;

                // registry helper
                cRegMainLight oRegHelper = new cRegMainLight();

                // A null list throws here. The outer catch logs it, clean_complete stays false,
                // and the finally block still reports the section as completed.
                foreach (ScanResult oEntry in lstScanResults)
                {
                    // A failure on one entry is logged and the loop moves on to the next entry.
                    try
                    {
                        ncurr_entry++;
                        // Breaking out still reaches clean_complete = true, so a stopped run
                        // reports completion the same way a full run does.
                        if (bStopSystemSpeedupClean)
                        {
                            break;
                        }

                        // Id holds the kind of registry or file trace, and it picks the removal
                        // strategy below.
                        REG_RESULT_TYPE reg_type = (REG_RESULT_TYPE)oEntry.Id;
                        // flush every 100 entries cleaned
                        if (ncurr_entry % 100 == 0)
                        {
                            // With 250 entries, this runs before the 100th and the 200th entry are
                            // processed.
                            BrileDor.Utility.MemoryManagement.FlushMemory();
                        }

                        switch (reg_type)
                        {
                            // These kinds remove a single value. A value named like
                            // PARANORM_APP_PATH_DEFAULT is renamed to "" (the key's default
                            // value), and the key is deleted outright only when the default string
                            // reads empty and KeyIsEmpty holds. Otherwise the value is deleted
                            // below. oEntry.Value stays changed for the progress text and for
                            // later users of the entry.
                            case REG_RESULT_TYPE.ControlAppID:
                            case REG_RESULT_TYPE.ControlProcServer:
                            case REG_RESULT_TYPE.ControlTypeLib:
                            case REG_RESULT_TYPE.ControlInterfaceType:
                            case REG_RESULT_TYPE.ControlInterfaceProxy:
                            case REG_RESULT_TYPE.ControlTypeWin32:
                            case REG_RESULT_TYPE.ControlClassSubOpen:
                            case REG_RESULT_TYPE.ControlClassSubEdit:
                            case REG_RESULT_TYPE.User:
                            case REG_RESULT_TYPE.FullClassName:
                            case REG_RESULT_TYPE.FullClsid:
                            case REG_RESULT_TYPE.FullIcon:
                            case REG_RESULT_TYPE.Font:
                            case REG_RESULT_TYPE.Help:
                            case REG_RESULT_TYPE.Shared:
                            case REG_RESULT_TYPE.Startup:
                            case REG_RESULT_TYPE.Uninstall:
                            case REG_RESULT_TYPE.HistoryExplorer:
                            case REG_RESULT_TYPE.HistoryStart:
                            case REG_RESULT_TYPE.HistoryMenu:
                            case REG_RESULT_TYPE.DeepMs:
                            case REG_RESULT_TYPE.DeepSft:
                            case REG_RESULT_TYPE.Mru:
                            case REG_RESULT_TYPE.SoundStart:
                            case REG_RESULT_TYPE.StartManager:
                                // trying to delete the registry value
                                blnDeleted = false;
                                // log
                                GlobalObjects.AppLogger.WriteLogVerbose("Trying to delete registry value. Full Name: {0}, Key: {1}, Value: {2}, Data: {3}, Type: {4}",
                                    oEntry.Root.ToString(), oEntry.Key, oEntry.Value, oEntry.Data, reg_type);

                                // from system paranoid 
                                // check value
                                if (oEntry.Value.ToLower() == cSectionCleaner.PARANORM_APP_PATH_DEFAULT.ToLower())
                                {
                                    // must be deleted
                                    // set value = ""
                                    oEntry.Value = "";
                                    // log
                                    GlobalObjects.AppLogger.WriteLogVerbose("Trying to delete registry value step 2. Full Name: {0}, Key: {1}, Value: {2}, Data: {3}, KeyIsEmpty: {4}",
                                        oEntry.Root.ToString(), oEntry.Key, oEntry.Value, oEntry.Data,
                                        oRegHelper.KeyIsEmpty(oEntry.Root, oEntry.Key));

                                    // try delete key
                                    if (string.IsNullOrEmpty(oRegHelper.ReadString(oEntry.Root, oEntry.Key, oEntry.Value))
                                        && oRegHelper.KeyIsEmpty(oEntry.Root, oEntry.Key))
                                    {
                                        // delete the whole key
                                        blnDeleted = oRegHelper.DeleteKey(oEntry.Root, oEntry.Key);
                                    }
                                }

                                // try to delete value
                                if (!blnDeleted)
                                {
                                    // Reached when the key was not removed, which covers every
                                    // value whose name is not "%1".
                                    blnDeleted = oRegHelper.DeleteValue(oEntry.Root, oEntry.Key, oEntry.Value);
                                    // from system paranoid
                                    if (!blnDeleted)
                                    {
                                        // The same DeleteValue call is made a second time before
                                        // falling back to RegistryKey.
                                        blnDeleted = oRegHelper.DeleteValue(oEntry.Root, oEntry.Key, oEntry.Value);
                                        // try delete key
                                        if (!blnDeleted)
                                        {
                                            // try to delete using alternative method
                                            RegistryKey cregkey = null;
                                            try
                                            {
                                                // Opens the key writable through the root from
                                                // GlobalObjects.oHelper. A missing key gives null
                                                // and is skipped.
                                                cregkey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oEntry.Root)
                                                    .OpenSubKey(oEntry.Key, true);

                                                // RegistryKey.DeleteValue(name) throws when the
                                                // value does not exist. That exception lands in the
                                                // catch below.
                                                if (cregkey != null)
                                                {
                                                    // just delete the sub value
                                                    cregkey.DeleteValue(oEntry.Value);

                                                    // close
                                                    cregkey.Close();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failure here affects only this entry: it is
                                                // still counted and still reported.
                                                GlobalObjects.AppLogger.LogException("Alternative method to delete registry value failed!", ex);
                                                cregkey = null;
                                            }

                                        }
                                    }
                                }

                                // increment clean count
                                post_clean_entries += 1;

                                // set cleaned flag
                                oEntry.Cleaned = blnDeleted ? 1 : 0;

                                // raise clean progress event
                                this.RaiseProgressEvent(post_clean_entries, oEntry);
                                // The entry is counted and reported whether or not any delete
                                // attempt succeeded. Cleaned records 1 or 0 from blnDeleted.
                                break;

                            // These kinds remove a whole key. The helper's DeleteKey runs first,
                            // then a RegistryKey fallback, and last a DeleteValue on oEntry.Value.
                            case REG_RESULT_TYPE.ControlTypeHelp:
                            case REG_RESULT_TYPE.ControlClassSubExt:
                            case REG_RESULT_TYPE.HistoryLink:
                            case REG_RESULT_TYPE.AppPaths:
                            case REG_RESULT_TYPE.FullClsidEmptyRemoveKey:
                                // delete key
                                // trying to delete the registry key, value
                                blnDeleted = false;
                                // log
                                GlobalObjects.AppLogger.WriteLogVerbose("Trying to delete registry key. Full Name: {0}, Key: {1}, Value: {2}, Data: {3}, Type: {4}",
                                    oEntry.Root.ToString(), oEntry.Key, oEntry.Value, oEntry.Data, reg_type);


                                // try delete key
                                blnDeleted = oRegHelper.DeleteKey(oEntry.Root, oEntry.Key);

                                // The inner check repeats this one, so the RegistryKey fallback
                                // runs whenever DeleteKey returned false.
                                if (!blnDeleted)
                                {
                                    // from system paranoid
                                    // try delete key
                                    if (!blnDeleted)
                                    {
                                        RegistryKey cregkey = null;
                                        try
                                        {
                                            // Opens the key writable. A null result means the key
                                            // cannot be opened, and the code falls through to
                                            // DeleteValue.
                                            cregkey = GlobalObjects.oHelper.GetRootRegKeyFromEnumROOT(oEntry.Root)
                                                .OpenSubKey(oEntry.Key, true);

                                            // DeleteSubKeyTree is called with an empty name on the
                                            // opened key. The entry is marked deleted once that
                                            // call returns without throwing.
                                            if (cregkey != null)
                                            {
                                                // just delete the whole key
                                                cregkey.DeleteSubKeyTree("");
                                                // Set before Close, so the entry still counts as
                                                // deleted if Close throws; the catch then logs the
                                                // error.
                                                blnDeleted = true;

                                                // close
                                                cregkey.Close();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // If DeleteSubKeyTree throws, blnDeleted stays false
                                            // and the DeleteValue attempt below still runs.
                                            GlobalObjects.AppLogger.LogException("Alternative method to delete registry value failed!", ex);
                                            cregkey = null;
                                        }

                                    }

                                    // try to delete value
                                    if (!blnDeleted)
                                    {
                                        // Last resort: treat the entry as a value under the key.
                                        // Its result decides Cleaned.
                                        blnDeleted = oRegHelper.DeleteValue(oEntry.Root, oEntry.Key, oEntry.Value);
                                    }
                                }

                                // increment clean count
                                post_clean_entries += 1;

                                // set cleaned flag
                                oEntry.Cleaned = blnDeleted ? 1 : 0;

                                // raise clean progress event
                                this.RaiseProgressEvent(post_clean_entries, oEntry);
                                break;

                            // Deletes the value, then writes an empty multi-string value named
                            // "Default" under the same key whatever the delete returned. Cleaned
                            // reflects only the delete.
                            case REG_RESULT_TYPE.Vdf:
                                // delete value using DeleteValue method
                                blnDeleted = oRegHelper.DeleteValue(oEntry.Root, oEntry.Key, oEntry.Value);

                                // write default value to multivalue
                                oRegHelper.WriteMulti(oEntry.Root, oEntry.Key, "Default", "");

                                // increment clean count
                                post_clean_entries += 1;

                                // set cleaned flag
                                oEntry.Cleaned = blnDeleted ? 1 : 0;

                                // raise clean progress event
                                this.RaiseProgressEvent(post_clean_entries, oEntry);
                                break;

                            // Counted before the delete is attempted. Here Key holds a file path
                            // instead of a registry key.
                            case REG_RESULT_TYPE.FileSystemShortcuts:
                                post_clean_entries += 1;
                                string sFilePath = oEntry.Key;
                                // For Key "C:\Users\A\Desktop\x.lnk" the directory is
                                // "C:\Users\A\Desktop" and the name is "x.lnk".
                                blnDeleted = this.oSecurityScanner.TryDeleteFile(System.IO.Path.GetDirectoryName(sFilePath), 
                                    System.IO.Path.GetFileName(sFilePath));

                                // set cleaned flag
                                oEntry.Cleaned = blnDeleted ? 1 : 0;

                                // raise clean progress event
                                this.RaiseProgressEvent(post_clean_entries, oEntry);
                                break;
                            // Unknown Ids are neither counted nor reported as progress, and keep
                            // their Cleaned value.
                            default:
                                // Trace output reaches attached trace listeners only, not
                                // AppLogger.
                                Trace.WriteLine("Unhandled path in case statement !!! - cSecStartupCleaner -> CleanSystemSpeedupTraces");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the failure comes after the counter was raised, the count includes
                        // this entry even though no progress was reported for it.
                        GlobalObjects.AppLogger.LogException("cSecStartupCleaner -> Delete registry value failed", ex);
                    }
                }


                // complete
                clean_complete = true;

            }
            catch (Exception e)
            {
                // Errors raised outside the per-entry guard, such as a null list, end up here.
                GlobalObjects.AppLogger.LogException("cSecStartupCleaner -> CleanSystemSpeedupTraces", e);
            }
            finally
            {
                // raise end cleaning event
                this.RaiseSectionCleaningCompletedEvent(cEnumsAll.eFreeCleanSection.SystemSpeedup);
            }
        }
        #endregion

        #region Raise events

        /// <summary>
        /// Raise SectionCleaningStarted event to 
        /// indicate that a cleaning section has started
        /// </summary>
        /// <param name="section">eFreeCleanSection section = eFreeCleanSection.All</param>
        private void RaiseSectionCleaningStartedEvent(cEnumsAll.eFreeCleanSection section)
        {
            // Each raise helper checks for subscribers and logs any exception a handler throws, so
            // a faulty subscriber cannot stop a cleaning loop.
            try
            {
                if (this.eCleaningSectionStarted != null)
                {
                    this.eCleaningSectionStarted(section);
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> RaiseSectionCleaningStartedEvent", e);
            }
        }

        /// <summary>
        /// Raise SectionCleaningCompleted event to 
        /// indicate that a cleaning section has completed
        /// </summary>
        /// <param name="section">eFreeCleanSection section = eFreeCleanSection.All</param>
        private void RaiseSectionCleaningCompletedEvent(cEnumsAll.eFreeCleanSection section)
        {
            try
            {
                if (this.eCleaningSectionCompleted != null)
                {
                    this.eCleaningSectionCompleted(section);
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> RaiseSectionCleaningCompletedEvent", e);
            }
        }

        /// <summary>
        /// Raise Progress event to 
        /// indicate the cleaning progress of a section
        /// </summary>
        /// <param name="section">eFreeCleanSection section</param>
        /// <param name="cleaned_count">cleaned count</param>
        /// <param name="item_name">item name to set text</param>
        private void RaiseProgress(string item_name, int cleaned_count, cEnumsAll.eFreeCleanSection section)
        {
            try
            {
                if (this.eCleaningProgress != null)
                {
                    this.eCleaningProgress(item_name, cleaned_count, section);
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> RaiseProgress", e);
            }
        }
        #endregion


        #region event delegates
        /// <summary>
        /// called when security cleaning completes
        /// </summary>
        /// <param name="cleanComplete"></param>
        private void oSecCleanCompleted(bool cleanComplete)
        {
            try
            {
                // Maps the malware cleaner's completion to a Security section completed event. The
                // cleanComplete value is not passed on.
                this.RaiseSectionCleaningCompletedEvent(cEnumsAll.eFreeCleanSection.Security);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oSecCleanCompleted", e);
            }
        }

        /// <summary>
        /// called when security clean progresses
        /// </summary>
        /// <param name="count"></param>
        /// <param name="sdati"></param>
        private void oSecCleanProgress(int count, ScanResult sdati)
        {
            try
            {
                // Shows the security result's display location. If oSecurityScanResult is null,
                // the exception is logged and no progress event is raised for that item.
                this.RaiseProgress(sdati.oSecurityScanResult.sDisplayLocation, count, cEnumsAll.eFreeCleanSection.Security);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oSecCleanProgress", e);
            }
        }

        /// <summary>
        /// called when security clean initiates
        /// </summary>
        /// <param name="status"></param>
        /// <param name="fileCount"></param>
        private void oSecCleanInit(bool status, int fileCount)
        {
            try
            {
                // The status and fileCount values are not used. Only the section start is
                // forwarded.
                this.RaiseSectionCleaningStartedEvent(cEnumsAll.eFreeCleanSection.Security);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oSecCleanInit", e);
            }
        }

        /// <summary>
        /// Maps the junk/privacy scanner's start to a DiskSpeedup section started event. bStatus
        /// and lCount are not used.
        /// </summary>
        private void oJunkPrivCleanInit(bool bStatus, long lCount)
        {
            try
            {
                this.RaiseSectionCleaningStartedEvent(cEnumsAll.eFreeCleanSection.DiskSpeedup);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oPrivCleanInit", e);
            }
        }

        private void oJunkPrivCleanProgress(int count, ScanResult sdati)
        {
            try
            {
                string sItemPath = "";
                // Junk details take priority over privacy details. An item with neither is
                // reported with empty text, but the count is still passed on.
                if (sdati.JunkFoundItem != null)
                {
                    sItemPath = sdati.JunkFoundItem.FileDetails;
                }
                else if (sdati.PrivacyFoundItem != null)
                {
                    sItemPath = sdati.PrivacyFoundItem.FileDetails;
                }
                this.RaiseProgress(sItemPath, count, cEnumsAll.eFreeCleanSection.DiskSpeedup);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oPrivCleanProgress", e);
            }
        }
        /// <summary>
        /// Maps the junk/privacy scanner's completion to a DiskSpeedup section completed event.
        /// bCleanComplete is not used.
        /// </summary>
        private void oJunkPrivCleanCompleted(bool bCleanComplete)
        {
            try
            {
                this.RaiseSectionCleaningCompletedEvent(cEnumsAll.eFreeCleanSection.DiskSpeedup);
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("cSectionCleaner -> oPrivCleanCompleted", e);
            }
        }
        #endregion

    }
    // end class
}
// end namespace
