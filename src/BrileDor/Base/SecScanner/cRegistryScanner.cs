/*
 * Scans the Windows registry against threat tables that cInstallUpdate.LoadTable fills as
 * dictionaries of malware ID to entries, and reports each hit as a cSecurityScanResult through the
 * ThreatFound event. DoScanRegistry and DoScanPlugins_IE_BHO are the entry points: their flags
 * choose which private scans run, in a fixed order. Each scan loads its own table and walks
 * location lists from cScanLocations in HKCU and HKLM, plus the 32-bit HKLM view on an AMD64
 * platform, then hands hits to one of three AddToSecurityScanResult overloads. Progress text goes
 * out through DisplayScanItem, and the public bIsScanStop flag is polled between scans and per
 * entry. Almost every step logs and swallows its own exceptions, so one bad key or entry does not
 * end a scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using BrileDor.Base.SecScanner;
using BrileDor.SecBase;
using BrileDor.SecScanner;
using BrileDor.Utility;
using static BrileDor.Utility.RegOperations;
using static BrileDor.Base.cEnumsAll;
using static BrileDor.SecBase.eSecScanType;
using static BrileDor.Utility.RegistryExtensions;

namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Holds the two event backing fields and two helpers that every scan shares. Results are not
    /// kept on the instance: each one is built, raised through ThreatFound and dropped. Callers
    /// therefore attach handlers to ThreatFound and DisplayScanItem before calling a Do... method,
    /// or the hits are lost.
    /// </summary>
    public class cRegistryScanner
    {
        /// <summary>
        /// Backing field of DisplayScanItem. The scans invoke it directly every 1000 checks, while
        /// DisplayScanResults, used by ScanRegSettings every 250 rows, first checks that it is not
        /// null.
        /// </summary>
        private delDisplayScanItem mDisplayScanItem;
        /// <summary>
        /// Backing field of ThreatFound. It is read only through ThreatIsFound, which each
        /// AddToSecurityScanResult overload calls once per reported key or value.
        /// </summary>
        private delThreatFound gThreatFound;
        /// <summary>
        /// Loads a named threat table into a caller's dictionary passed by ref. Every scan skips
        /// its work and goes to its finally block when LoadTable returns false or leaves the
        /// dictionary empty.
        /// </summary>
        private cInstallUpdate oInstallUpdate = null;
        /// <summary>
        /// Existence helper used by RegistryItemExists for views other than the 32-bit one, and by
        /// RegistryValueDataMatches before it reads data.
        /// </summary>
        private cRegMainLight oReg = null;
        /// <summary>
        /// Stop request polled before each scan, before each location and inside each entry loop.
        /// Setting it to true lets the registry call in progress finish and then skips the
        /// remaining entries, locations and scans. Only the constructor sets it to false, so a
        /// stopped instance stays stopped until a caller clears the flag.
        /// </summary>
        public bool bIsScanStop = false;
        /// <summary>
        /// Custom accessors update mDisplayScanItem without a lock. Each attempt builds a new
        /// combined delegate from a snapshot of the field and stores it only if the field still
        /// holds that snapshot.
        /// </summary>
        public event delDisplayScanItem DisplayScanItem
        {
            add
            {
                delDisplayScanItem oDisplayScanItem;
                delDisplayScanItem oDisplayScanItem2 = this.mDisplayScanItem;
                do
                {
                    oDisplayScanItem = oDisplayScanItem2;
                    // Delegate.Combine returns a new invocation list, so a snapshot that another
                    // thread is invoking is never changed in place.
                    delDisplayScanItem oDisplayScanItem3 = (delDisplayScanItem)Delegate.Combine(oDisplayScanItem, value);
                    // CompareExchange stores the new list only if the field still equals the
                    // snapshot, and returns what the field held. If another thread subscribed or
                    // unsubscribed in between, the returned value differs, the loop retries from
                    // that newer value, and neither change is lost.
                    oDisplayScanItem2 = Interlocked.CompareExchange<delDisplayScanItem>(ref this.mDisplayScanItem, oDisplayScanItem3, oDisplayScanItem);
                }
                while (oDisplayScanItem2 != oDisplayScanItem);
            }
            remove
            {
                delDisplayScanItem oDisplayScanItem;
                delDisplayScanItem oDisplayScanItem2 = this.mDisplayScanItem;
                do
                {
                    oDisplayScanItem = oDisplayScanItem2;
                    // Delegate.Remove drops the last occurrence of the handler. Removing a handler
                    // that was never added returns the same list, and removing the only handler
                    // yields null.
                    delDisplayScanItem oDisplayScanItem3 = (delDisplayScanItem)Delegate.Remove(oDisplayScanItem, value);
                    // Same compare-and-swap retry as in add, so concurrent removals and additions
                    // do not overwrite each other.
                    oDisplayScanItem2 = Interlocked.CompareExchange<delDisplayScanItem>(ref this.mDisplayScanItem, oDisplayScanItem3, oDisplayScanItem);
                }
                while (oDisplayScanItem2 != oDisplayScanItem);
            }
        }
        //A threat has been found
        public event delThreatFound ThreatFound
        {
            // Same lock-free compare-and-swap pattern as DisplayScanItem, applied to gThreatFound.
            add
            {
                delThreatFound oThreatFound;
                delThreatFound oThreatFound2 = this.gThreatFound;
                do
                {
                    oThreatFound = oThreatFound2;
                    delThreatFound oThreatFound3 = (delThreatFound)Delegate.Combine(oThreatFound, value);
                    // Stores the combined list only if no other thread changed gThreatFound since
                    // the snapshot; otherwise the loop retries with the value returned.
                    oThreatFound2 = Interlocked.CompareExchange<delThreatFound>(ref this.gThreatFound, oThreatFound3, oThreatFound);
                }
                while (oThreatFound2 != oThreatFound);
            }
            remove
            {
                delThreatFound oThreatFound;
                delThreatFound oThreatFound2 = this.gThreatFound;
                do
                {
                    oThreatFound = oThreatFound2;
                    // Removes the last occurrence of the handler; when it was the only one, the
                    // field becomes null and ThreatIsFound then raises nothing.
                    delThreatFound oThreatFound3 = (delThreatFound)Delegate.Remove(oThreatFound, value);
                    oThreatFound2 = Interlocked.CompareExchange<delThreatFound>(ref this.gThreatFound, oThreatFound3, oThreatFound);
                }
                while (oThreatFound2 != oThreatFound);
            }
        }
        /// <summary>
        /// Creates the table loader and the registry helper used by every scan. If either
        /// constructor throws, the exception is logged and the field stays null. Later scans then
        /// throw inside their own try blocks on first use and log it instead of scanning.
        /// </summary>
        public cRegistryScanner()
        {
            try
            {
                this.bIsScanStop = false;
                oInstallUpdate = new cInstallUpdate();
                oReg = new cRegMainLight();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_160"), ex);
            }
        }
        /// <summary>
        /// With bScanAll true, runs the CLSID, key-and-value and settings scans in that order. With
        /// bIsScanIn32View true, it then runs the product-ID and software-entry scans. Both flags
        /// true gives five scans in a row, and both false runs nothing. The stop flag is checked
        /// before each scan, so a stop request skips every scan not yet started.
        /// </summary>
        internal void DoScanRegistry(bool bScanAll, bool bIsScanIn32View)
        {
            try
            {
                if (bScanAll)
                {
                    if (this.bIsScanStop) { return; }
                    ScanRegCLSID();
                    if (this.bIsScanStop) { return; }
                    ScanRegKeyAndValue();
                    if (this.bIsScanStop) { return; }
                    ScanRegSettings();
                }
                // This group runs after the bScanAll group and does not depend on its results;
                // both of its scans load the SoftwaresEntry table on their own.
                if (bIsScanIn32View)
                {
                    if (this.bIsScanStop) { return; }
                    ScanRegWow64_ProductID();
                    if (this.bIsScanStop) { return; }
                    ScanRegSoftwareID();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_167"), ex);
            }
        }

        //SCAN GUID CLSID PATTERN
        private void ScanRegCLSID()
        {
            // Loads the CLSID table, flattens every group's entries into lstSubKeys and checks
            // each entry under each GUID location. An entry is tested as a subkey of the location
            // or, when the location contains GlobalObjects.sLocalizationPath, as a value name in
            // it. A found key is reported for DeleteKey together with every value and subkey below
            // it; a found value is reported alone for DeleteValue.
            Dictionary<int, List<string>> lstCLSIDs = null;
            List<string> lstSubKeys = null;
            try
            {
                lstCLSIDs = new Dictionary<int, List<string>>();
                lstSubKeys = new List<string>();
                // LoadTable fills lstCLSIDs by reference. A false return or an empty table skips
                // the scan, and the finally block still runs.
                if (oInstallUpdate.LoadTable(ref lstCLSIDs, eDatabaseUpdateTables.CLSID))
                {
                    if (lstCLSIDs.Count > 0)
                    {
                        // All serves as a loop here: the lambda always returns true, so every
                        // group is visited and its entries appended. Entries that appear in
                        // several groups stay duplicated in lstSubKeys and are checked once per
                        // copy for each location.
                        lstCLSIDs.All(X => { lstSubKeys.AddRange(X.Value); return true; });
                        if (this.bIsScanStop) { return; }
                        // Shared by every call of ScanCLSID, so progress counts checks across all
                        // locations and views, not per location. With 3 locations of 400 entries
                        // each, 1200 checks are made and one progress line appears, at the 1000th
                        // check.
                        int nProcessedCount = 0;
                        // Scans one location. oRootKey and sRegistryKey pick the key, oView picks
                        // the view used by the existence test, and bIsScanIn32View marks results
                        // for 32-bit display and is passed on to the tree walk.
                        Action<cRegMainLight.ROOT_KEY, string, eRegWow64Options, bool> ScanCLSID = (oRootKey, sRegistryKey, oView, bIsScanIn32View) =>
                        {
                            // Declared per call, so a value name set for a marker location never
                            // carries into a later location. Within one call every entry takes the
                            // same branch, because sRegistryKey does not change.
                            string sRegistryLocation2Scan = "", sRegistryValName2Scan = "";
                            try
                            {
                                lstSubKeys.ForEach(sCLSID =>
                                {
                                    try
                                    {
                                        if (this.bIsScanStop) { return; }
                                        // Marker case: GlobalObjects.sLocalizationPath is removed
                                        // from the location text, and the entry becomes a value
                                        // name to look for in the remaining key.
                                        if (sRegistryKey.IndexOf(GlobalObjects.sLocalizationPath) > -1)
                                        {
                                            sRegistryLocation2Scan = sRegistryKey.Replace(GlobalObjects.sLocalizationPath, "");
                                            sRegistryValName2Scan = sCLSID;
                                        }
                                        else
                                        {
                                            // Plain case: the entry is appended as a child key.
                                            // Callers end each location with a separator, so
                                            // 'A\B\' plus entry 'E' gives 'A\B\E'.
                                            sRegistryLocation2Scan = sRegistryKey + sCLSID;
                                        }

                                        // Counted before the existence test, so progress reflects
                                        // entries checked, whether or not they were found.
                                        nProcessedCount += 1;
                                        // An empty value name makes RegistryItemExists test for
                                        // the key; a non-empty one tests for the value in that
                                        // key, in the view given by oView.
                                        if (this.RegistryItemExists(
                                                    oRootKey, sRegistryLocation2Scan, sRegistryValName2Scan, oView))
                                        {
                                            // Finds the malware ID by searching the groups for
                                            // this exact entry. When several groups hold it, the
                                            // key of the group the dictionary enumerates first is
                                            // used. The entry came from these groups, so a group
                                            // holding it is always found.
                                            var nID = lstCLSIDs.FirstOrDefault(clsid => clsid.Value.Contains(sCLSID)).Key;
                                            // No value name means the hit is a whole key: it is
                                            // reported for DeleteKey, and then every value and
                                            // subkey beneath it is reported too, each as its own
                                            // result.
                                            if (string.IsNullOrEmpty(sRegistryValName2Scan))
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: RegCLSID,
                                                mActionToPerform: eActionToPerform.DeleteKey,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.CLSID,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);

                                                // Passes oView and the 32-bit flag on, so the tree
                                                // is read in the same view in which the key was
                                                // found.
                                                AddRegistryTreeToScanResult(eSubTypes.Sec_Registry, RegCLSID, eScanSection.RegistryThreat,
                                                    eDatabaseUpdateTables.CLSID, oRootKey, sRegistryLocation2Scan, nID, bIsScanIn32View, oView);
                                            }
                                            else
                                            {
                                                // Marker locations report just the single value for
                                                // DeleteValue; a value has no subtree to walk.
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: RegCLSID,
                                                mActionToPerform: eActionToPerform.DeleteValue,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.CLSID,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);
                                            }
                                        }
                                        // Progress is sent on every 1000th check, including checks
                                        // that found nothing.
                                        if (nProcessedCount % 1000 == 0)
                                        {
                                            mDisplayScanItem(String.Format(mLocalResStrings.GetResourceInString("IDS_ScanRegCLSID_Active"), oRootKey.ToString(), sRegistryKey, sCLSID));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure on one entry is logged and the loop moves on
                                        // to the next entry of the same location.
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_213"), ex);
                            }
                        };

                        // HKCU pass in the 64-bit view, with results flagged as not 32-bit.
                        cScanLocations.Ls_HKCU_GUID_Keys.ToList().ForEach(regLocation =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return; }
                                // Ensures the location ends with a separator so that appending an
                                // entry forms a child path: 'A\B' becomes 'A\B\', while 'A\B\' and
                                // 'A/B/' are kept as they are.
                                var key = regLocation.EndsWith(@"\") || regLocation.EndsWith(@"/") ? regLocation : $@"{regLocation}\";
                                ScanCLSID(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, key, eRegWow64Options.KEY_WOW64_64KEY, false);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });

                        // HKLM pass with the same view and flag as the HKCU pass.
                        cScanLocations.Ls_HKLM_GUID_Keys.ToList().ForEach(regLocation =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return; }
                                var key = regLocation.EndsWith(@"\") || regLocation.EndsWith(@"/") ? regLocation : $@"{regLocation}\";
                                ScanCLSID(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_64KEY, false);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });

                        // Only on an AMD64 platform is a third pass made: Ls_HKLM64_GUID_Keys is
                        // read through KEY_WOW64_32KEY and hits are flagged as 32-bit, so their
                        // display path gains wow6432node.
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                        {
                            cScanLocations.Ls_HKLM64_GUID_Keys.ToList().ForEach(regLocation =>
                            {
                                try
                                {
                                    if (this.bIsScanStop) { return; }
                                    var key = regLocation.EndsWith(@"\") || regLocation.EndsWith("/") ? regLocation : $@"{regLocation}\";
                                    ScanCLSID(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_32KEY, true);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                }
                            });
                        }
                    }//End If lstCLSIDs.Count > 0
                }//End If Updator.DownloadCDFiles
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_356"), ex);
            }
            finally
            {
                // The finally block runs on every exit, including the early returns on a stop
                // request, so the lists are released and FlushMemory is called each time the scan
                // ends.
                lstCLSIDs = null;
                lstSubKeys = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan RegKeyValue pattern
        private void ScanRegKeyAndValue()
        {
            // Loads the Registry table of cRegistryDetail rows, keyed by malware ID, and checks
            // each row in the default view. A row without ValueData is an existence test: a row
            // without ValueName reports the key and its subtree for DeleteKey, and a named value
            // is reported for DeleteValue. A row with ValueData is reported for UpdateValue only
            // when the stored data equals it, ignoring case.
            Dictionary<int, List<cRegistryDetail>> oRegistry = null;
            try
            {
                oRegistry = new Dictionary<int, List<cRegistryDetail>>();

                if (oInstallUpdate.LoadTable(ref oRegistry, eDatabaseUpdateTables.Registry))
                {
                    if (oRegistry.Count > 0)
                    {
                        int nTotalRegCount = 0;
                        // A stop request that arrives after loading skips the whole table, and the
                        // finally block still empties the dictionary.
                        if (this.bIsScanStop) { return; }

                        // All stops enumerating as soon as the lambda returns false, which is how
                        // a stop request ends the group loop. Every other path, including a logged
                        // failure, returns true to go on with the next group.
                        oRegistry.All(vItem =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return false; }
                                // Counts each group as well as each of its rows, so a group with 2
                                // rows adds 3. The progress line appears whenever this combined
                                // count lands on a multiple of 1000.
                                nTotalRegCount += 1;
                                vItem.Value.ForEach(X =>
                                {
                                    try
                                    {
                                        nTotalRegCount += 1;
                                        if (this.bIsScanStop) { return; }

                                        // The row's Hive text is converted to a ROOT_KEY once, and
                                        // that same value is used for the check, the result and
                                        // the progress text.
                                        cRegMainLight.ROOT_KEY oRootKey = cRegMainLight.GetRootKeyFromString(X.Hive);
                                        if (string.IsNullOrEmpty(X.ValueData))
                                        {
                                            if (this.RegistryItemExists(oRootKey, X.Key, X.ValueName)) //open to default view
                                            {
                                                // Whole-key hit: reported for DeleteKey, then
                                                // AddRegistryTreeToScanResult adds all values and
                                                // subkeys beneath it. Its 32-bit flag is left false,
                                                // so the tree is read in the default view.
                                                if (string.IsNullOrEmpty(X.ValueName))
                                                {
                                                    AddToSecurityScanResult(
                                                        mSubTypes: eSubTypes.Sec_Registry,
                                                        mSecScanType: RegKeyVal,
                                                        mActionToPerform: eActionToPerform.DeleteKey,
                                                        mScanSection: eScanSection.RegistryThreat,
                                                        mSubScanSection: eDatabaseUpdateTables.Registry,
                                                        nMaliciousID: vItem.Key,
                                                        sRootKey: oRootKey.ToString(),
                                                        sRegistryKey: X.Key,
                                                        sRegistryValueName: "",
                                                        bIsScanIn32View: false);

                                                    this.AddRegistryTreeToScanResult(eSubTypes.Sec_Registry, RegKeyVal, eScanSection.RegistryThreat,
                                                        eDatabaseUpdateTables.Registry, oRootKey, X.Key, vItem.Key);
                                                }
                                                else
                                                {
                                                    // A named value that exists, with no data to
                                                    // compare, is reported for DeleteValue with the
                                                    // row's own value name.
                                                    AddToSecurityScanResult(
                                                       mSubTypes: eSubTypes.Sec_Registry,
                                                       mSecScanType: RegKeyVal,
                                                       mActionToPerform: eActionToPerform.DeleteValue,
                                                       mScanSection: eScanSection.RegistryThreat,
                                                       mSubScanSection: eDatabaseUpdateTables.Registry,
                                                       nMaliciousID: vItem.Key,
                                                       sRootKey: oRootKey.ToString(),
                                                       sRegistryKey: X.Key,
                                                       sRegistryValueName: X.ValueName,
                                                       bIsScanIn32View: false);
                                                }
                                            }
                                        }//End IF X.ValueData IsNullOrEmpty == True.
                                        else
                                        {
                                            // Data rows match only on a full, case-insensitive
                                            // equality; stored data that merely contains the row's
                                            // data inside a longer string is not reported by this
                                            // scan.
                                            if (this.RegistryValueDataMatches(oRootKey, X.Key, X.ValueName, X.ValueData)) //open to default view
                                            {
                                                // UpdateValue is reported through the overload
                                                // without default data, so the display text shows
                                                // hive\key\name.
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: RegKeyVal,
                                                mActionToPerform: eActionToPerform.UpdateValue,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.Registry,
                                                nMaliciousID: vItem.Key,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: X.Key,
                                                sRegistryValueName: X.ValueName,
                                                bIsScanIn32View: false);
                                            }
                                        }

                                        // The progress test runs after each row's check, using the
                                        // combined group-and-row count.
                                        if (nTotalRegCount % 1000 == 0)
                                        {
                                            mDisplayScanItem(String.Format(mLocalResStrings.GetResourceInString("IDS_ScanRegKeyVal_Active"), oRootKey, X.Key));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                    }
                                });
                                // Continues with the next group after every row has been tried;
                                // failures on single rows were already logged inside the inner
                                // loop.
                                return true;
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_510"), ex);
                            }
                            return true;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_515"), ex);
            }
            finally
            {
                // Empties the table dictionary on every exit, including the early return on a stop
                // request, before FlushMemory.
                oRegistry.Clear();
                MemoryManagement.FlushMemory();
            }
        }

        //Scan RegSettings pattern
        private void ScanRegSettings()
        {
            // Loads the RegistrySetting table and compares the current data of each listed value,
            // read in the default view, with the row's ValueBadData. Matches are reported for
            // UpdateValue through the cRegistryDetail overload, which carries ValueGoodData as the
            // item's data. A key that cannot be opened yields no result for that row.
            Dictionary<int, List<cRegistryDetail>> oRegistrySetting = null;
            try
            {
                oRegistrySetting = new Dictionary<int, List<cRegistryDetail>>();

                if (oInstallUpdate.LoadTable(ref oRegistrySetting, eDatabaseUpdateTables.RegistrySetting))
                {
                    if (oRegistrySetting.Count > 0)
                    {
                        int nCount = 0;
                        // The outer All returns false on a stop request to end the group loop; the
                        // inner All does the same for rows within a group.
                        oRegistrySetting.All(oRegistry =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return false; }
                                oRegistry.Value.All(oReg =>
                                {
                                    RegistryKey oKey = null;
                                    try
                                    {
                                        if (this.bIsScanStop) { return false; }
                                        // Counts rows across all groups. On every 250th row the
                                        // hive and key are shown through DisplayScanResults, which
                                        // checks for a subscriber before invoking it.
                                        nCount++;
                                        if (nCount % 250 == 0)
                                        {
                                            DisplayScanResults(string.Format(mLocalResStrings.GetResourceInString("IDS_ScanSettingActiveWithPath"), oReg.Hive, oReg.Key));
                                        }

                                        // Opens the key read-only in the default view; a missing
                                        // key gives null and the row produces no result.
                                        oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootHiveFromString(oReg.Hive), RegistryHiveType.Default).OpenSubKey(oReg.Key, false);
                                        if (oKey != null)
                                        {
                                            // Convert.ToString of a missing value, which GetValue
                                            // returns as null, gives an empty string, so
                                            // sValueInReg is never null.
                                            string sValueInReg = Convert.ToString(oKey.GetValue(oReg.ValueName)) ?? "";
                                            // When ValueBadData is empty, the row matches only if
                                            // the current data is empty as well, which also holds
                                            // for a value that does not exist under a key that
                                            // does.
                                            if (string.IsNullOrEmpty(oReg.ValueBadData))
                                            {
                                                if (sValueInReg.ToLower().Equals(oReg.ValueBadData.ToLower()))
                                                {
                                                    AddToSecurityScanResult(
                                                    mSubTypes: eSubTypes.Sec_Registry,
                                                    mSecScanType: RegKeyVal,
                                                    mActionToPerform: eActionToPerform.UpdateValue,
                                                    mScanSection: eScanSection.RegistryThreat,
                                                    mSubScanSection: eDatabaseUpdateTables.RegistrySetting,
                                                    nMaliciousID: oRegistry.Key,
                                                    oRegistry: oReg);
                                                }
                                            }
                                            else
                                            {
                                                // With ValueBadData set, the test is a
                                                // case-insensitive substring match: bad data 'abc'
                                                // matches stored data 'XABCY'.
                                                if (sValueInReg.ToLower().Contains(oReg.ValueBadData.ToLower()))
                                                {
                                                    AddToSecurityScanResult(
                                                    mSubTypes: eSubTypes.Sec_Registry,
                                                    mSecScanType: RegKeyVal,
                                                    mActionToPerform: eActionToPerform.UpdateValue,
                                                    mScanSection: eScanSection.RegistryThreat,
                                                    mSubScanSection: eDatabaseUpdateTables.RegistrySetting,
                                                    nMaliciousID: oRegistry.Key,
                                                    oRegistry: oReg);
                                                }
                                            }
                                            oKey.Close();
                                        }//End If oKey != null
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_596"), ex);
                                    }
                                    finally
                                    {
                                        oKey = null;
                                    }
                                    // Returning true moves on to the next row even after a logged
                                    // failure on this one.
                                    return true;
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_605"), ex);
                            }
                            return true;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_607"), ex);
            }
            finally
            {
                oRegistrySetting = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan RegSoftwareID pattern
        private void ScanRegSoftwareID()
        {
            // Works like ScanRegCLSID, but with the SoftwaresEntry table and the software
            // locations. Each entry is checked as a child key, or as a value name under a location
            // containing GlobalObjects.sLocalizationPath. Hits are reported with the Softwares
            // scan type; keys are reported with their whole subtree in the view they were found
            // in.
            Dictionary<int, List<string>> lstSoftwareIDs = null;
            List<string> lstSubKeys = null;
            try
            {
                lstSoftwareIDs = new Dictionary<int, List<string>>();
                lstSubKeys = new List<string>();

                if (oInstallUpdate.LoadTable(ref lstSoftwareIDs, eDatabaseUpdateTables.SoftwaresEntry))
                {
                    if (lstSoftwareIDs.Count > 0)
                    {
                        // Flattens every group's entries into lstSubKeys; entries repeated across
                        // groups stay duplicated.
                        lstSoftwareIDs.All(X => { lstSubKeys.AddRange(X.Value); return true; });
                        if (this.bIsScanStop) { return; }

                        // Shared across all locations and both views, so progress follows the
                        // total number of checks made.
                        int nProcessedCount = 0;
                        Action<cRegMainLight.ROOT_KEY, string, eRegWow64Options, bool> ScanSoftwares = (oRootKey, sRegistryKey, oView, bIsScanIn32View) =>
                        {
                            // Declared per call, so the branch chosen for one location does not
                            // carry into the next.
                            string sRegistryLocation2Scan = "", sRegistryValName2Scan = "";
                            try
                            {
                                lstSubKeys.ForEach(sSoftwareEntry =>
                                {
                                    try
                                    {
                                        if (this.bIsScanStop) { return; }
                                        // Marker locations lose the
                                        // GlobalObjects.sLocalizationPath text and test the entry
                                        // as a value name; other locations get the entry appended
                                        // as a child key.
                                        if (sRegistryKey.IndexOf(GlobalObjects.sLocalizationPath) > -1)
                                        {
                                            sRegistryLocation2Scan = sRegistryKey.Replace(GlobalObjects.sLocalizationPath, "");
                                            sRegistryValName2Scan = sSoftwareEntry;
                                        }
                                        else
                                        {
                                            sRegistryLocation2Scan = sRegistryKey + sSoftwareEntry;
                                        }

                                        nProcessedCount += 1;
                                        // Progress here is sent before the existence test, so it
                                        // shows the entry about to be checked at every 1000th
                                        // check.
                                        if (nProcessedCount % 1000 == 0)
                                        {
                                            mDisplayScanItem(String.Format(mLocalResStrings.GetResourceInString("IDS_ScanSoftware_Active"), oRootKey.ToString(), sRegistryKey, sSoftwareEntry));
                                        }

                                        if (this.RegistryItemExists(oRootKey, sRegistryLocation2Scan, sRegistryValName2Scan, oView))
                                        {
                                            // The malware ID is the key of the first enumerated
                                            // group that holds this exact entry.
                                            var nID = lstSoftwareIDs.FirstOrDefault(X => X.Value.Contains(sSoftwareEntry)).Key;
                                            if (string.IsNullOrEmpty(sRegistryValName2Scan))
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: Softwares,
                                                mActionToPerform: eActionToPerform.DeleteKey,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.SoftwaresEntry,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);
                                                // Walks the found key in the view chosen by
                                                // bIsScanIn32View, adding each named value for
                                                // DeleteValue and each subkey for DeleteKey.
                                                this.AddRegistryTreeToScanResult(eSubTypes.Sec_Registry, Softwares, eScanSection.RegistryThreat,
                                                    eDatabaseUpdateTables.SoftwaresEntry, oRootKey, sRegistryLocation2Scan, nID, bIsScanIn32View, oView);
                                            }
                                            else
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: Softwares,
                                                mActionToPerform: eActionToPerform.DeleteValue,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.SoftwaresEntry,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        };

                        // HKCU software locations are scanned in the 64-bit view only. These
                        // location loops do not poll the stop flag themselves, but each entry
                        // inside ScanSoftwares does, so a stop request skips the remaining checks.
                        cScanLocations.LS_HKCU_SoftwareKeys.ForEach(regLocation =>
                        {
                            try
                            {
                                var key = regLocation.EndsWith(@"\") || regLocation.EndsWith(@"/") ? regLocation : $@"{regLocation}\";
                                ScanSoftwares(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, key, eRegWow64Options.KEY_WOW64_64KEY, false);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });

                        // HKLM pass over the same kind of locations, in the 64-bit view and
                        // flagged as not 32-bit.
                        cScanLocations.Ls_HKLM_SoftwareKeys.ForEach(regLocation =>
                        {
                            try
                            {
                                var key = regLocation.EndsWith(@"\") || regLocation.EndsWith(@"/") ? regLocation : $@"{regLocation}\";
                                ScanSoftwares(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_64KEY, false);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });

                        // The 32-bit pass reuses the HKLM software locations with the 32-bit view.
                        // The flag passed for the result is true, so these hits show the path
                        // with Wow6432Node and are cleaned in the 32-bit view.
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                        {
                            cScanLocations.Ls_HKLM_SoftwareKeys.ForEach(regLocation =>
                            {
                                try
                                {
                                    var key = regLocation.EndsWith(@"\") || regLocation.EndsWith("/") ? regLocation : $@"{regLocation}\";
                                    ScanSoftwares(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_32KEY, true);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_685"), ex);
            }
            finally
            {
                lstSubKeys = null;
                lstSoftwareIDs = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan Reg-Wow64-Productc pattern
        private void ScanRegWow64_ProductID()
        {
            // Loads the SoftwaresEntry table, as ScanRegSoftwareID does, but checks the entries
            // under the product-key locations: Ls_HKLM_ProductKeys in the 64-bit view and, on
            // AMD64, Ls_HKLM64_ProductKeys in the 32-bit view. Hits are reported as Sec_Softwares
            // with the Products scan type and the ProductIds subsection; found keys include their
            // whole subtree.
            Dictionary<int, List<string>> lstSoftwareIDs = null;
            List<string> lstSubKeys = null;
            try
            {
                lstSoftwareIDs = new Dictionary<int, List<string>>();
                lstSubKeys = new List<string>();

                if (oInstallUpdate.LoadTable(ref lstSoftwareIDs, eDatabaseUpdateTables.SoftwaresEntry))
                {
                    if (lstSoftwareIDs.Count > 0)
                    {
                        // Flattens all groups into one list of entries; duplicates are kept.
                        lstSoftwareIDs.All(X => { lstSubKeys.AddRange(X.Value); return true; });
                        if (this.bIsScanStop) { return; }

                        int nCount = 0;
                        Action<cRegMainLight.ROOT_KEY, string, eRegWow64Options, bool> ScanSoftwares = (oRootKey, sRegistryKey, oView, bIsScanIn32View) =>
                        {
                            string sRegistryLocation2Scan = "", sRegistryValName2Scan = "";
                            try
                            {
                                lstSubKeys.ForEach(sSoftwareEntry =>
                                {
                                    try
                                    {
                                        if (this.bIsScanStop) { return; }

                                        // Counted before the location is built, so progress
                                        // appears every 1000 entries checked across both passes.
                                        nCount += 1;
                                        // Same marker rule as the other entry scans: a location
                                        // containing GlobalObjects.sLocalizationPath tests the
                                        // entry as a value name, any other location as a child
                                        // key.
                                        if (sRegistryKey.IndexOf(GlobalObjects.sLocalizationPath) > -1)
                                        {
                                            sRegistryLocation2Scan = sRegistryKey.Replace(GlobalObjects.sLocalizationPath, "");
                                            sRegistryValName2Scan = sSoftwareEntry;
                                        }
                                        else
                                        {
                                            sRegistryLocation2Scan = sRegistryKey + sSoftwareEntry;
                                        }

                                        if (nCount % 1000 == 0)
                                        {
                                            mDisplayScanItem(String.Format(mLocalResStrings.GetResourceInString("IDS_ScanSoftware_Active"), oRootKey.ToString(), sRegistryKey, sSoftwareEntry));
                                        }

                                        if (this.RegistryItemExists(oRootKey, sRegistryLocation2Scan, sRegistryValName2Scan, oView))
                                        {
                                            // Finds the malware ID from the first enumerated group
                                            // that holds this exact entry.
                                            var nID = lstSoftwareIDs.FirstOrDefault(softId => softId.Value.Contains(sSoftwareEntry)).Key;
                                            // A key hit is reported for DeleteKey and its subtree
                                            // follows under the same subsection; a value hit is
                                            // reported for DeleteValue only.
                                            if (string.IsNullOrEmpty(sRegistryValName2Scan))
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Softwares,
                                                mSecScanType: Products,
                                                mActionToPerform: eActionToPerform.DeleteKey,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.ProductIds,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);

                                                AddRegistryTreeToScanResult(eSubTypes.Sec_Softwares, Products, eScanSection.RegistryThreat,
                                                        eDatabaseUpdateTables.ProductIds, oRootKey, sRegistryLocation2Scan, nID, bIsScanIn32View, oView);
                                            }
                                            else
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Softwares,
                                                mSecScanType: Products,
                                                mActionToPerform: eActionToPerform.DeleteValue,
                                                mScanSection: eScanSection.RegistryThreat,
                                                mSubScanSection: eDatabaseUpdateTables.ProductIds,
                                                nMaliciousID: nID,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegistryLocation2Scan,
                                                sRegistryValueName: sRegistryValName2Scan,
                                                bIsScanIn32View: bIsScanIn32View);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_777"), ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        };


                        // Only HKLM is scanned by this method; it has no HKCU pass.
                        cScanLocations.Ls_HKLM_ProductKeys.ForEach(regLocation =>
                        {
                            try
                            {
                                var key = regLocation.EndsWith(@"\") || regLocation.EndsWith(@"/") ? regLocation : $@"{regLocation}\";
                                ScanSoftwares(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_64KEY, false);
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });

                        // On AMD64 the second list is read through KEY_WOW64_32KEY and its hits
                        // are flagged as 32-bit, which adds wow6432node to their display path.
                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                        {
                            cScanLocations.Ls_HKLM64_ProductKeys.ForEach(regLocation =>
                            {
                                try
                                {
                                    var key = regLocation.EndsWith(@"\") || regLocation.EndsWith("/") ? regLocation : $@"{regLocation}\";
                                    ScanSoftwares(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, key, eRegWow64Options.KEY_WOW64_32KEY, true);
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                }
                            });
                        }

                    }//End if lstSoftwareIDs.Count > 0
                }//End if DownloadCDFiles != null
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_794"), ex);
            }
            finally
            {
                lstSubKeys = null;
                lstSoftwareIDs = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// With bIsScanIn32View true, runs the browser-helper scan. With bScanBHO true, then runs
        /// the extension, URL and search scans in that order. The stop flag is checked before each
        /// scan, so a stop request skips every scan not yet started.
        /// </summary>
        internal void DoScanPlugins_IE_BHO(bool bScanBHO, bool bScanIEExtensions, bool bIsScanIn32View)
        {
            try
            {
                if (bIsScanIn32View)
                {
                    if (this.bIsScanStop) { return; }
                    ScanBHO();
                }

                if (bScanBHO)
                {
                    if (this.bIsScanStop) { return; }
                    ScanIE_Extensions();
                    if (this.bIsScanStop) { return; }
                    ScanIE_URLs();
                    if (this.bIsScanStop) { return; }
                    ScanIE_Search();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_Wow64_IEExtensions"), ex);
            }
        }

        //Scan BHO Objects
        private void ScanBHO()
        {
            // Loads the Plugins table, reads the lowercased subkey names under each plugin
            // location, and reports each name that also appears in the table as a key to delete at
            // location\name. Each location is read in HKCU and HKLM in the default view and, on
            // AMD64, in both again in the 32-bit view.
            Dictionary<int, List<string>> lstBHOs = null;
            List<string> lstDownloadedList = null;
            List<string> lstRegistrySubKeys = null;
            try
            {
                lstBHOs = new Dictionary<int, List<string>>();
                // Captured by ScanBHOsClsID and passed as the 32-bit flag of each result; it is
                // set to true just before the 32-bit passes begin.
                bool bAlreadyScannedx32 = false;
                if (oInstallUpdate.LoadTable(ref lstBHOs, eDatabaseUpdateTables.Plugins))
                {
                    if (lstBHOs.Count > 0)
                    {
                        if (this.bIsScanStop) { return; }
                        lstDownloadedList = new List<string>();
                        lstRegistrySubKeys = new List<string>();
                        // Flattens every group into one list of plugin names to intersect with the
                        // registry names.
                        lstBHOs.All(X => { lstDownloadedList.AddRange(X.Value); return true; });
                        Action<string, string> ScanBHOsClsID = (sRegistryHive, sRegistryKey) =>
                        {
                            try
                            {
                                // Intersect keeps each name once and compares exactly, so only
                                // table entries written in lowercase can match the lowercased
                                // subkey names read from the registry.
                                lstRegistrySubKeys.Intersect(lstDownloadedList).ToList().ForEach(sPlugIn =>
                                {
                                    try
                                    {
                                        if (this.bIsScanStop) { return; }
                                        // The malware ID is the key of the first enumerated group
                                        // holding this exact name.
                                        var nMaliciousID = lstBHOs.FirstOrDefault(clsId => clsId.Value.Contains(sPlugIn)).Key;
                                        AddToSecurityScanResult(
                                        mSubTypes: eSubTypes.Sec_Registry,
                                        mSecScanType: RegKeyVal,
                                        mActionToPerform: eActionToPerform.DeleteKey,
                                        mScanSection: eScanSection.BrowserSecurity,
                                        mSubScanSection: eDatabaseUpdateTables.Plugins,
                                        nMaliciousID: nMaliciousID,
                                        sRootKey: sRegistryHive,
                                        sRegistryKey: string.Format(@"{0}\{1}", sRegistryKey, sPlugIn),
                                        sRegistryValueName: "",
                                        bIsScanIn32View: bAlreadyScannedx32);
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_ScanBHO_Error"), ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_863"), ex);
                            }
                        };

                        cScanLocations.PluginsRegistry.ToList().ForEach(regLocation =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return; }
                                // GetRegistrySubKeys appends to lstRegistrySubKeys, so the list is
                                // cleared after each pass to keep one hive's names out of the next
                                // pass.
                                if (this.GetRegistrySubKeys(ref lstRegistrySubKeys, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, regLocation, false))
                                {
                                    ScanBHOsClsID(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), regLocation);
                                    lstRegistrySubKeys.Clear();
                                }

                                // HKLM pass over the same location in the default view.
                                if (this.GetRegistrySubKeys(ref lstRegistrySubKeys, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, false))
                                {
                                    ScanBHOsClsID(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation);
                                    lstRegistrySubKeys.Clear();
                                }

                                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                                {
                                    bAlreadyScannedx32 = true;
                                    // 32-bit view passes for HKCU and HKLM, made only on AMD64;
                                    // their results carry the flag set just above.
                                    if (this.GetRegistrySubKeys(ref lstRegistrySubKeys, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, regLocation, true))
                                    {
                                        ScanBHOsClsID(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), regLocation);
                                        lstRegistrySubKeys.Clear();
                                    }

                                    if (this.GetRegistrySubKeys(ref lstRegistrySubKeys, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, true))
                                    {
                                        ScanBHOsClsID(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation);
                                        lstRegistrySubKeys.Clear();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_877"), ex);
            }
            finally
            {
                lstBHOs = null;
                lstDownloadedList = null;
                lstRegistrySubKeys = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan IEExtensions pattern
        private void ScanIE_Extensions()
        {
            // Loads the IEExtension table, reads the lowercased subkey and value names under each
            // extension location, and reports those found in the table: subkeys for DeleteKey at
            // location\name, values for DeleteValue in the location itself. The passes follow
            // ScanBHO: HKCU and HKLM in the default view, then both again in the 32-bit view on
            // AMD64.
            Dictionary<int, List<string>> lstIEExtensions = null;
            List<string> lstDownloadedList = null;
            try
            {
                lstIEExtensions = new Dictionary<int, List<string>>();
                lstDownloadedList = new List<string>();
                // Captured by the reporting lambda as the 32-bit flag of each result; set to true
                // just before the 32-bit passes.
                bool bAlreadyScannedx32 = false;

                if (oInstallUpdate.LoadTable(ref lstIEExtensions, eDatabaseUpdateTables.IEExtension))
                {
                    if (lstIEExtensions.Count > 0)
                    {
                        if (this.bIsScanStop) { return; }
                        List<string> lstRegSubKeys = null;
                        List<string> lstRegValueNames = null;
                        // Flattens every group into one list of extension names.
                        lstIEExtensions.All(X => { lstDownloadedList.AddRange(X.Value); return true; });

                        // Receives names already intersected with the table, so every name in
                        // lstSubKeys and lstValueNames is reported without further checks.
                        Action<string, string, List<string>, List<string>> ScanIEExtensions = (sRegistryHive, sRegistryKey, lstSubKeys, lstValueNames) =>
                        {
                            try
                            {
                                lstSubKeys.ForEach(sExt =>
                                {

                                    try
                                    {
                                        if (this.bIsScanStop) { return; }
                                        // Looks up the first enumerated group holding the exact
                                        // name to get the malware ID.
                                        var nMaliciousID = lstIEExtensions.FirstOrDefault(ieExt => ieExt.Value.Contains(sExt)).Key;
                                        AddToSecurityScanResult(
                                        mSubTypes: eSubTypes.Sec_Registry,
                                        mSecScanType: RegKeyVal,
                                        mActionToPerform: eActionToPerform.DeleteKey,
                                        mScanSection: eScanSection.BrowserSecurity,
                                        mSubScanSection: eDatabaseUpdateTables.IEExtension,
                                        nMaliciousID: nMaliciousID,
                                        sRootKey: sRegistryHive,
                                        sRegistryKey: string.Format("{0}\\{1}", sRegistryKey, sExt),
                                        sRegistryValueName: "",
                                        bIsScanIn32View: bAlreadyScannedx32);
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_ScanIEExtensions_Error"), ex);
                                    }
                                });

                                // Value names are reported through the overload without default
                                // data, so the display shows location\name.
                                lstValueNames.ForEach(X =>
                                {
                                    try
                                    {
                                        if (this.bIsScanStop) { return; }
                                        var nMaliciousID = lstIEExtensions.FirstOrDefault(ieExt => ieExt.Value.Contains(X)).Key;
                                        AddToSecurityScanResult(
                                        mSubTypes: eSubTypes.Sec_Registry,
                                        mSecScanType: RegKeyVal,
                                        mActionToPerform: eActionToPerform.DeleteValue,
                                        mScanSection: eScanSection.BrowserSecurity,
                                        mSubScanSection: eDatabaseUpdateTables.IEExtension,
                                        nMaliciousID: nMaliciousID,
                                        sRootKey: sRegistryHive,
                                        sRegistryKey: sRegistryKey,
                                        sRegistryValueName: X,
                                        bIsScanIn32View: bAlreadyScannedx32);
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_ScanIEExtensions_Error"), ex);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1029"), ex);
                            }
                        };

                        cScanLocations.IE_ExtensionRegistry.ToList().ForEach(regLocation =>
                        {
                            try
                            {
                                if (this.bIsScanStop) { return; }
                                // Fresh lists are made for each location, since
                                // GetRegistrySubKeysAndValues appends to whatever the lists hold.
                                lstRegSubKeys = new List<string>();
                                lstRegValueNames = new List<string>();
                                if (this.GetRegistrySubKeysAndValues(ref lstRegSubKeys, ref lstRegValueNames, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, regLocation, false))
                                {
                                    // Intersect runs from the table list, so names come out in
                                    // table order, each once, and the match is exact against the
                                    // lowercased registry names.
                                    ScanIEExtensions(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), regLocation,
                                        lstDownloadedList.Intersect(lstRegSubKeys).ToList(),
                                        lstDownloadedList.Intersect(lstRegValueNames).ToList());
                                }

                                if (this.GetRegistrySubKeysAndValues(ref lstRegSubKeys, ref lstRegValueNames, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, false))
                                {
                                    ScanIEExtensions(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation,
                                        lstDownloadedList.Intersect(lstRegSubKeys).ToList(),
                                        lstDownloadedList.Intersect(lstRegValueNames).ToList());
                                }

                                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                                {
                                    bAlreadyScannedx32 = true;
                                    if (this.GetRegistrySubKeysAndValues(ref lstRegSubKeys, ref lstRegValueNames, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, regLocation, true))
                                    {
                                        ScanIEExtensions(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), regLocation,
                                        lstDownloadedList.Intersect(lstRegSubKeys).ToList(),
                                        lstDownloadedList.Intersect(lstRegValueNames).ToList());
                                    }

                                    if (this.GetRegistrySubKeysAndValues(ref lstRegSubKeys, ref lstRegValueNames, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, true))
                                    {
                                        ScanIEExtensions(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation,
                                        lstDownloadedList.Intersect(lstRegSubKeys).ToList(),
                                        lstDownloadedList.Intersect(lstRegValueNames).ToList());
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1103"), ex);
            }
            finally
            {
                lstIEExtensions = null;
                lstDownloadedList = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan IE - Urls pattern
        private void ScanIE_URLs()
        {
            // Downloads the URLS table, builds one regex from all URLs, and flags registry values
            // whose data matches for UpdateValue. Values whose data matches the skip pattern are
            // not read.
            Dictionary<int, List<string>> lstIEUrls = null;
            // Lowercased value name to data for the current location; cleared before each location
            // because GetRegistryValueData only appends.
            Dictionary<string, string> lstValueData = null;
            System.Text.RegularExpressions.Regex oRegExp = null;
            System.Text.RegularExpressions.Regex oRegExpSkip = null;
            try
            {
                lstIEUrls = new Dictionary<int, List<string>>();

                if (oInstallUpdate.LoadTable(ref lstIEUrls, eDatabaseUpdateTables.URLS))
                {
                    if (lstIEUrls.Count > 0)
                    {
                        if (this.bIsScanStop) { return; }
                        lstValueData = new Dictionary<string, string>();
                        string sRegExp = "";
                        lstIEUrls.All(X =>
                        {
                            // Each URL is lowercased and escaped, then followed by '|': entries
                            // 'a.com' and 'b.net' give 'a\.com|b\.net|' before the last character
                            // is cut.
                            X.Value.ForEach(IE => { sRegExp = sRegExp + Regex.Escape(IE.ToLower()) + "|"; });
                            return true;
                        });

                        // Drops the trailing '|'. The pattern is not anchored and has no
                        // IgnoreCase option, so it matches any stored data that contains one of
                        // the lowercased URLs as written.
                        sRegExp = sRegExp.Substring(0, sRegExp.Length - 1);
                        oRegExp = new Regex(sRegExp);

                        // Passed to GetRegistryValueData and tested against the value data.
                        // Values whose data is one of these Microsoft URLs are not collected.
                        oRegExpSkip = new Regex(@"^http(s)?://[a-z]+\.(microsoft|(microsoftupdate|windows)\.com)/", RegexOptions.Compiled);
                        // Checks the collected data of one location. Empty data is skipped, and
                        // data that matches the table pattern is reported for UpdateValue with the
                        // stored data in the display text.
                        Action<string, string, Dictionary<string, string>, bool> ScanIEUrlsRegistry = (sRegistryHive, sRegistryKey, lstValueData2, bIsScanIn32View) =>
                        {
                            try
                            {
                                foreach (var oItem in lstValueData2)
                                {
                                    try
                                    {
                                        // The loop is a foreach over the dictionary, so a stop
                                        // request uses break rather than return.
                                        if (this.bIsScanStop) { break; }
                                        if (!string.IsNullOrEmpty(oItem.Value))
                                        {
                                            if (oRegExp.IsMatch(oItem.Value))
                                            {
                                                // Looks up the whole data string exactly in the
                                                // groups. When the regex matched only part of the
                                                // data, no group holds it, FirstOrDefault returns
                                                // the default pair, and the reported ID is 0.
                                                var nMaliciousID = lstIEUrls.FirstOrDefault(ieUrls => ieUrls.Value.Contains(oItem.Value)).Key;
                                                // This call passes sRegistryDefaultValueData, so it
                                                // binds to the overload that shows the data in the
                                                // display text and stores GlobalObjects.sAboutBlank
                                                // as the item's data.
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: IEUrls,
                                                mActionToPerform: eActionToPerform.UpdateValue,
                                                mScanSection: eScanSection.BrowserSecurity,
                                                mSubScanSection: eDatabaseUpdateTables.URLS,
                                                nMaliciousID: nMaliciousID,
                                                sRootKey: sRegistryHive,
                                                sRegistryKey: sRegistryKey,
                                                sRegistryValueName: oItem.Key,
                                                sRegistryDefaultValueData: oItem.Value,
                                                bIsScanIn32View: bIsScanIn32View);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_ScanIEUrls_Error"), ex);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1206"), ex);
                            }
                        };

                        // For each HKCU location: clear the shared dictionary, collect the values
                        // whose data does not match the skip pattern, and scan them only if the
                        // key opened.
                        cScanLocations.LS_HKCU_IEUrlLoc.ForEach(regLocation =>
                        {
                            if (this.bIsScanStop) { return; }
                            lstValueData.Clear();
                            if (this.bIsScanStop) { return; }
                            if (this.GetRegistryValueData(ref lstValueData, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, regLocation, false, oRegExpSkip))
                            {
                                ScanIEUrlsRegistry(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString(), regLocation, lstValueData, false);
                            }
                        });

                        // Same steps for HKLM in the default view, with results flagged as not
                        // 32-bit.
                        cScanLocations.LS_HKLM_IEUrlLoc.ForEach(regLocation =>
                        {
                            if (this.bIsScanStop) { return; }
                            lstValueData.Clear();
                            if (this.bIsScanStop) { return; }
                            if (this.GetRegistryValueData(ref lstValueData, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, false, oRegExpSkip))
                            {
                                ScanIEUrlsRegistry(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation, lstValueData, false);
                            }
                        });

                        if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64)
                        {
                            // On AMD64 a third pass reads the LS_HKLM64_IEUrlLoc locations in the
                            // 32-bit view and flags their results as 32-bit.
                            cScanLocations.LS_HKLM64_IEUrlLoc.ForEach(regLocation =>
                            {
                                if (this.bIsScanStop) { return; }
                                lstValueData.Clear();
                                if (this.bIsScanStop) { return; }
                                if (this.GetRegistryValueData(ref lstValueData, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, regLocation, true, oRegExpSkip))
                                {
                                    ScanIEUrlsRegistry(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString(), regLocation, lstValueData, true);
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1305"), ex);
            }
            finally
            {
                // Releases the dictionaries and both regexes on every exit, including early stop
                // returns, before FlushMemory.
                lstValueData = null;
                lstIEUrls = null;
                oRegExp = null;
                oRegExpSkip = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Scan IE - SearchScopes Pattern
        private void ScanIE_Search()
        {
            // Loads the IESearch table and, for each subkey under each search location, reads its
            // 'URL' value, lowercases it and looks for an exact match in the table. A match
            // reports the whole subkey for DeleteKey. The reporting lambda is built before the
            // table is loaded but is only called after a successful, non-empty load.
            Dictionary<int, List<string>> lstIESearch = null;
            try
            {
                lstIESearch = new Dictionary<int, List<string>>();
                Action<cRegMainLight.ROOT_KEY, string, List<string>, bool> ScanIE_Search = (oRootKey, sRegistryKey, lstRegistrySubKey, bIsScanIn32View) =>
                {
                    try
                    {
                        if (lstRegistrySubKey.Count() > 0)
                        {
                            // The 32-bit flag picks the X86 view for opening each subkey.
                            RegistryHiveType viewReg = bIsScanIn32View ? RegistryHiveType.X86 : RegistryHiveType.Default;
                            // Shared across subkeys and overwritten for each one before use.
                            string sRegPath2Scan = "", sRegValue2Scan = "";
                            lstRegistrySubKey.ForEach(sSubKey =>
                            {
                                RegistryKey oKey = null;
                                try
                                {
                                    if (this.bIsScanStop) { return; }

                                    // Joins location and subkey with a backslash; these locations
                                    // are not normalized for a trailing separator as the CLSID and
                                    // software ones are.
                                    sRegPath2Scan = string.Format("{0}\\{1}", sRegistryKey, sSubKey);
                                    oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), viewReg).OpenSubKey(sRegPath2Scan, false);
                                    if (oKey != null)
                                    {
                                        // A missing 'URL' value converts to an empty string and
                                        // the subkey is skipped.
                                        sRegValue2Scan = (Convert.ToString(oKey.GetValue("URL")) ?? "").ToLower();
                                        if (!string.IsNullOrEmpty(sRegValue2Scan))
                                        {
                                            // FirstOrDefault returns a default pair with a null
                                            // Value when no group holds the URL; the next test
                                            // uses that to tell a miss from a hit, whatever the
                                            // hit's key.
                                            var IE_Search = lstIESearch.FirstOrDefault(S => S.Value.Contains(sRegValue2Scan));
                                            if (IE_Search.Value != null)
                                            {
                                                AddToSecurityScanResult(
                                                mSubTypes: eSubTypes.Sec_Registry,
                                                mSecScanType: IEUrls,
                                                mActionToPerform: eActionToPerform.DeleteKey,
                                                mScanSection: eScanSection.BrowserSecurity,
                                                mSubScanSection: eDatabaseUpdateTables.IESearch,
                                                nMaliciousID: IE_Search.Key,
                                                sRootKey: oRootKey.ToString(),
                                                sRegistryKey: sRegPath2Scan,
                                                sRegistryValueName: "",
                                                bIsScanIn32View: bIsScanIn32View);
                                            }
                                        }
                                        oKey.Close();
                                    }//End If oKey != null
                                }
                                catch (Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                                }
                                finally
                                {
                                    oKey = null;
                                }
                            });
                        } //End if lstRegistrySubKey.Count > 0
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1412"), ex);
                    }
                };

                if (oInstallUpdate.LoadTable(ref lstIESearch, eDatabaseUpdateTables.IESearch))
                {
                    if (lstIESearch.Count > 0)
                    {
                        if (this.bIsScanStop) { return; }
                        // Each location gets its own list: HKCU and HKLM in the default view, then
                        // HKLM in the 32-bit view on AMD64. The list is cleared after each pass
                        // because GetRegistrySubKeys appends.
                        cScanLocations.IESearchRegistry.ForEach(sRegLocation =>
                        {
                            List<string> sIE_SearchList = null;
                            try
                            {
                                sIE_SearchList = new List<string>();
                                if (this.bIsScanStop) { return; }
                                if (this.GetRegistrySubKeys(ref sIE_SearchList, cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, sRegLocation, false))
                                {
                                    ScanIE_Search(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER, sRegLocation, sIE_SearchList, false);
                                    sIE_SearchList.Clear();
                                }

                                if (this.GetRegistrySubKeys(ref sIE_SearchList, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sRegLocation, false))
                                {
                                    ScanIE_Search(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sRegLocation, sIE_SearchList, false);
                                    sIE_SearchList.Clear();
                                }
                                // The 32-bit view pass runs only on a 64-bit OS. Its hits are
                                // passed with a true 32-bit flag.
                                if (NativeWin32Calls.GetPlatform() == cEnumsAll.PROC_ARCHITECTURE.AMD64 && this.GetRegistrySubKeys(ref sIE_SearchList, cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sRegLocation, true))
                                {
                                    ScanIE_Search(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE, sRegLocation, sIE_SearchList, true);
                                    sIE_SearchList.Clear();
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                            }
                            finally
                            {
                                // Drops the per-location list whether the passes finished or
                                // failed.
                                sIE_SearchList = null;
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1489"), ex);
            }
            finally
            {
                // Releases the table on every exit, including an early stop return, before
                // FlushMemory.
                lstIESearch = null;
                MemoryManagement.FlushMemory();
            }
        }

        //Registry value data matches - RootKey, RegistryPath, RegVal, BadData
        private bool RegistryValueDataMatches(cRegMainLight.ROOT_KEY oRootKey, string sRegKey, string sRegistryValName, string sRegistryValueBadData)
        {
            // Returns true only when the key opens, the value exists and the data equals the
            // bad data, ignoring case. Any exception is logged and returns false.
            bool bReturnValue = false;
            try
            {
                // Opens the key in the default view for reading the data, while the existence test
                // goes through oReg.ValueExists with the same root, key and name.
                RegistryKey oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), RegistryHiveType.Default).OpenSubKey(sRegKey, false);
                if (oKey != null)
                {
                    if (oReg.ValueExists(oRootKey, sRegKey, sRegistryValName))
                    {
                        // Convert.ToString turns the stored value into text, so a DWORD of 1
                        // becomes '1' and the bad data must equal that text.
                        string sValueInReg = Convert.ToString(oKey.GetValue(sRegistryValName));
                        // Both sides are lowercased before the comparison.
                        if (sRegistryValueBadData.ToLower().Equals(sValueInReg.ToLower()))
                        {
                            bReturnValue = true;
                        }
                    }
                    oKey.Close();
                }
                oKey = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_206"), ex);
            }
            return bReturnValue;
        }

        /// <summary>
        /// Answers whether a key, or a named value in it, exists. A null or empty value name means
        /// a key test. For KEY_WOW64_32KEY the key is opened in the X86 view and the value is read
        /// directly; any other view defers to oReg.KeyExists or oReg.ValueExists. Exceptions are
        /// logged and count as not found.
        /// </summary>
        private bool RegistryItemExists(cRegMainLight.ROOT_KEY oRootKey, string sRegKey, string sRegistryValName, eRegWow64Options oView = eRegWow64Options.KEY_WOW64_64KEY)
        {
            bool bReturnValue = false;
            try
            {
                if (oView == eRegWow64Options.KEY_WOW64_32KEY)
                {
                    // Read-only open in the 32-bit view; null means the key is missing, so both
                    // the key test and the value test return false.
                    RegistryKey oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), RegistryHiveType.X86).OpenSubKey(sRegKey, false);
                    if (string.IsNullOrEmpty(sRegistryValName))
                    {
                        if (oKey != null)
                        {
                            bReturnValue = true;
                        }
                    }
                    else if (oKey != null && oKey.GetValue(sRegistryValName) != null)
                    {
                        bReturnValue = true;
                        oKey.Close();
                    }
                    oKey = null;
                }
                else
                {
                    // Views other than the 32-bit one go through oReg, with the same empty-name
                    // rule choosing between the key test and the value test.
                    if (string.IsNullOrEmpty(sRegistryValName))
                    {
                        if (oReg.KeyExists(oRootKey, sRegKey))
                        {
                            bReturnValue = true;
                        }
                    }
                    else if (oReg.ValueExists(oRootKey, sRegKey, sRegistryValName))
                    {
                        bReturnValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_232"), ex);
            }
            return bReturnValue;
        }

        /// <summary>
        /// Appends the lowercased subkey names and value names of one key to the caller's lists
        /// without clearing them, and returns true if the key opened. The view is X86 for a 32-bit
        /// scan and default otherwise. A missing key returns false with the lists unchanged; an
        /// exception is logged and the result reached so far is returned.
        /// </summary>
        private bool GetRegistrySubKeysAndValues(ref List<string> lstRegistrySubKey, ref List<string> lstRegistryValueName, cRegMainLight.ROOT_KEY oRootKey, string sRegKey, bool bIsScanIn32View)
        {
            bool bReturnValue = false;
            RegistryKey oKey = null;
            try
            {
                RegistryHiveType viewReg = RegistryHiveType.Default;
                if (bIsScanIn32View) { viewReg = RegistryHiveType.X86; }
                oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), viewReg).OpenSubKey(sRegKey, false);
                if (oKey != null)
                {
                    // Lowercased so that the callers' exact Intersect with the table compares
                    // names in one case.
                    lstRegistrySubKey.AddRange(oKey.GetSubKeyNames().Select(X => X.ToLower()));
                    lstRegistryValueName.AddRange(oKey.GetValueNames().Select(X => X.ToLower()));
                    bReturnValue = true;
                    oKey.Close();
                }
                return bReturnValue;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1606"), ex);
                return bReturnValue;
            }
            finally
            {
                oKey = null;
            }
        }

        /// <summary>
        /// Collects lowercased value name → data for the values whose data does not match oRegExp,
        /// the skip pattern. It appends to the caller's dictionary without clearing it. Returns true
        /// whenever the key opened, even if nothing was collected.
        /// </summary>
        private bool GetRegistryValueData(ref Dictionary<string, string> lstValueData, cRegMainLight.ROOT_KEY oRootKey, string sRegKey, bool bIsScanIn32View, Regex oRegExp)
        {
            bool bReturnValue = false;
            RegistryKey oKey = null;
            try
            {
                RegistryHiveType viewReg = RegistryHiveType.Default;
                if (bIsScanIn32View) { viewReg = RegistryHiveType.X86; }
                oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), viewReg).OpenSubKey(sRegKey, false);
                if (oKey != null)
                {
                    // Names are lowercased here, and GetValue is then called with the lowercased
                    // name; registry value names are case-insensitive, so the same value is read.
                    var ValueNames = oKey.GetValueNames().Select(X => X.ToLower());
                    // Reads each value twice, once for the skip test and once to store it. A
                    // missing or null value converts to an empty string, which the skip pattern
                    // does not match, so it is collected with empty data.
                    foreach (var oVal in ValueNames.Where(y => !oRegExp.IsMatch(Convert.ToString(oKey.GetValue(y)))).ToList())
                    {
                        try
                        {
                            // Dictionary.Add throws on a name already present, for example when
                            // the caller did not clear between keys; that one value is logged and
                            // the loop continues.
                            lstValueData.Add(oVal, Convert.ToString(oKey.GetValue(oVal)));
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                        }
                    }
                    bReturnValue = true;
                    oKey.Close();
                }
                return bReturnValue;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1601"), ex);
                return bReturnValue;
            }
            finally
            {
                oKey = null;
            }
        }

        /// <summary>
        /// Appends the lowercased subkey names of one key to the caller's list without clearing it,
        /// and returns true if the key opened. The view is X86 for a 32-bit scan and default
        /// otherwise; a missing key returns false and leaves the list unchanged.
        /// </summary>
        private bool GetRegistrySubKeys(ref List<string> lstRegistrySubKey, cRegMainLight.ROOT_KEY oRootKey, string sRegKey, bool bIsScanIn32View)
        {
            bool bReturnValue = false;
            RegistryKey oKey = null;
            try
            {
                RegistryHiveType viewReg = RegistryHiveType.Default;
                if (bIsScanIn32View) { viewReg = RegistryHiveType.X86; }
                oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(oRootKey), viewReg).OpenSubKey(sRegKey, false);
                if (oKey != null)
                {
                    // Lowercased so that callers can intersect or compare the names exactly with
                    // table entries.
                    lstRegistrySubKey.AddRange(oKey.GetSubKeyNames().Select(X => X.ToLower()));
                    bReturnValue = true;
                    oKey.Close();
                }
                return bReturnValue;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1686"), ex);
                return bReturnValue;
            }
            finally
            {
                oKey = null;
            }
        }

        /// <summary>
        /// Builds one result for a key or value and raises ThreatFound with it. A named value
        /// displays as root\key\[name] "data" using sRegistryDefaultValueData, while the item's
        /// data is always set to GlobalObjects.sAboutBlank. Only calls that pass
        /// sRegistryDefaultValueData bind here; calls that omit it bind to the shorter overload
        /// below, which needs no default argument.
        /// </summary>
        private void AddToSecurityScanResult(eSubTypes mSubTypes, eSecScanType mSecScanType, eActionToPerform mActionToPerform,
           eScanSection mScanSection, eDatabaseUpdateTables mSubScanSection, int nMaliciousID, string sRootKey,
           string sRegistryKey, string sRegistryValueName = "", string sRegistryDefaultValueData = "", bool bIsScanIn32View = false)
        {
            cSecurityScanResult oResult = null;
            try
            {
                oResult = new cSecurityScanResult();
                oResult.oSubTypes = mSubTypes;
                oResult.oSecScanType = mSecScanType;
                oResult.oBaseSections = eBaseSections.Security_Registry;
                oResult.oScanSection = mScanSection;
                oResult.oSubScanSection = mSubScanSection;
                if (string.IsNullOrEmpty(sRegistryValueName))
                {
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}", sRootKey, sRegistryKey);
                }
                else
                {
                    // Example: root 'HKEY_CURRENT_USER', key 'A\B', name 'start page' and data 'x'
                    // give the display text HKEY_CURRENT_USER\A\B\[start page] "x".
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}\[{2}] ""{3}""", sRootKey, sRegistryKey, sRegistryValueName, sRegistryDefaultValueData);
                }
                if (bIsScanIn32View)
                {
                    // Only the display text changes for a 32-bit hit: it is lowercased and every
                    // 'software\' becomes 'software\wow6432node\', so
                    // 'HKEY_LOCAL_MACHINE\SOFTWARE\A' shows as
                    // 'hkey_local_machine\software\wow6432node\a'. The stored key keeps its
                    // original text, and the flag is stored on the item.
                    oResult.sDisplayLocation = oResult.sDisplayLocation.ToLower().Replace(@"software\", @"software\wow6432node\");
                }
                oResult.oScanItemType = eScanItemType.Registry;
                // oRegistryItem is not created here; it is expected to exist on a new
                // cSecurityScanResult, otherwise the exception is logged and no result is raised.
                oResult.oRegistryItem.oActionToPerform = mActionToPerform;
                oResult.oRegistryItem.sRootKey = sRootKey;
                oResult.oRegistryItem.sRegistryKey = sRegistryKey;
                oResult.oRegistryItem.sRegistryValueName = sRegistryValueName;
                oResult.oRegistryItem.sRegistryDefaultValueData = GlobalObjects.sAboutBlank;
                oResult.oRegistryItem.bIsScanIn32View = bIsScanIn32View;
                // The event is raised synchronously, so each handler runs on the scanning thread
                // before the scan moves to its next item.
                ThreatIsFound(nMaliciousID, oResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1861"), ex);
            }
            finally
            {
                oResult = null;
            }
        }

        /// <summary>
        /// Same as the overload above, but without data: a named value displays as root\key\name,
        /// and sRegistryDefaultValueData on the item is left as the result type sets it. Most scans
        /// and the tree walk report through this overload.
        /// </summary>
        private void AddToSecurityScanResult(eSubTypes mSubTypes, eSecScanType mSecScanType, eActionToPerform mActionToPerform,
           eScanSection mScanSection, eDatabaseUpdateTables mSubScanSection, int nMaliciousID, string sRootKey,
           string sRegistryKey, string sRegistryValueName = "", bool bIsScanIn32View = false)
        {
            cSecurityScanResult oResult = null;
            try
            {
                oResult = new cSecurityScanResult();
                oResult.oSubTypes = mSubTypes;
                oResult.oSecScanType = mSecScanType;
                oResult.oBaseSections = eBaseSections.Security_Registry;
                oResult.oScanSection = mScanSection;
                oResult.oSubScanSection = mSubScanSection;
                if (string.IsNullOrEmpty(sRegistryValueName))
                {
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}", sRootKey, sRegistryKey);
                }
                else
                {
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}\{2}", sRootKey, sRegistryKey, sRegistryValueName);
                }
                if (bIsScanIn32View)
                {
                    // Same 32-bit display rewrite as above: lowercase, then wow6432node after each
                    // 'software\'; the stored key stays unchanged.
                    oResult.sDisplayLocation = oResult.sDisplayLocation.ToLower().Replace(@"software\", @"software\wow6432node\");
                }
                oResult.oScanItemType = eScanItemType.Registry;
                oResult.oRegistryItem.oActionToPerform = mActionToPerform;
                oResult.oRegistryItem.sRootKey = sRootKey;
                oResult.oRegistryItem.sRegistryKey = sRegistryKey;
                oResult.oRegistryItem.sRegistryValueName = sRegistryValueName;
                oResult.oRegistryItem.bIsScanIn32View = bIsScanIn32View;
                // Raises ThreatFound synchronously with the malware ID of the table group that
                // matched.
                ThreatIsFound(nMaliciousID, oResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_1993"), ex);
            }
            finally
            {
                oResult = null;
            }
        }

        /// <summary>
        /// Builds a result from a RegistrySetting row. Hive and Key come straight from the row's
        /// text, the display shows the row's bad data, and ValueGoodData is stored as the item's
        /// data. ScanRegSettings is the only caller and leaves the 32-bit flag false.
        /// </summary>
        private void AddToSecurityScanResult(eSubTypes mSubTypes, eSecScanType mSecScanType, eActionToPerform mActionToPerform,
           eScanSection mScanSection, eDatabaseUpdateTables mSubScanSection, int nMaliciousID, cRegistryDetail oRegistry,
           bool bIsScanIn32View = false)
        {
            cSecurityScanResult oResult = null;
            try
            {
                oResult = new cSecurityScanResult();
                oResult.oSubTypes = mSubTypes;
                oResult.oSecScanType = mSecScanType;
                oResult.oBaseSections = eBaseSections.Security_Registry;
                oResult.oScanSection = mScanSection;
                oResult.oSubScanSection = mSubScanSection;
                oResult.oScanItemType = eScanItemType.Registry;
                if (string.IsNullOrEmpty(oRegistry.ValueName))
                {
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}", oRegistry.Hive, oRegistry.Key);
                }
                else
                {
                    // A named value displays as Hive\Key\[name] "bad data", so the text shows the
                    // data that caused the match rather than what was read.
                    oResult.sDisplayLocation = string.Format(@"{0}\{1}\[{2}] ""{3}""", oRegistry.Hive, oRegistry.Key, oRegistry.ValueName, oRegistry.ValueBadData);
                }
                if (bIsScanIn32View)
                {
                    oResult.sDisplayLocation = oResult.sDisplayLocation.ToLower().Replace(@"software\", @"software\wow6432node\");
                }
                oResult.oRegistryItem.oActionToPerform = mActionToPerform;
                oResult.oRegistryItem.sRootKey = oRegistry.Hive;
                oResult.oRegistryItem.sRegistryKey = oRegistry.Key;
                oResult.oRegistryItem.sRegistryValueName = oRegistry.ValueName;
                oResult.oRegistryItem.sRegistryDefaultValueData = oRegistry.ValueGoodData;
                oResult.oRegistryItem.bIsScanIn32View = bIsScanIn32View;
                ThreatIsFound(nMaliciousID, oResult);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
            }
            finally
            {
                oResult = null;
            }
        }

        /// <summary>
        /// Walks a found key recursively. Each named value is reported for DeleteValue, and each
        /// subkey is reported for DeleteKey and then walked. The hive is opened in the X86 view for
        /// a 32-bit hit and in the default view otherwise; oView is only passed on to the recursion.
        /// </summary>
        private void AddRegistryTreeToScanResult(eSubTypes mSubTypes, eSecScanType mSecScanType, eScanSection mScanSection,
            eDatabaseUpdateTables mSubScanSection, cRegMainLight.ROOT_KEY mRootKey, string sRegistryKey,
            int nMaliciousID, bool bIsScanIn32View = false, eRegWow64Options oView = eRegWow64Options.KEY_WOW64_64KEY)
        {
            // Opens the starting key once; if it is gone or cannot be opened, nothing more is
            // reported for this branch.
            RegistryKey oKey = null;
            try
            {
                oKey = OpenBaseKey(GlobalObjects.oHelper.GetRootRegHiveFromEnumROOT(mRootKey), bIsScanIn32View ? RegistryHiveType.X86 : RegistryHiveType.Default).OpenSubKey(sRegistryKey, false);
                if (oKey != null)
                {
                    foreach (var sValueName in oKey.GetValueNames())
                    {
                        try
                        {
                            // The unnamed default value has an empty name and is skipped, so only
                            // named values are reported for DeleteValue.
                            if (!string.IsNullOrEmpty(sValueName))
                            {
                                AddToSecurityScanResult(mSubTypes, mSecScanType, eActionToPerform.DeleteValue, mScanSection, mSubScanSection,
                                    nMaliciousID, mRootKey.ToString(), sRegistryKey, sValueName, bIsScanIn32View);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                        }
                    }

                    foreach (var sSubKeyName in oKey.GetSubKeyNames())
                    {
                        try
                        {
                            // Joins parent and child without doubling the separator: 'A\B\' with
                            // 'C' and 'A\B' with 'C' both give 'A\B\C'.
                            string sSubKeyPath = sRegistryKey + @"\" + sSubKeyName;
                            if (sRegistryKey.EndsWith(@"\"))
                            {
                                sSubKeyPath = sRegistryKey + sSubKeyName;
                            }
                            // Each subkey is reported before its own children are walked, so
                            // results arrive parent first, depth first. A failure in one subkey's
                            // branch is logged and the next sibling is still walked.
                            AddToSecurityScanResult(mSubTypes, mSecScanType, eActionToPerform.DeleteKey, mScanSection, mSubScanSection,
                                nMaliciousID, mRootKey.ToString(), sSubKeyPath, "", bIsScanIn32View);
                            AddRegistryTreeToScanResult(mSubTypes, mSecScanType, mScanSection, mSubScanSection, mRootKey, sSubKeyPath,
                                nMaliciousID, bIsScanIn32View, oView);
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_NIL_ERROR"), ex);
                        }
                    }
                    // Closed only after all values and subkeys have been reported, including the
                    // recursive walks below it.
                    oKey.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_2093"), ex);
            }
        }

        #region RaiseEvents

        /// <summary>
        /// Raises ThreatFound when a handler is attached. An exception thrown by a handler is
        /// logged and swallowed, so the scan continues with its next item.
        /// </summary>
        private void ThreatIsFound(int nMalwareId, cSecurityScanResult oSecurityScanResult)
        {
            try
            {
                if (this.gThreatFound != null)
                {
                    gThreatFound(nMalwareId, oSecurityScanResult);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScaner_Raiseerr"), ex);
            }
        }

        /// <summary>
        /// Raises DisplayScanItem only when a handler is attached; handler exceptions are logged
        /// and do not stop the scan.
        /// </summary>
        private void DisplayScanResults(string sScanItem)
        {
            try
            {
                if (this.mDisplayScanItem != null)
                {
                    mDisplayScanItem(sScanItem);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(mLocalResStrings.GetResourceInString("IDS_cRegistryScanner_2726"), ex);
            }
        }
        #endregion

        /// <summary>
        /// Signature of progress handlers; sScanItem is a resource string formatted with the root,
        /// location and entry being checked.
        /// </summary>
        public delegate void delDisplayScanItem(string sScanItem);
        /// <summary>
        /// Signature of result handlers: nMalwareId is the key of the table group that matched, and
        /// the result carries the key or value, the action and the 32-bit flag.
        /// </summary>
        public delegate void delThreatFound(int nMalwareId, cSecurityScanResult oSecurityScanResult);
    }
}
