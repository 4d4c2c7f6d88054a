using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;

namespace BrileDor.SecBase
{
    /// <summary>
    /// Keeps the user's ignore list of security findings in a binary file and matches new findings
    /// against it by scan kind.
    /// </summary>
    public class cSecExclusion
    {
        List<ScanResult> exclusionItems;
        /// <summary>
        /// The getter re-reads the file on every access until a list has been assigned, so reading
        /// without assigning never caches.
        /// </summary>
        public List<ScanResult> lsExclusionItems { get { return exclusionItems ?? GetSecExclusionList(); } set { exclusionItems = value; } }
        public Settings.ExlusionStatus AddItemToSecExclusion(ScanResult Item)
        {
            Settings.ExlusionStatus status = Settings.ExlusionStatus.Error;

            try
            {
                // Reloads from disk before the duplicate check so the file is the source of truth,
                // not a stale cached list.
                lsExclusionItems = ReadSecExclusionListForWrite();

                if (!IsItemInExclusion(Item))
                {
                    lsExclusionItems.Add(Item);
                    // ItemAdded is reported only when the write succeeds; a failed write leaves
                    // the status as Error even though the in-memory list already holds the item.
                    if (GlobalObjects.SERIALIZE_DATA.SerializeBinData(lsExclusionItems, GlobalObjects.GetSecExlcusionListPath()))
                        status = Settings.ExlusionStatus.ItemAdded;

                }
                else
                {
                    status = Settings.ExlusionStatus.ItemAlreadyExists;
                }

            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(@"Cannot add item to security exception list", exception);
            }

            return status;
        }

        /// <summary>
        /// Removes every entry sharing the item's sGuid, so duplicates with one guid all go.
        /// Returns true once the write is attempted, whatever SerializeBinData reports.
        /// </summary>
        public bool RemoveItemfromSecExlcusion(ScanResult sItem)
        {
            bool isRemoved = false;
            List<ScanResult> items = null;

            try
            {
                items = ReadSecExclusionListForWrite();

                items.RemoveAll(x => x.sGuid == sItem.sGuid);

                GlobalObjects.SERIALIZE_DATA.SerializeBinData(items, GlobalObjects.GetSecExlcusionListPath());
                isRemoved = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(@"Error while removing item from security exclusion", ex);
            }
            finally
            {
                items = null;
            }

            return isRemoved;
        }

        /// <summary>
        /// Never returns null: a failed read or a null result both yield an empty list, so a
        /// missing file reads as no exclusions.
        /// </summary>
        public List<ScanResult> GetSecExclusionList()
        {
            List<ScanResult> list = null;
            if (!GlobalObjects.SERIALIZE_DATA.DeserializeBinData(ref list, GlobalObjects.GetSecExlcusionListPath())) list = new List<ScanResult>();
            return list ?? new List<ScanResult>();
        }

        private List<ScanResult> ReadSecExclusionListForWrite()
        {
            List<ScanResult> list = null;
            string path = GlobalObjects.GetSecExlcusionListPath();
            if (!GlobalObjects.SERIALIZE_DATA.DeserializeBinData(ref list, path) && System.IO.File.Exists(path))
                throw new System.IO.IOException("Cannot read security exclusion list");
            return list ?? new List<ScanResult>();
        }

        /// <summary>
        /// Appends a backslash to both paths so "C:\Temp" does not match "C:\Temp2". The same
        /// folder counts as its own subfolder. Contains rather than StartsWith means the parent may
        /// appear anywhere in the child path.
        /// </summary>
        bool IsSubFolder(string parentPath, string childPath)
        {
            bool isSubFolder = false;
            try
            {
                parentPath += @"\";
                childPath += @"\";
                isSubFolder = childPath.ToLower().Contains(parentPath.ToLower());
            }
            catch (Exception exception)
            {
                GlobalObjects.AppLogger.LogException(@"Error checking sub folder: ", exception);
            }
            return isSubFolder;
        }
        /// <summary>
        /// An excluded folder covers everything beneath it, while files and browser items need an
        /// exact case-insensitive path. Registry-based kinds compare Root exactly, Key and Value
        /// case-insensitively and Data by its ToString text.
        /// </summary>
        public bool IsItemInExclusion(ScanResult mItem)
        {
            bool isInExclusion = false;

            // Any kind not listed here, and any startup type not listed below, falls through and
            // reports not excluded.
            switch (mItem.secScanType)
            {
                case eSecScanType.Files: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null;
                case eSecScanType.Folders: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && IsSubFolder(x.FullPath, mItem.FullPath)) != null;
                case eSecScanType.Services: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.DisplayName.ToLower() == mItem.DisplayName.ToLower()) != null;
                case eSecScanType.Softwares: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null;
                case eSecScanType.RegKeyVal: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null;
                case eSecScanType.RegCLSID: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null;
                case eSecScanType.Startuptasks:
                    switch (mItem.StartupType)
                    {
                        case StartupManager.eStartupType.TaskSchedule:
                            // StartupName is compared case-sensitively; only FileName ignores
                            // case.
                            return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.StartupName == mItem.StartupName && x.FileName.ToLower() == mItem.FileName.ToLower() && x.StartupType == mItem.StartupType) != null;
                        case StartupManager.eStartupType.Registry32View:
                        case StartupManager.eStartupType.RegistryDefault_64_32_view:
                            // Here Key is compared case-sensitively, unlike the other registry
                            // kinds.
                            return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Key == mItem.Key && x.Value.ToLower() == mItem.Value.ToLower() && x.StartupType == mItem.StartupType) != null;
                        case StartupManager.eStartupType.StartupFolder:
                            return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.StartupName == mItem.StartupName && x.FileName.ToLower() == mItem.FileName.ToLower() && x.StartupType == mItem.StartupType) != null;
                    }
                    break;
                case eSecScanType.IEUrls: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null;
                case eSecScanType.ChromeExtensions: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null;
                case eSecScanType.ChromeFiles:
                case eSecScanType.FireFoxFiles:
                    return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null;
                case eSecScanType.FireFoxExtensions: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.FullPath.ToLower() == mItem.FullPath.ToLower()) != null;
                case eSecScanType.Products: return lsExclusionItems.FirstOrDefault(x => x.secScanType == mItem.secScanType && x.Root == mItem.Root && x.Key.ToLower() == mItem.Key.ToLower() && x.Value.ToLower() == mItem.Value.ToLower() && x.Data.ToString() == mItem.Data.ToString()) != null;
            }

            return isInExclusion;
        }

    }
}
