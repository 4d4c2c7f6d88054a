/*
 * Holds driver-scan options as bindable flags. Each option has a plain flag and an Inverted
 * partner, and every setter raises OnPropertyChanged with its own property name. Setting a flag
 * does not change its partner, so code that needs the two to stay consistent must set both.
 * IsScanAllSystemDrivers starts true; every other flag starts false.
 */
using JALVEMEX.Model.Common;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    public  class DriverScanSetting : BaseNotifyViewModel
    {
        public bool IsScanAllSystemDrivers { get { return _IsScanAllSystemDrivers; } set { _IsScanAllSystemDrivers = value; OnPropertyChanged("IsScanAllSystemDrivers"); } }
        /// <summary>
        /// Initialised to true, the only flag in this class whose start value is not false.
        /// </summary>
        private bool _IsScanAllSystemDrivers = true;
        public bool IsCritical { get { return _IsCritical; } set { _IsCritical = value; OnPropertyChanged("IsCritical"); } }
        private bool _IsCritical;
        /// <summary>
        /// Separate field, not derived from IsCritical, so the two can hold the same value.
        /// </summary>
        public bool IsCriticalInverted { get { return _IsCriticalInverted; } set { _IsCriticalInverted = value; OnPropertyChanged("IsCriticalInverted"); } }
        private bool _IsCriticalInverted;
        /// <summary>
        /// Like IsCritical, this pairs with an Inverted partner that it never updates.
        /// </summary>
        public bool IsDriveSpace { get { return _IsDriveSpace; } set { _IsDriveSpace = value; OnPropertyChanged("IsDriveSpace"); } }
        private bool _IsDriveSpace;
        public bool IsDriveSpaceInverted { get { return _IsDriveSpaceInverted; } set { _IsDriveSpaceInverted = value; OnPropertyChanged("IsDriveSpaceInverted"); } }
        private bool _IsDriveSpaceInverted;
        public bool IsOutOfDate { get { return _IsOutOfDate; } set { _IsOutOfDate = value; OnPropertyChanged("IsOutOfDate"); } }
        private bool _IsOutOfDate;
        public bool IsOutOfDateInverted { get { return _IsOutOfDateInverted; } set { _IsOutOfDateInverted = value; OnPropertyChanged("IsOutOfDateInverted"); } }
        private bool _IsOutOfDateInverted;
        public bool IsMissing { get { return _IsMissing; } set { _IsMissing = value; OnPropertyChanged("IsMissing"); } }
        private bool _IsMissing;
        public bool IsMissingInverted { get { return _IsMissingInverted; } set { _IsMissingInverted = value; OnPropertyChanged("IsMissingInverted"); } }
        private bool _IsMissingInverted;
        /// <summary>
        /// IsUpdateAll raises its notification independently of the other flags; changing it does
        /// not alter them.
        /// </summary>
        public bool IsUpdateAll { get { return _IsUpdateAll; } set { _IsUpdateAll = value; OnPropertyChanged("IsUpdateAll"); } }
        private bool _IsUpdateAll;
        public bool IsUpdateAllInverted { get { return _IsUpdateAllInverted; } set { _IsUpdateAllInverted = value; OnPropertyChanged("IsUpdateAllInverted"); } }
        private bool _IsUpdateAllInverted;
    }
}
