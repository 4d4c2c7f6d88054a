using System.Collections.Generic;
using BrileDor.Base;

namespace BrileDor.Settings
{
    public partial class RegistryExclusion
    {
        #region Built-in category lists

        /// <summary>
        /// Manual exclusions are only those the user adds, so there is no built-in one.
        /// </summary>
        private List<ExclusionItem> GetManualExclusionList()
        {
            return GetEmptyExclusionList();
        }

        /// <summary>
        /// The built-in exclusions of the Control section: none.
        /// </summary>
        private List<ExclusionItem> GetControlExclusionList()
        {
            return GetEmptyExclusionList();
        }

        /// <summary>
        /// The built-in exclusions of the Current User section: none.
        /// </summary>
        private List<ExclusionItem> GetCurrentUserExclusionList()
        {
            return GetEmptyExclusionList();
        }

        /// <summary>
        /// The built-in exclusions of the deep scan (also the MRU fallback): none.
        /// </summary>
        private List<ExclusionItem> GetDeepScanExclusionList()
        {
            return GetEmptyExclusionList();
        }

        /// <summary>
        /// The built-in exclusions of the file type / software path section: none.
        /// </summary>
        private List<ExclusionItem> GetFileTypeExclusionList()
        {
            return GetEmptyExclusionList();
        }

        #endregion

        #region Exclusion checks

        /// <summary>
        /// True when the category's list holds an entry of this exclusion type matching the key,
        /// value name and data (the check AddToExcllist makes).
        /// </summary>
        public bool lF5tWRqxpBT(eSubTypes Category, eExclusionType exType, cRegMainLight.ROOT_KEY key, string sRegKey, string sValueName = "", string sValueData = "")
        {
            return AddToExcllist(Category, exType, key, sRegKey, sValueName, sValueData);
        }

        /// <summary>
        /// The same check, called for paths and shared DLL value names.
        /// </summary>
        public bool CheckIfPathIsExcluded(eSubTypes Category, eExclusionType exType, cRegMainLight.ROOT_KEY key, string sRegKey, string sValueName = "", string sValueData = "")
        {
            return AddToExcllist(Category, exType, key, sRegKey, sValueName, sValueData);
        }

        /// <summary>
        /// The same check, called by the registry scan's AddItems.
        /// </summary>
        public bool IsExcluded(eSubTypes Category, eExclusionType exType, cRegMainLight.ROOT_KEY key, string sRegKey, string sValueName = "", string sValueData = "")
        {
            return AddToExcllist(Category, exType, key, sRegKey, sValueName, sValueData);
        }

        #endregion
    }
}
