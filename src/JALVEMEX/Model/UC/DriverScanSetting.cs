using JALVEMEX.Model.Common;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Driver scan option, bound to the settings view.
    /// </summary>
    public  class DriverScanSetting : BaseNotifyViewModel
    {
        public bool IsScanAllSystemDrivers { get { return _IsScanAllSystemDrivers; } set { _IsScanAllSystemDrivers = value; OnPropertyChanged("IsScanAllSystemDrivers"); } }
        /// <summary>
        /// Defaults to true, so a scan covers all system drivers unless this is turned off.
        /// </summary>
        private bool _IsScanAllSystemDrivers = true;
    }
}
