/*
 * Holds the display strings for one driver's detail dialog, and each property raises a change
 * notification under its own name so bound views refresh. DisplayDriverDetails copies a
 * DriverResultItems into these properties, choosing the status text and color from its outdated
 * flag. ManualUpdateCommand closes the dialog through the inherited CloseCommand and then records
 * Continue in MsgBtnResult. Failures in either path are logged and not rethrown.
 */
using System;
using System.Text;
using BrileDor.Base;
using BrileDor.Settings;
using System.Security.Principal;
using System.Windows;
using JALVEMEX.ViewModel.UC;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JALVEMEX.Model;
using JALVEMEX.Model.UC;
using BrileDor.Settings;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Input;
using JALVEMEX.Model.NG;




namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Contains the logic for WindowDriverDetail view
    /// </summary>
    public class WindowDriverDetailViewModel : cBaseNotifierModel
    {
        #region members
        private bool mIsOutdated;
        private string mDriverStatus;
        private string mDriverStatusColor;
        private string mDriverName;
        private string mDriverType;
        private string mInstlledVersion;
        private string mInstlledDate;
        private string mInstlledPublisher;
        private string mAvailableVersion;
        private string mAvailableDate;
        private string mAvailablePublisher;
        #endregion
        #region properties
        public bool IsOutdated
        {
            get { return mIsOutdated; }
            // The string passed to OnPropertyChanged matches the property name exactly, and every
            // setter here keeps to that, including the Instlled names.
            set { mIsOutdated = value; OnPropertyChanged("IsOutdated"); }
        }
        public string DriverStatus
        {
            get { return mDriverStatus; }
            set { mDriverStatus = value; OnPropertyChanged("DriverStatus"); }
        }
        public string DriverStatusColor
        {
            get { return mDriverStatusColor; }
            set { mDriverStatusColor = value; OnPropertyChanged("DriverStatusColor"); }
        }
        public string DriverName
        {
            get { return mDriverName; }
            set { mDriverName = value; OnPropertyChanged("DriverName"); }
        }
        public string DriverType
        {
            get { return mDriverType; }
            set { mDriverType = value; OnPropertyChanged("DriverType"); }
        }
        public string InstlledVersion
        {
            get { return mInstlledVersion; }
            set { mInstlledVersion = value; OnPropertyChanged("InstlledVersion"); }
        }
        public string InstlledDate
        {
            get { return mInstlledDate; }
            set { mInstlledDate = value; OnPropertyChanged("InstlledDate"); }
        }
        public string InstlledPublisher
		{
            get { return mInstlledPublisher; }
            set { mInstlledPublisher = value; OnPropertyChanged("InstlledPublisher"); }
		}
        public string AvailableVersion
        {
            get { return mAvailableVersion; }
            set { mAvailableVersion = value; OnPropertyChanged("AvailableVersion"); }
        }
        public string AvailableDate
        {
            get { return mAvailableDate; }
            set { mAvailableDate = value; OnPropertyChanged("AvailableDate"); }
        }
        public string AvailablePublisher
        {
            get { return mAvailablePublisher; }
            set { mAvailablePublisher = value; OnPropertyChanged("AvailablePublisher"); }
        }

        public System.Windows.Input.ICommand ManualUpdateCommand
        {
            get
            {
                // Each read returns a fresh DelegateCommand bound to ManualUpdate, with no
                // can-execute check supplied.
                return new DelegateCommand(ManualUpdate);
            }
        }

        #endregion



        public WindowDriverDetailViewModel()
        {
        }

        /// <summary>
        /// The choice made in the dialog; Continue only through ManualUpdateCommand.
        /// </summary>
        internal eNotifierDlgResult MsgBtnResult;

        #region methods


        /// <summary>
        /// Fills the bound properties from one scan result item. A null item leaves every property
        /// as it was.
        /// </summary>
        internal void DisplayDriverDetails(DriverResultItems driverResultItems)
        {
            try
            {
                if (driverResultItems != null)
                {
                    // IsOutdated is assigned first because the status text, the color and the
                    // available-version block below all read the property rather than the item.
                    IsOutdated = driverResultItems.IsOutdated;	
                    DriverStatus = IsOutdated ? StringLoader.GetString("STRSystemCleaner_MiscStrings_17")
                    : StringLoader.GetString("STRSystemCleaner_MiscStrings_18");

                    // Two tests pick the color string. An outdated driver always gets "#FCCE1B".
                    // An up-to-date driver gets it only when IsAppEsteemFlow returns true, so
                    // IsOutdated false with that flow on still yields "#FCCE1B", and with it off
                    // yields "#39CEE9".
                    if (IsOutdated)
                        DriverStatusColor = "#FCCE1B";
                    else
                        DriverStatusColor = GlobalObjects.IsAppEsteemFlow() ? "#FCCE1B" : "#39CEE9";

                    // Name and type each start with a loaded label, followed by a single space and
                    // the item's value, so label "X" and name "Y" give "X Y".
                    DriverName = string.Format("{0} {1}", StringLoader.GetString("STRSystemCleaner_MiscStrings_19"), driverResultItems.DriverName);
                    DriverType = string.Format("{0} {1}", StringLoader.GetString("STRSystemCleaner_MiscStrings_20"), driverResultItems.CategoryName);
                    InstlledVersion = driverResultItems.InstalledVersion;
                    // "d" is the standard short date pattern, so this text follows the current
                    // culture's date format.
                    InstlledDate = driverResultItems.InstalledDate.ToString("d");
                    InstlledPublisher = driverResultItems.InstalledPublisher;

                    // The available fields are written only for outdated drivers. Otherwise they
                    // keep whatever they held before, which is null on a fresh instance.
                    if (IsOutdated)
                    {
                        AvailableVersion = driverResultItems.AvailbleVersion;
                        AvailableDate = driverResultItems.AvailableDate.ToString("d");
                        AvailablePublisher = driverResultItems.AvailblePublisher;

                    }
                }
               
            }
            catch (Exception ex)
            {
                 GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
           
        }
		#region icommands
        private void ManualUpdate(object oCommandParameter)
        {
            try
            {
                // CloseCommand runs first. MsgBtnResult becomes Continue only if that call returns
                // without throwing; otherwise the exception is logged and the previous result
                // stays.
                CloseCommand.Execute(oCommandParameter);
                MsgBtnResult = eNotifierDlgResult.Continue; 
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

		#endregion
		#endregion

	}
}
