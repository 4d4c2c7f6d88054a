using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Junk and privacy findings of the last scan, one row per sub type, as the junk and privacy result view shows them.
    /// </summary>
    public class JunkPrivacyResultModel : BaseNotifyViewModel
    {
        public BindingList<JunkPrivacyResultItem> lstResult { get { return _lstResult; } set { _lstResult = value; OnPropertyChanged("lstResult"); } }
        private BindingList<JunkPrivacyResultItem> _lstResult;
        public string FixItemsNow { get { return _FixItemsNow; } set { _FixItemsNow = value; OnPropertyChanged("FixItemsNow"); } }
        private string _FixItemsNow;
        public bool IsTrialVersion { get { return _IsTrialVersion; } set { _IsTrialVersion = value; OnPropertyChanged("IsTrialVersion"); } }
        private bool _IsTrialVersion;

        /// <summary>
        /// The list is created up front: the loader adds to it and the view binds to it before any row exists.
        /// </summary>
        public JunkPrivacyResultModel()
        {
            try
            {
                lstResult = new BindingList<JunkPrivacyResultItem>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("JunkPrivacyResultModel()", ex);
            }
        }
    }

    /// <summary>
    /// One row: a sub type, its title and icon, how many items were found and the findings behind them.
    /// </summary>
    public class JunkPrivacyResultItem
    {
        public bool IsItemDetected { get; set; }
        public eSubTypes eDetectionSubType { get; set; }
        public string CategoryName { get; set; }
        public string CategoryImage { get; set; }
        public int DelectedItems { get; set; }
        public string DelectedItemsSize { get; set; }
        public List<ScanResult> lstCategoriesResult { get; set; }
    }
}
