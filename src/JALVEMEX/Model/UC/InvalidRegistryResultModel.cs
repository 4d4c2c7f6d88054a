using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Invalid registry findings of the last scan, one row per sub type, as the registry result view shows them.
    /// </summary>
    public class InvalidRegistryResultModel : BaseNotifyViewModel
    {
        public BindingList<InvalidRegistryResultItem> lstResult { get { return _lstResult; } set { _lstResult = value; OnPropertyChanged("lstResult"); } }
        private BindingList<InvalidRegistryResultItem> _lstResult;
        public string FixItemsNow { get { return _FixItemsNow; } set { _FixItemsNow = value; OnPropertyChanged("FixItemsNow"); } }
        private string _FixItemsNow;
        public bool IsTrialVersion { get { return _IsTrialVersion; } set { _IsTrialVersion = value; OnPropertyChanged("IsTrialVersion"); } }
        private bool _IsTrialVersion;

        /// <summary>
        /// The list is created up front: the loader adds to it and the view binds to it before any row exists.
        /// </summary>
        public InvalidRegistryResultModel()
        {
            try
            {
                lstResult = new BindingList<InvalidRegistryResultItem>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InvalidRegistryResultModel()", ex);
            }
        }
    }

    /// <summary>
    /// One row: a sub type, its title and icon, how many items were found and the findings behind them.
    /// </summary>
    public class InvalidRegistryResultItem
    {
        public bool IsItemDetected { get; set; }
        public eSubTypes eDetectionSubType { get; set; }
        public string CategoryName { get; set; }
        public string CategoryImage { get; set; }
        public int DelectedItems { get; set; }
        public List<ScanResult> lstCategoriesResult { get; set; }
    }
}
