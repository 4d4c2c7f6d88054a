/*
 * Holds the bound state for a window that reports last-scan results, per-category titles,
 * descriptions and counts, and discount and button text. It computes nothing: each property wraps
 * a private field, and each setter stores the value and then calls OnPropertyChanged with that
 * property's name. Other code must fill every value. Until it does, strings are null, counts are 0
 * and flags are false, except IsShowDiscount, which starts true. Values that belong together, such
 * as a text and its colour, are never kept in step here.
 */
using System.ComponentModel;
using System.Windows;
using BrileDor.Base;
using BrileDor.Settings;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel;

namespace JALVEMEX.Model.NG
{
    /// <summary>
    /// Inherits from cBaseWindowModel, which supplies the OnPropertyChanged method that every
    /// setter below calls.
    /// </summary>
    public class WindowPPINagModel : cBaseWindowModel
    {
        private bool _IsTrialVersion;
        private bool _bIsImgShield;      
        private cLastScanSettings _LastScanDetails;
        private bool _IsOnlyMalware;     
        /// <summary>
        /// Text and colour for the last scan status are stored separately, so a caller that changes
        /// the status text must also set the colour.
        /// </summary>
        private string _LastScanStatusText;
        private string _LastScanStatusTextColor;

        #region Titles and Description
        public string _LastScanStatusDecription;
        private string _DriverUpdaterTitle;
        private string _DriverUpdaterDescription;
        private string _MalwareTitle;
        private string _MalwareDescription;
        private string _JunkPrivacyTitle;
        private string _JunkPrivacyDescription;
        private string _InvalidRegistryTitle;
        private string _InvalidRegistryDescription;
        #endregion

        private string _ButtonContent;
        private string _RecommendedText;
        private string _TitleDescription;
        /// <summary>
        /// The field is assigned before OnPropertyChanged runs, so a handler that reads
        /// IsTrialVersion back already gets the new value.
        /// </summary>
        public bool IsTrialVersion
        {
            get { return _IsTrialVersion; }
            set { _IsTrialVersion = value; OnPropertyChanged("IsTrialVersion"); }
        }
        public bool bIsImgShield
        {
            get { return _bIsImgShield; }
            set { _bIsImgShield = value; OnPropertyChanged("bIsImgShield"); }
        }
        /// <summary>
        /// Only assigning a new cLastScanSettings reference passes through this setter; changing
        /// members inside the held object does not reach OnPropertyChanged here.
        /// </summary>
        public cLastScanSettings LastScanDetails
        {
            get { return _LastScanDetails; }
            set { _LastScanDetails = value; OnPropertyChanged("LastScanDetails"); }
        }
        public bool IsOnlyMalware
        {
            get { return _IsOnlyMalware; }
            set { _IsOnlyMalware = value; OnPropertyChanged("IsOnlyMalware"); }
        }
        public string LastScanStatusText
        {
            get { return _LastScanStatusText; }
            set { _LastScanStatusText = value; OnPropertyChanged("LastScanStatusText"); }
        }
        /// <summary>
        /// The colour is held as a string, not as a brush or colour type, so its format is whatever
        /// the caller and the view agree on.
        /// </summary>
        public string LastScanStatusTextColor
        {
            get { return _LastScanStatusTextColor; }
            // nameof keeps the notified name in step if the property is renamed, while the string
            // literals used by most other setters must be edited by hand.
            set { _LastScanStatusTextColor = value; OnPropertyChanged(nameof(LastScanStatusTextColor)); }
        }
        /// <summary>
        /// The property name and the string passed to OnPropertyChanged share the spelling
        /// "Decription", so a binding path must use that exact spelling.
        /// </summary>
        public string LastScanStatusDecription
        {
            get { return _LastScanStatusDecription; }
            set { _LastScanStatusDecription = value; OnPropertyChanged("LastScanStatusDecription"); }
        }
        public string DriverUpdaterTitle
        {
            get { return _DriverUpdaterTitle; }
            set { _DriverUpdaterTitle = value; OnPropertyChanged("DriverUpdaterTitle"); }
        }
        public string DriverUpdaterDescription
        {
            get { return _DriverUpdaterDescription; }
            set { _DriverUpdaterDescription = value; OnPropertyChanged("DriverUpdaterDescription"); }
        }
        public string MalwareTitle
        {
            get { return _MalwareTitle; }
            set { _MalwareTitle = value; OnPropertyChanged("MalwareTitle"); }
        }
        public string MalwareDescription
        {
            get { return _MalwareDescription; }
            set { _MalwareDescription = value; OnPropertyChanged("MalwareDescription"); }
        }
        public string JunkPrivacyTitle
        {
            get { return _JunkPrivacyTitle; }
            set { _JunkPrivacyTitle = value; OnPropertyChanged("JunkPrivacyTitle"); }
        }
        public string JunkPrivacyDescription
        {
            get { return _JunkPrivacyDescription; }
            set { _JunkPrivacyDescription = value; OnPropertyChanged("JunkPrivacyDescription"); }
        }
        public string InvalidRegistryTitle
        {
            get { return _InvalidRegistryTitle; }
            set { _InvalidRegistryTitle = value; OnPropertyChanged("InvalidRegistryTitle"); }
        }
        public string InvalidRegistryDescription
        {
            get { return _InvalidRegistryDescription; }
            set { _InvalidRegistryDescription = value; OnPropertyChanged("InvalidRegistryDescription"); }
        }
        public string ButtonContent
        {
            get { return _ButtonContent; }
            set { _ButtonContent = value; OnPropertyChanged("ButtonContent"); }
        }
        public string RecommendedText
        {
            get { return _RecommendedText; }
            set { _RecommendedText = value; OnPropertyChanged("RecommendedText"); }
        }
        public string TitleDescription
        {
            get { return _TitleDescription; }
            set { _TitleDescription = value; OnPropertyChanged("TitleDescription"); }
        }

        /// <summary>
        /// Starts true, so discount content counts as visible until code sets this to false.
        /// </summary>
        private bool _IsShowDiscount = true;
        public bool IsShowDiscount
        {
            get { return _IsShowDiscount; }
            set { _IsShowDiscount = value; OnPropertyChanged("IsShowDiscount"); }
        }

        private string _DiscountDescription;
        public string DiscountDescription
        {
            get { return _DiscountDescription; }
            set { _DiscountDescription = value; OnPropertyChanged("DiscountDescription"); }
        }
        #region Counts

        /// <summary>
        /// Counts are plain ints with no range check; negative or oversized values are stored and
        /// announced exactly as given.
        /// </summary>
        private int _DriverCount;
        public int DriverCount
        {
            get { return _DriverCount; }
            set { _DriverCount = value; OnPropertyChanged("DriverCount"); }
        }
        private int _SecCount;
        public int SecCount
        {
            get { return _SecCount; }
            set { _SecCount = value; OnPropertyChanged("SecCount"); }
        }

        /// <summary>
        /// Nothing here recomputes SecCountColor when SecCount changes, so both must be set
        /// together for the display to agree.
        /// </summary>
        private string _SecCountColor;
        public string SecCountColor
        {
            get { return _SecCountColor; }
            set { _SecCountColor = value; OnPropertyChanged(nameof(SecCountColor)); }
        }

        private int _JunkPrivCount;
        public int JunkPrivCount
        {
            get { return _JunkPrivCount; }
            set { _JunkPrivCount = value; OnPropertyChanged("JunkPrivCount"); }
        }
        private int _RegCount;
        public int RegCount
        {
            get { return _RegCount; }
            set { _RegCount = value; OnPropertyChanged("RegCount"); }
        }
        #endregion

    }
}
