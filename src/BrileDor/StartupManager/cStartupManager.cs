/*
 * Collects startup entries from the registry, the startup folder and the task scheduler into one
 * list and tags known entries with a low-impact recommendation. It also enables, disables or
 * removes chosen entries. Get_StartManagerDetails must run first, because it creates the three
 * collector objects that the other methods reach through fields and it fills listStartupItems.
 * EnableDisableItem, DeleteItem and CleanStartupItem dispatch on an item's StartupType to the
 * matching collector. Each method past the constructor catches exceptions and logs them through
 * GlobalObjects.AppLogger instead of throwing; the bool methods then return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Text;
using BrileDor.Base;
using BrileDor.Shield;
using System.Windows.Interop;
using System.Windows;
using BrileDor.Utility;

namespace BrileDor.StartupManager
{
    public class cStartupManager
    {

        #region Public Variables       
        /// <summary>
        /// Holds the merged, deduplicated list shown to callers. It is replaced only when a refresh
        /// gets through deduplication, so after a failed refresh it keeps the previous list, which
        /// is empty right after construction.
        /// </summary>
        public List<cStartupItem> listStartupItems;
        /// <summary>
        /// Scratch list for a single refresh. Get_StartManagerDetails sets it back to null in its
        /// finally block, so it is null between calls.
        /// </summary>
        public List<cStartupItem> listAllStartupItems;
        #endregion

        #region Private Variables        
        private List<cStartupItem> RegStartupItemsList;
        private List<cStartupItem> StartupFolderStartupItemsList;
        private List<cStartupItem> TaskSheduler_StartupItemsList;
        /// <summary>
        /// These collectors are created by Get_StartManagerDetails and reused by the action
        /// methods. Until that method has run they are null, and any action that reaches them
        /// fails, is logged and returns false.
        /// </summary>
        public cRegistryStartupItem oRegistryStartupItem;
        public cStartupFolderStartupItem oStartupFolderStartupItem;
        public cTaskShedulerStartupItem oTaskShedulerStartupItem;

        #endregion

        #region Property
        private bool mGetIconsImage = true;
        #endregion

        #region Public Methods
        /// <summary>
        /// Only prepares an empty listStartupItems; no location is read until
        /// Get_StartManagerDetails is called.
        /// </summary>
        public cStartupManager(bool bIsGetItemIcon = true)
        {
            listStartupItems = new List<cStartupItem>();
            mGetIconsImage = bIsGetItemIcon;
        }
        #endregion

        #region Internal/Private Methods
        /// <summary>
        /// Get Startup Locations from Regisery HKLM and registry HKCU
        /// </summary>
        public void Get_StartManagerDetails(bool bIsDeleteIcons = true, bool ShowItslef = false)
        {


            // New collectors are made on each call, so the action methods always work through the
            // objects from the latest refresh.
            oRegistryStartupItem = new cRegistryStartupItem();
            oStartupFolderStartupItem = new cStartupFolderStartupItem();
            oTaskShedulerStartupItem = new cTaskShedulerStartupItem();

            listAllStartupItems = new List<cStartupItem>();

            try
            {
                // Old files are cleared from the icon save folder before items are read. A failure
                // there is logged inside DeleteFilesFromFolder and does not stop the refresh.
                if (bIsDeleteIcons)
                {
                    DeleteFilesFromFolder(GlobalObjects.GetIconSavePath());
                }
                RegStartupItemsList = oRegistryStartupItem.GetStatupItemsFromReg();
                StartupFolderStartupItemsList = oStartupFolderStartupItem.GetStatupItemsFromStartupFolder();
                TaskSheduler_StartupItemsList = oTaskShedulerStartupItem.GetStartupItemsFromTaskSheduler();
                // The concatenation order matters for deduplication: registry items come first,
                // then startup folder items, then task scheduler items.
                listAllStartupItems.AddRange(RegStartupItemsList);
                listAllStartupItems.AddRange(StartupFolderStartupItemsList);
                listAllStartupItems.AddRange(TaskSheduler_StartupItemsList);

                // DistinctBy keeps the first item for each Name. For example, if "Updater" is
                // found in both the registry and the task scheduler, only the registry copy
                // survives. Names that differ only in case stay as separate items. OrderBy then
                // sorts by ItemEnabled and, being stable, keeps source order among equal values.
                listStartupItems = listAllStartupItems.DistinctBy(x => x.Name).OrderBy(x => x.ItemEnabled).ToList();
                // Runs after deduplication, so each surviving item is checked once.
                FetchRecomendationsForStartupItems();
                return;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager/Get_StartManagerDetails", ex);
            }
            finally
            {
                // The finally block drops the per-source lists and the merged list on success and
                // failure alike, leaving only listStartupItems and the collectors.
                if (RegStartupItemsList != null)
                {
                    RegStartupItemsList = null;
                }
                if (StartupFolderStartupItemsList != null)
                {
                    StartupFolderStartupItemsList = null;
                }
                if (TaskSheduler_StartupItemsList != null)
                {
                    TaskSheduler_StartupItemsList = null;
                }
                listAllStartupItems = null;
            }
        }
        /// <summary>
        /// Marks items whose name matches an entry in cShields.UninstallByStartup, ignoring case,
        /// as low impact and gives them the matching localized recommendation text.
        /// </summary>
        private void FetchRecomendationsForStartupItems()
        {
            cShields oShields = null;
            try
            {
                oShields = new cShields();

                // All is used only to visit every item. The lambda always returns true, so the
                // loop never stops early, and its result is discarded.
                listStartupItems.All(X =>
                {
                    // The try is per item, so a failing comparison is logged and the loop moves on
                    // to the next item.
                    try
                    {
                        // An item matches when its lowercased name starts with a lowercased list
                        // entry. For example, the entry "abc" matches both "ABC" and "abcHelper".
                        // Items that match nothing keep the impact and recommendation they already
                        // had.
                        if (oShields.UninstallByStartup.Count(Y => X.Name.ToLower().StartsWith(Y.ToLower()) || X.Name.ToLower() == Y.ToLower()) > 0)
                        {
                            X.StartupImpact = eStartupImpact.Low;
                            X.Recommendation = StringLoader.GetString(EnumHelper.TitleOf(eStartupImpact.Low));
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupManager/FetchRecomendationsForStartupItems", ex);

                    }
                    return true;

                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager/FetchRecomendationsForStartupItems", ex);
            }
            finally
            {
                oShields = null;
            }



        }

        /// <summary>
        /// With checkDuplicates set, the action is applied to every listed item whose name equals
        /// oItem's name, ignoring case; otherwise it is applied only to oItem. The method returns
        /// true whenever no exception occurs, including when no case matches or no listed item has
        /// that name.
        /// </summary>
        public bool EnableDisableItem(cStartupItem oItem, bool checkDuplicates = true, bool IsDeletFileAlso = true, bool isEnable = true)
        {
            bool statusResult = false;
            try
            {
                if (checkDuplicates)
                {
                    listStartupItems.Where(x => x.Name.ToLower() == oItem.Name.ToLower()).All(x =>
                    {


                        // The switch reads oItem's StartupType, not x's, so every matching item
                        // goes to the collector for the passed item's type. Both registry types
                        // call the same method.
                        switch (oItem.StartupType)
                        {
                            case eStartupType.TaskSchedule:
                                oTaskShedulerStartupItem.EnableDisableSchedule(x, isEnable);
                                break;
                            case eStartupType.RegistryDefault_64_32_view:
                                oRegistryStartupItem.EnableDisableRegistryStartupItem(x, isEnable);
                                break;
                            case eStartupType.Registry32View:
                                oRegistryStartupItem.EnableDisableRegistryStartupItem(x, isEnable);
                                break;
                            case eStartupType.StartupFolder:
                                oStartupFolderStartupItem.EnableDisableStartupFolderItem(x, isEnable);
                                break;
                        }
                        return true;
                    });
                    statusResult = true;
                }
                else
                {
                    switch (oItem.StartupType)
                    {
                        case eStartupType.TaskSchedule:
                            oTaskShedulerStartupItem.EnableDisableSchedule(oItem, isEnable);
                            break;
                        case eStartupType.RegistryDefault_64_32_view:
                            oRegistryStartupItem.EnableDisableRegistryStartupItem(oItem, isEnable);
                            break;
                        case eStartupType.Registry32View:
                            oRegistryStartupItem.EnableDisableRegistryStartupItem(oItem, isEnable);
                            break;
                        case eStartupType.StartupFolder:
                            oStartupFolderStartupItem.EnableDisableStartupFolderItem(oItem, isEnable);
                            break;

                    }
                    return true;

                }

            }
            catch (Exception ex)
            {
                // If a call fails partway through the duplicate loop, the earlier matches have
                // already been changed, yet the method returns false.
                GlobalObjects.AppLogger.LogException("cStartupManager/EnableDisableItem", ex);
            }
            return statusResult;
        }

        /// <summary>
        /// Removes the startup entry and, when IsDeletFileAlso is set, also the file at each item's
        /// Path through DeleteFileWithReboot. Duplicate matching, dispatch on oItem's type and the
        /// return value follow the same rules as EnableDisableItem.
        /// </summary>
        public bool DeleteItem(cStartupItem oItem, bool checkDuplicates = true, bool IsDeletFileAlso = true)
        {
            bool statusResult = false;
            try
            {
                if (checkDuplicates)
                {
                    listStartupItems.Where(x => x.Name.ToLower() == oItem.Name.ToLower()).All(x =>
                    {


                        switch (oItem.StartupType)
                        {
                            case eStartupType.TaskSchedule:
                                // Task entries are removed by name only.
                                oTaskShedulerStartupItem.DeleteSchedule(x.Name);
                                break;
                            case eStartupType.RegistryDefault_64_32_view:
                                oRegistryStartupItem.RemoveRegistryStartupItem(x);
                                break;
                            case eStartupType.Registry32View:
                                oRegistryStartupItem.RemoveRegistryStartupItem(x);
                                break;
                            case eStartupType.StartupFolder:
                                oStartupFolderStartupItem.RemoveStartupFolderItem(x);
                                break;
                        }
                        // File removal runs for each matched item after its entry is handled, even
                        // when the type matched no case.
                        if (IsDeletFileAlso)
                        {
                            cFileSystemHelper.DeleteFileWithReboot(x.Path);
                        }
                        return true;
                    });
                    statusResult = true;

                }
                else
                {

                    switch (oItem.StartupType)
                    {
                        case eStartupType.TaskSchedule:
                            oTaskShedulerStartupItem.DeleteSchedule(oItem.Name);
                            break;
                        case eStartupType.RegistryDefault_64_32_view:
                            oRegistryStartupItem.RemoveRegistryStartupItem(oItem);
                            break;
                        case eStartupType.Registry32View:
                            oRegistryStartupItem.RemoveRegistryStartupItem(oItem);
                            break;
                        case eStartupType.StartupFolder:
                            oStartupFolderStartupItem.RemoveStartupFolderItem(oItem);
                            break;

                    }
                    if (IsDeletFileAlso)
                    {
                        cFileSystemHelper.DeleteFileWithReboot(oItem.Path);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager/DeleteItem", ex);
            }
            return statusResult;
        }

        /// <summary>
        /// Works like DeleteItem without duplicate matching, except that the file at oItem.Path is
        /// always removed. A null item makes the method return false without doing anything.
        /// </summary>
        public bool CleanStartupItem(cStartupItem oItem)
        {
            bool bStatus = false;
            try
            {
                if (oItem != null)
                {
                    switch (oItem.StartupType)
                    {

                        case eStartupType.TaskSchedule:
                            oTaskShedulerStartupItem.DeleteSchedule(oItem.Name);
                            break;
                        case eStartupType.RegistryDefault_64_32_view:
                            oRegistryStartupItem.RemoveRegistryStartupItem(oItem);
                            break;
                        case eStartupType.Registry32View:
                            oRegistryStartupItem.RemoveRegistryStartupItem(oItem);
                            break;
                        case eStartupType.StartupFolder:
                            oStartupFolderStartupItem.RemoveStartupFolderItem(oItem);
                            break;

                    }
                    cFileSystemHelper.DeleteFileWithReboot(oItem.Path);
                    bStatus = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager/CleanStartupItem", ex);

            }
            return bStatus;
        }

        /// <summary>
        /// Deletes the files that Delimon.Win32.IO.Directory.GetFiles lists for sFolderPath. It
        /// returns true once the listing succeeds, even if some deletions fail, and returns false
        /// only when the listing itself throws.
        /// </summary>
        public bool DeleteFilesFromFolder(string sFolderPath)
        {

            bool statusResult = false;
            try
            {
                #region LINQ
                (Delimon.Win32.IO.Directory.GetFiles((sFolderPath))).All(X =>
                {
                    try
                    {
                        // Files that no longer exist when reached are skipped.
                        if (cFileSystemHelper.FileExists((X)))
                        {
                            // The file path is passed to KillProcess before the delete is
                            // attempted.
                            GlobalObjects.oHelper.KillProcess(X);
                            try
                            {
                                Delimon.Win32.IO.File.Delete((X));
                            }
                            catch (UnauthorizedAccessException)
                            {
                                Delimon.Win32.IO.File.SetAttributes(X, Delimon.Win32.IO.FileAttributes.Normal);
                                Delimon.Win32.IO.File.Delete((X));
                            }
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {

                        GlobalObjects.AppLogger.LogException("cStartupManager/DeleteFilesFromFolder", ex);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cStartupManager/DeleteFilesFromFolder", ex);
                    }

                    return true;

                });
                #endregion
                statusResult = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cStartupManager/DeleteFilesFromFolder", ex);
            }

            return statusResult;

        }

        #endregion





    }

}
