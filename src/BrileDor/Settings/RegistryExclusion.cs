/*
 * Holds registry exclusion lists for several scan areas, each returned as the assigned list or,
 * when none is assigned, as the result of a builder method. Adding an item loads the full
 * exclusion list, rejects a duplicate name, appends the item and writes the list to the exclusion
 * file, reporting the outcome as a status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BrileDor.Base;

namespace BrileDor.Settings
{
    public partial class RegistryExclusion
    {
        public List<ExclusionItem> ManualExclusionList
        {
            // Assigning null restores the fallback; the getter itself never stores the builder's
            // result, so each read of an unassigned list calls the builder again.
            get => _ManualExclusionList ?? GetManualExclusionList();
            set => _ManualExclusionList = value;
        }

        public List<ExclusionItem> UninstallExclusionList
        {
            get => _UninstallExclusionList ?? GetUninstallExclusionList();
            set => _UninstallExclusionList = value;
        }

        public List<ExclusionItem> ShareddllExclusionList
        {
            get => _ShareddllExclusionList ?? GetShareddllExclusionList();
            set => _ShareddllExclusionList = value;
        }

        public List<ExclusionItem> ControlExclusionList
        {
            get => _ControlExclusionList ?? GetControlExclusionList();
            set => _ControlExclusionList = value;
        }

        public List<ExclusionItem> CurrentUserExclusionList
        {
            get => _CurrentUserExclusionList ?? GetCurrentUserExclusionList();
            set => _CurrentUserExclusionList = value;
        }

        public List<ExclusionItem> DeepScanExclusionList
        {
            get => _DeepScanExclusionList ?? GetDeepScanExclusionList();
            set => _DeepScanExclusionList = value;
        }

        public List<ExclusionItem> FileTypeExclusionList
        {
            get => _FileTypeExclusionList ?? GetFileTypeExclusionList();
            set => _FileTypeExclusionList = value;
        }

        public List<ExclusionItem> MRUExclusionList
        {
            get => _MRUExclusionList ?? GetDeepScanExclusionList();
            set => _MRUExclusionList = value;
        }

        /// <summary>
        /// Each stays null until its setter assigns a list, and null means the builder is used.
        /// </summary>
        private List<ExclusionItem> _ManualExclusionList;
        private List<ExclusionItem> _UninstallExclusionList;
        private List<ExclusionItem> _ShareddllExclusionList;
        private List<ExclusionItem> _ControlExclusionList;
        private List<ExclusionItem> _CurrentUserExclusionList;
        private List<ExclusionItem> _DeepScanExclusionList;
        private List<ExclusionItem> _FileTypeExclusionList;
        private List<ExclusionItem> _MRUExclusionList;


        public ExlusionStatus AddItemToExclusion(ExclusionItem Item)
        {
            // Starts as Error so a failed write or any exception reports Error unless a later step
            // changes it.
            var status = ExlusionStatus.Error;
            try
            {
                var Exclusions = GetExclusionList();
                // Matching is by Name alone with case-sensitive string equality; an item named
                // "Run" is added even if "run" exists.
                if (Exclusions.Count(X => X.Name == Item.Name) <= 0)
                {
                    Exclusions.Add(Item);
                    if (GlobalObjects.SERIALIZE_DATA.SerializeBinData(Exclusions,
                        GlobalObjects.GetExlcusionListPath()))
                        status = ExlusionStatus.ItemAdded;
                    // Returns whether or not the write succeeded, so a false from the serializer
                    // yields Error even though the in-memory list already holds the item.
                    return status;
                }

                status = ExlusionStatus.ItemAlreadyExists;
            }
            catch (Exception Err)
            {
                GlobalObjects.AppLogger.LogException("Failed to add item to exclusion list", Err);
            }

            return status;
        }
    }
}
