/*
 * Holds the display and link data for one product entry: a numeric id, icon, name, subtitle, link
 * text, URL and parameters, a tracking URL, a browser flag, install status, two description
 * headings, website, privacy policy and EULA strings, and a list of executable paths. Only
 * IsClickedButton raises a property-change notification through BaseNotifyViewModel. Every other
 * property is a plain get/set over its backing field, so a bound view shows a later change to
 * those values only if it reads them again.
 */
using System.Collections.Generic;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.ViewModel.UC
{
    public class ActDisplayModelBase : BaseNotifyViewModel
    {
        #region Private Variables

        private int _ProductId;
        private string _DisplayIcon;
        private string _ProductName;
        private string _ProductSubTitle;
        private string _SLinkText;
        private string _SLinkUrl;
        private string _SLinkParams;
        private string _STrackURL;
        private bool _OpenInBrowser;
        /// <summary>
        /// Public, so callers can write it directly as well as through InstallStatus, and neither
        /// way raises a notification.
        /// </summary>
        public bool _InstallStatus;
        private bool _IsClickedButton;

        private string _DescHead1;
        private string _DescHead2;
        private string _SWebsite;
        private string _SPrivacyPolicy;
        private string _SEula;

        private List<string> _AppExePath;
        #endregion

        #region Public Propertys

        public int ProductId
        {
            get { return _ProductId; }
            set { _ProductId = value; }
        }
        public string DisplayIcon
        {
            get { return _DisplayIcon; }
            set { _DisplayIcon = value; }
        }
        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }
        public string ProductSubTitle
        {
            get { return _ProductSubTitle; }
            set { _ProductSubTitle = value; }
        }
        public string SLinkText
        {
            get { return _SLinkText; }
            set { _SLinkText = value; }
        }
        public string SLinkUrl
        {
            get { return _SLinkUrl; }
            set { _SLinkUrl = value; }
        }
        public string SLinkParams
        {
            get { return _SLinkParams; }
            set { _SLinkParams = value; }
        }
        public string STrackURL
        {
            get { return _STrackURL; }
            set { _STrackURL = value; }
        }
        public bool OpenInBrowser
        {
            get { return _OpenInBrowser; }
            set { _OpenInBrowser = value; }
        }
        public bool InstallStatus
        {
            get { return _InstallStatus; }
            set { _InstallStatus = value; }
        }

        /// <summary>
        /// The setter raises "IsClickedButton" on every assignment, including one that repeats the
        /// current value.
        /// </summary>
        public bool IsClickedButton
        {
            get { return _IsClickedButton; }
            set
            {
                _IsClickedButton = value;
                OnPropertyChanged("IsClickedButton");
            }
        }
        public string DescHead1
        {
            get { return _DescHead1; }
            set { _DescHead1 = value; }
        }
        public string DescHead2
        {
            get { return _DescHead2; }
            set { _DescHead2 = value; }
        }
        public string SWebsite
        {
            get { return _SWebsite; }
            set { _SWebsite = value; }
        }
        public string SPrivacyPolicy
        {
            get { return _SPrivacyPolicy; }
            set { _SPrivacyPolicy = value; }
        }
        public string SEula
        {
            get { return _SEula; }
            set { _SEula = value; }
        }

        /// <summary>
        /// Starts as null until a list is assigned, and the setter keeps the reference it is given.
        /// </summary>
        public List<string> AppExePath
        {
            get { return _AppExePath; }
            set { _AppExePath = value; }
        }

        #endregion
    }
}
