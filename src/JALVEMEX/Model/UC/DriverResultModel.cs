/*
 * Holds driver scan results for display. DriverResultModel owns a BindingList of DriverResultItems
 * plus a fix-now text and two flags, and every one of these raises a change notification when it
 * is replaced. Each DriverResultItems row describes one driver, pairing installed and available
 * version, publisher and date with its identifiers and selection state. Row setters raise no
 * notifications, so later edits to a bound row are not announced by this code. Row additions and
 * removals are reported through the BindingList's own ListChanged events.
 */
using System;
using System.ComponentModel;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.Model.UC
{
    public class DriverResultModel : BaseNotifyViewModel
    {
        #region Local members

        private BindingList<DriverResultItems> _lstResult;
        private string _FixItemsNow;
        bool _IsTrialVersion;
        bool _IsAppEsteemFlow;

        #endregion



        #region Public Members

        public BindingList<DriverResultItems> lstResult
        {
            get { return _lstResult; }
            set
            {
                _lstResult = value;
                // Notifies only when the whole list is replaced. Adding or removing items is
                // reported by the BindingList itself.
                OnPropertyChanged("lstResult");
            }
        }

        public string FixItemsNow
        {
            get { return _FixItemsNow; }
            set { _FixItemsNow = value; OnPropertyChanged("FixItemsNow"); }
        }

        public bool IsTrialVersion
        {
            get { return _IsTrialVersion; }
            set { _IsTrialVersion = value; OnPropertyChanged("IsTrialVersion"); }
        }

        public bool IsAppEsteemFlow
        {
            get { return _IsAppEsteemFlow; }
            set { _IsAppEsteemFlow = value; OnPropertyChanged("IsAppEsteemFlow"); }
        }

        /// <summary>
        /// Starts with an empty list, so lstResult is non-null unless a caller later sets it to
        /// null.
        /// </summary>
        public DriverResultModel()
        {
            try
            {
                this.lstResult = new BindingList<DriverResultItems>();
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("DriverResultModel:DriverResultModel()" , err);
            }
        }
        #endregion
    }

    /// <summary>
    /// Most backing fields are public, so code can read and write them directly and bypass the
    /// properties. _DriverStatus is the one private backing field.
    /// </summary>
    public class DriverResultItems : BaseNotifyViewModel
    {
        #region Public Memebers 
        public eBaseSections _eMainCategory;
        public eSubTypes _eDetectionSubType;
        public int _DriverId;
        public string _ClassGuid;
        public string _CategoryName;
        public string _DriverName;
        private string _DriverStatus;
        public string _AvailbleVersion;
        public string _InstalledVersion;
        public string _AvailblePublisher;
        public string _InstalledPublisher;
        public string _DeviceInstanceId;
        /// <summary>
        /// These DateTime fields hold DateTime.MinValue until they are assigned.
        /// </summary>
        public DateTime _AvailableDate;
        public DateTime _InstalledDate;
        public bool _IsCompliantGUI;
        public bool _IsItemSelected;

        #endregion

        #region Public Properties

        public eBaseSections eMainCategory
        {
            get { return _eMainCategory; }
            set { _eMainCategory = value; }
        }

        public eSubTypes eDetectionSubType
        {
            get { return _eDetectionSubType; }
            set { _eDetectionSubType = value; }
        }

        public int DriverId
        {
            get { return _DriverId; }
            set { _DriverId = value; }
        }
        public string ClassGuid
        {
            get { return _ClassGuid; }
            set { _ClassGuid = value; }
        }
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }
        /// <summary>
        /// Auto-property with no public field behind it, unlike most neighbouring properties.
        /// </summary>
        public string CategoryImage { get; set; }

        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; }
        }
        public string DriverStatus
        {
            get { return _DriverStatus; }
            set { _DriverStatus = value; }
        }
        public string AvailbleVersion
        {
            get { return _AvailbleVersion; }
            set { _AvailbleVersion = value; }
        }
        public string InstalledVersion
        {
            get { return _InstalledVersion; }
            set { _InstalledVersion = value; }
        }
        public string AvailblePublisher
        {
            get { return _AvailblePublisher; }
            set { _AvailblePublisher = value; }
        }
        public string InstalledPublisher
        {
            get { return _InstalledPublisher; }
            set { _InstalledPublisher = value; }
        }
        public string DeviceInstanceId
        {
            get { return _DeviceInstanceId; }
            set { _DeviceInstanceId = value; }
        }
        public DateTime AvailableDate
        {
            get { return _AvailableDate; }
            set { _AvailableDate = value; }
        }
        public DateTime InstalledDate
        {
            get { return _InstalledDate; }
            set { _InstalledDate = value; }
        }
        public bool IsCompliantGUI
        {
            get { return _IsCompliantGUI; }
            set { _IsCompliantGUI = value; }
        }

        /// <summary>
        /// Plain get/set with no notification, so a check box bound here is not told about changes
        /// made from code.
        /// </summary>
        public bool IsItemSelected
        {
            get { return _IsItemSelected; }
            set { _IsItemSelected = value; }
        }

        /// <summary>
        /// Auto-property. It is set independently and not computed from the version or date fields.
        /// </summary>
        public bool IsOutdated { get; set; }

        /// <summary>
        /// Driver id of the scan result the row was built from (its ScanResult.ID), so the main
        /// window can mark that result cleaned or ignored.
        /// </summary>
        public int DriverResultID { get; set; }
        #endregion

    }
}
