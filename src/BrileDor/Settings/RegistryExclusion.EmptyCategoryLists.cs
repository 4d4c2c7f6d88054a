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
    }
}
