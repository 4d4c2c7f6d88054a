/*
 * Supplies the bound data for a window that shows a system summary, per-category result counts and
 * button text. The constructor fills most of the display text once, using localized strings looked
 * up by key through StringLoader, the current Windows user name, and hardware details read from
 * GlobalObjects.oHardwareDetails, some of them shortened for display. An exception in the
 * constructor is logged and not rethrown. Any property after the failing step keeps its default of
 * null. Each setter stores its value and then calls OnPropertyChanged. Title, Description, the
 * counts, their strings, RemoveButton and PCWallpaper are not set here, so other code must assign
 * them.
 */
using JALVEMEX.ViewModel;
using JALVEMEX.UIClasses;
using System;
using System.ComponentModel;
using System.Reflection;
using BrileDor.Base;

namespace JALVEMEX.Model.NG
{
    /// <summary>
    /// Inherits from cBaseWindowModel, which supplies the OnPropertyChanged method used by each
    /// setter.
    /// </summary>
    public class WindowRestartNowModel : cBaseWindowModel
    {
        private bool _IsTrialVersion;
        private string _Deal;
        private string _Title;
        private string _Description;
        private string _ItemDescription;
        private string _UserName;
        private string _RamSize;
        private string _HardDiskSize;
        private string _ProcessorName;
        private string _ProcessorFullName;
        private string _SystemOS;
        private string _SystemOSFull;
        #region Summary Window

        /// <summary>
        /// Each count has a companion string field, and no code here derives one from the other.
        /// </summary>
        private int _DriverUpdateCount;
        private string _DriverUpdateStr;
        private int _SecurityCount;
        private string _SecurityStr;
        private int _JunkPrivacyCount;
        private string _JunkPrivacyStr;
        private int _RegistryCount;
        private string _RegistryStr;
        private string _UpdateButton;
        private string _RemoveButton;
        private string _PCWallpaper;

        #endregion

        /// <summary>
        /// The assignments run in order inside one try block. If, for example, oHardwareDetails is
        /// null, Deal, ItemDescription and UserName are already set, but RamSize and everything
        /// after it stay null.
        /// </summary>
        public WindowRestartNowModel() : base()
        {
            try
            {
                Deal = StringLoader.GetString("key_ty_message");
                ItemDescription = StringLoader.GetString("key_id_download_lbl");
                UserName = Environment.UserName;
                // The localized template supplies the wording, and PhysicalMemory is inserted at
                // its format item. A malformed template throws FormatException, which the catch
                // below handles.
                RamSize = string.Format(StringLoader.GetString("key_ram_grid_size"), GlobalObjects.oHardwareDetails.PhysicalMemory);
                HardDiskSize = string.Format(StringLoader.GetString("key_disk_grid_size"), GlobalObjects.oHardwareDetails.totalMemory_HardDiskSpace.TotalHardDisk);
                // Names longer than 20 characters keep their first 20 plus "...". A 30-character
                // name becomes 23 characters, while one of 20 or fewer is kept whole. A null
                // ProcessorName throws here and skips the remaining steps.
                ProcessorName = (GlobalObjects.oHardwareDetails.processorDetails.ProcessorName.Length > 20 ? GlobalObjects.oHardwareDetails.processorDetails.ProcessorName.Substring(0, 20) + "..." : GlobalObjects.oHardwareDetails.processorDetails.ProcessorName);
                // The untruncated name is kept alongside the shortened one, so both remain
                // available to the view.
                ProcessorFullName = GlobalObjects.oHardwareDetails.processorDetails.ProcessorName;
                // The OS text is shortened through UIGlobalObjects.Left with a limit of 20, not
                // inline as the processor name is, and the full text goes into SystemOSFull.
                SystemOS = UIGlobalObjects.Left(GlobalObjects.oHardwareDetails.DisplayOS, 20);
                SystemOSFull = GlobalObjects.oHardwareDetails.DisplayOS;
                // UpdateButton is the only property in the summary region that the constructor
                // sets.
                UpdateButton = StringLoader.GetString("key_update_now");
            }
            catch (Exception ex)
            {
                // The failure is logged under the constructor's full method name and then
                // swallowed, so construction still succeeds with only part of the values set.
                GlobalObjects.AppLogger.LogException(System.Reflection.MethodInfo.GetCurrentMethod().GetFullMethodName(), ex);
            }
        }

        public bool IsTrialVersion
        {
            get { return _IsTrialVersion; }
            set { _IsTrialVersion = value; OnPropertyChanged("IsTrialVersion"); }
        }
        public string Deal
        {
            get { return _Deal; }
            set { _Deal = value; OnPropertyChanged("Deal"); }
        }
        public string Title
        {
            get { return _Title; }
            set { _Title = value; OnPropertyChanged("Title"); }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }
        public string ItemDescription
        {
            get { return _ItemDescription; }
            set { _ItemDescription = value; OnPropertyChanged("ItemDescription"); }
        }
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; OnPropertyChanged("UserName"); }
        }
        public string RamSize
        {
            get { return _RamSize; }
            set { _RamSize = value; OnPropertyChanged("RamSize"); }
        }

        public string HardDiskSize
        {
            get { return _HardDiskSize; }
            set { _HardDiskSize = value; OnPropertyChanged("HardDiskSize"); }
        }
        public string ProcessorName
        {
            get { return _ProcessorName; }
            set { _ProcessorName = value; OnPropertyChanged("ProcessorName"); }
        }
        public string ProcessorFullName
        {
            get { return _ProcessorFullName; }
            set { _ProcessorFullName = value; OnPropertyChanged("ProcessorFullName"); }
        }
        public string SystemOS
        {
            get { return _SystemOS; }
            set { _SystemOS = value; OnPropertyChanged("SystemOS"); }
        }
        public string SystemOSFull
        {
            get { return _SystemOSFull; }
            set { _SystemOSFull = value; OnPropertyChanged("SystemOSFull"); }
        }
        #region Common Window
        /// <summary>
        /// Setting a count does not update its matching Str property, so callers must set each pair
        /// themselves.
        /// </summary>
        public int DriverUpdateCount
        {
            get { return _DriverUpdateCount; }
            set { _DriverUpdateCount = value; OnPropertyChanged("DriverUpdateCount"); }
        }
        public string DriverUpdateStr
        {
            get { return _DriverUpdateStr; }
            set { _DriverUpdateStr = value; OnPropertyChanged("DriverUpdateStr"); }
        }
        public int SecurityCount
        {
            get { return _SecurityCount; }
            set { _SecurityCount = value; OnPropertyChanged("SecurityCount"); }
        }
        public string SecurityStr
        {
            get { return _SecurityStr; }
            set { _SecurityStr = value; OnPropertyChanged("SecurityStr"); }
        }
        public int JunkPrivacyCount
        {
            get { return _JunkPrivacyCount; }
            set { _JunkPrivacyCount = value; OnPropertyChanged("JunkPrivacyCount"); }
        }
        public string JunkPrivacyStr
        {
            get { return _JunkPrivacyStr; }
            set { _JunkPrivacyStr = value; OnPropertyChanged("JunkPrivacyStr"); }
        }
        public int RegistryCount
        {
            get { return _RegistryCount; }
            set { _RegistryCount = value; OnPropertyChanged("RegistryCount"); }
        }
        public string RegistryStr
        {
            get { return _RegistryStr; }
            set { _RegistryStr = value; OnPropertyChanged("RegistryStr"); }
        }
        public string UpdateButton
        {
            get { return _UpdateButton; }
            set { _UpdateButton = value; OnPropertyChanged("UpdateButton"); }
        }
        public string RemoveButton
        {
            get { return _RemoveButton; }
            set { _RemoveButton = value; OnPropertyChanged("RemoveButton"); }
        }
        public string PCWallpaper
        {
            get { return _PCWallpaper; }
            set { _PCWallpaper = value; OnPropertyChanged("PCWallpaper"); }
        }
        #endregion
    }
}
