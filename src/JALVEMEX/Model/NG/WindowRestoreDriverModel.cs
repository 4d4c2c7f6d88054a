/*
 * Holds the state and localized labels that a driver-restore window binds to: the list of
 * restorable driver entries, the current restore status, restart and in-progress flags, and
 * counters for total, selected, restored and failed drivers. Every property stores into its
 * backing field and then raises a change notification through the inherited OnPropertyChanged with
 * its own name, so bound views refresh on each assignment. The constructor fills all label strings
 * from StringLoader once. The list, status, flags and counts start at their defaults and change
 * only when outside code uses the setters.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using JALVEMEX.ViewModel;
using BrileDor.Base;
using JALVEMEX.Model.Common;

namespace JALVEMEX.Model.NG
{
    public class WindowRestoreDriverModel : cBaseWindowModel
    {
        /// <summary>
        /// Starts at the enum's default value until outside code assigns a status, because the
        /// constructor does not set it.
        /// </summary>
        private cEnumsAll.eDriverBackupStatus _restoreStatus;

        public cEnumsAll.eDriverBackupStatus RestoreStatus
        {
            get { return _restoreStatus; }
            // There is no equality check, so assigning the same status again still raises a
            // notification for RestoreStatus; every setter in this class behaves the same way.
            set { _restoreStatus = value; OnPropertyChanged("RestoreStatus"); }
        }

        /// <summary>
        /// Stays null until a caller assigns a collection. Replacing it raises LsRestoreDrivers,
        /// while adding or removing items is reported by the ObservableCollection itself and not by
        /// this setter.
        /// </summary>
        private ObservableCollection<RestoreDriverDateModel> _lsRestoreDrivers;

        public ObservableCollection<RestoreDriverDateModel> LsRestoreDrivers
        {
            get { return _lsRestoreDrivers; }
            set { _lsRestoreDrivers = value; OnPropertyChanged("LsRestoreDrivers"); }
        }

        /// <summary>
        /// A plain flag with no logic here: nothing in this class reads or derives it, so the
        /// window's restart state depends entirely on callers setting it.
        /// </summary>
        private bool _isRestartRequired;

        public bool IsRestartRequired
        {
            get { return _isRestartRequired; }
            set { _isRestartRequired = value; OnPropertyChanged("IsRestartRequired"); }
        }

        /// <summary>
        /// Like IsRestartRequired, this flag is only stored and announced, never computed from
        /// RestoreStatus or the counts.
        /// </summary>
        private bool _isRestoreProcess;

        public bool IsRestoreProcess
        {
            get { return _isRestoreProcess; }
            set { _isRestoreProcess = value; OnPropertyChanged("IsRestoreProcess"); }
        }


        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }


        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }


        private string _tableHeader;

        public string TableHeader
        {
            get { return _tableHeader; }
            set { _tableHeader = value; OnPropertyChanged("TableHeader"); }
        }

        private string _tableHeaderDriver;

        public string TableHeaderDriver
        {
            get { return _tableHeaderDriver; }
            set { _tableHeaderDriver = value; OnPropertyChanged("TableHeaderDriver"); }
        }


        private string _tableHeaderAction;

        public string TableHeaderAction
        {
            get { return _tableHeaderAction; }
            set { _tableHeaderAction = value; OnPropertyChanged("TableHeaderAction"); }
        }


        private string _restoreNow;

        public string RestoreNow
        {
            get { return _restoreNow; }
            set { _restoreNow = value; OnPropertyChanged("RestoreNow"); }
        }


        private string _restoreInProgress;

        public string RestoreInProgress
        {
            get { return _restoreInProgress; }
            set { _restoreInProgress = value; OnPropertyChanged("RestoreInProgress"); }
        }


        private string _restoreStatusProgress;

        public string RestoreStatusProgress
        {
            get { return _restoreStatusProgress; }
            set { _restoreStatusProgress = value; OnPropertyChanged("RestoreStatusProgress"); }
        }

        private string _cancel;

        public string Cancel
        {
            get { return _cancel; }
            set { _cancel = value; OnPropertyChanged("Cancel"); }
        }

        private string _finishTitle;

        public string FinishTitle
        {
            get { return _finishTitle; }
            set { _finishTitle = value; OnPropertyChanged("FinishTitle"); }
        }

        private string _finishDesc;

        public string FinishDesc
        {
            get { return _finishDesc; }
            set { _finishDesc = value; OnPropertyChanged("FinishDesc"); }
        }


        private string _totalDriver;

        public string TotalDriver
        {
            get { return _totalDriver; }
            set { _totalDriver = value; OnPropertyChanged("TotalDriver"); }
        }

        /// <summary>
        /// The label strings such as TotalDriver are filled in the constructor, while the counts
        /// start at zero and are set only from outside. No check ties the counts together, so
        /// DriverRestoreCount plus DriverFailedCount is not kept equal to DriverSelectedCount.
        /// </summary>
        private int _totalDriverCount;

        public int TotalDriverCount
        {
            get { return _totalDriverCount; }
            set { _totalDriverCount = value; OnPropertyChanged("TotalDriverCount"); }
        }


        private string _driverSelected;

        public string DriverSelected
        {
            get { return _driverSelected; }
            set { _driverSelected = value; OnPropertyChanged("DriverSelected"); }
        }

        private int _driverSelectedCount;

        public int DriverSelectedCount
        {
            get { return _driverSelectedCount; }
            set { _driverSelectedCount = value; OnPropertyChanged("DriverSelectedCount"); }
        }

        private string _driverRestore;

        public string DriverRestore
        {
            get { return _driverRestore; }
            set { _driverRestore = value; OnPropertyChanged("DriverRestore"); }
        }

        private int _driverRestoreCount;

        public int DriverRestoreCount
        {
            get { return _driverRestoreCount; }
            set { _driverRestoreCount = value; OnPropertyChanged("DriverRestoreCount"); }
        }


        private string _driverFailed;

        public string DriverFailed
        {
            get { return _driverFailed; }
            set { _driverFailed = value; OnPropertyChanged("DriverFailed"); }
        }

        private int _driverFailedCount;

        public int DriverFailedCount
        {
            get { return _driverFailedCount; }
            set { _driverFailedCount = value; OnPropertyChanged("DriverFailedCount"); }
        }

        private string _finish;

        public string Finish
        {
            get { return _finish; }
            set { _finish = value; OnPropertyChanged("Finish"); }
        }

        private string _cancelRestart;

        public string CancelRestart
        {
            get { return _cancelRestart; }
            set { _cancelRestart = value; OnPropertyChanged("CancelRestart"); }
        }

        private string _restartNow;

        public string RestartNow
        {
            get { return _restartNow; }
            set { _restartNow = value; OnPropertyChanged("RestartNow"); }
        }

        /// <summary>
        /// Set separately from LsRestoreDrivers: a null or empty list does not turn this flag on by
        /// itself, so callers must update both together.
        /// </summary>
        private bool _isNoItemFound;

        public bool IsNoItemFound
        {
            get { return _isNoItemFound; }
            set { _isNoItemFound = value; OnPropertyChanged("IsNoItemFound"); }
        }



        /// <summary>
        /// Loads each label in sequence. Every StringLoader key is the prefix WindowRestore_Driver_
        /// followed by the property name it fills, so adding a label means adding a matching
        /// resource key.
        /// </summary>
        public WindowRestoreDriverModel()
        {
            // Any exception skips the assignments that follow it. If loading FinishTitle threw,
            // FinishTitle and every label after it would stay null while the earlier ones keep
            // their loaded text.
            try
            {
                Title = StringLoader.GetString("WindowRestore_Driver_Title");
                Description = StringLoader.GetString("WindowRestore_Driver_Description");
                TableHeader = StringLoader.GetString("WindowRestore_Driver_TableHeader");
                TableHeaderDriver = StringLoader.GetString("WindowRestore_Driver_TableHeaderDriver");
                TableHeaderAction = StringLoader.GetString("WindowRestore_Driver_TableHeaderAction");
                RestoreNow = StringLoader.GetString("WindowRestore_Driver_RestoreNow");
                RestoreInProgress = StringLoader.GetString("WindowRestore_Driver_RestoreInProgress");
                RestoreStatusProgress = StringLoader.GetString("WindowRestore_Driver_RestoreStatusProgress");
                Cancel = StringLoader.GetString("WindowRestore_Driver_Cancel");
                FinishTitle = StringLoader.GetString("WindowRestore_Driver_FinishTitle");
                FinishDesc = StringLoader.GetString("WindowRestore_Driver_FinishDesc");
                TotalDriver = StringLoader.GetString("WindowRestore_Driver_TotalDriver");
                DriverSelected = StringLoader.GetString("WindowRestore_Driver_DriverSelected");
                DriverRestore = StringLoader.GetString("WindowRestore_Driver_DriverRestore");
                DriverFailed = StringLoader.GetString("WindowRestore_Driver_DriverFailed");
                Finish = StringLoader.GetString("WindowRestore_Driver_Finish");
                CancelRestart = StringLoader.GetString("WindowRestore_Driver_CancelRestart");
                // RestartNow is the only label passed through String.Format, and its {0} slot
                // receives the configured application name: a template "Restart {0}" with AppName
                // "Demo" yields "Restart Demo". A null template, or one using a slot beyond {0},
                // makes String.Format throw, which lands in the catch below with every other label
                // already set.
                RestartNow = String.Format(StringLoader.GetString("WindowRestore_Driver_RestartNow"), GlobalObjects.AppSetting.AppName);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so construction finishes even when a
                // label fails to load, possibly leaving some labels null.
                GlobalObjects.AppLogger.LogException("WindowRestoreDriverVM.cs -> WindowRestoreDriverVM", ex);
            }
        }
    }
}
