/*
 * Holds the state of a driver backup window: localized labels, status and progress flags,
 * counters, and the category tree of drivers to back up. The constructor fills the string labels
 * by key from StringLoader, in a fixed order inside one try block. Every other property keeps its
 * default (null, zero or false) until a caller sets it. Labels and numbers are separate
 * properties: TotalDriver is loaded text, while TotalDriverCount is an int that starts at 0 and is
 * left to callers. The setters store the value before notifying, so a listener reading the
 * property sees the new value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JALVEMEX.Model.Common;
using JALVEMEX.ViewModel;
using BrileDor.Base;

namespace JALVEMEX.Model.NG
{
    public class WindowBackupDriverModel : cBaseWindowModel
    {
        #region Backup Driver
        /// <summary>
        /// There is no initializer, so the status starts at the enum type's zero value, whatever
        /// member that is.
        /// </summary>
        BrileDor.Base.cEnumsAll.eDriverBackupStatus _backupStatus;
        public BrileDor.Base.cEnumsAll.eDriverBackupStatus BackupStatus
        {
            get { return _backupStatus; }
            set
            {
                _backupStatus = value;
                OnPropertyChanged(nameof(BackupStatus));
            }
        }

        /// <summary>
        /// The flag starts false and is only changed by callers.
        /// </summary>
        bool _isBackupProcess;
        public bool IsBackupProcess
        {
            get { return _isBackupProcess; }
            set
            {
                _isBackupProcess = value;
                OnPropertyChanged(nameof(IsBackupProcess));
            }
        }

        string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        string _TableHeader;
        public string TableHeader
        {
            get { return _TableHeader; }
            set
            {
                _TableHeader = value;
                OnPropertyChanged(nameof(TableHeader));
            }
        }

        string _BackupFolder;
        public string BackupFolder
        {
            get { return _BackupFolder; }
            set
            {
                _BackupFolder = value;
                OnPropertyChanged(nameof(BackupFolder));
            }
        }

        string _BackupNow;
        public string BackupNow
        {
            get { return _BackupNow; }
            set
            {
                _BackupNow = value;
                OnPropertyChanged(nameof(BackupNow));
            }
        }

        /// <summary>
        /// The flag is nullable, so besides true and false it can hold null. It starts false
        /// explicitly.
        /// </summary>
        bool? _IsBackupCheckAll = false;
        public bool? IsBackupCheckAll
        {
            get { return _IsBackupCheckAll; }
            set
            {
                _IsBackupCheckAll = value;
                OnPropertyChanged(nameof(IsBackupCheckAll));
            }
        }

        ObservableCollection<DriverCategoryModel> _Lst;
        /// <summary>
        /// The constructor does not create this collection, so it is null until assigned. Assigning
        /// a new collection notifies through OnPropertyChanged, while adds and removes inside it
        /// are reported by ObservableCollection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<DriverCategoryModel> LsBackUpDrivers
        {
            get
            {
                return _Lst;
            }
            set
            {
                _Lst = value;
                OnPropertyChanged(nameof(LsBackUpDrivers));
            }
        }
        string _BackupInProgress;
        public string BackupInProgress
        {
            get { return _BackupInProgress; }
            set
            {
                _BackupInProgress = value;

            }
        }

        string _BackupStatusProgress;
        public string BackupStatusProgress
        {
            get { return _BackupStatusProgress; }
            set
            {
                _BackupStatusProgress = value;
                OnPropertyChanged(nameof(BackupStatusProgress));
            }
        }

        string _Cancel;
        public string Cancel
        {
            get { return _Cancel; }
            set
            {
                _Cancel = value;
                OnPropertyChanged(nameof(Cancel));
            }
        }

        string _FinishTitle;
        public string FinishTitle
        {
            get { return _FinishTitle; }
            set
            {
                _FinishTitle = value;
                OnPropertyChanged(nameof(FinishTitle));
            }
        }
        string _FinishDesc;
        public string FinishDesc
        {
            get { return _FinishDesc; }
            set
            {
                _FinishDesc = value;
                OnPropertyChanged(nameof(FinishDesc));
            }
        }

        string _TotalDriver;
        public string TotalDriver
        {
            get { return _TotalDriver; }
            set
            {
                _TotalDriver = value;
                OnPropertyChanged(nameof(TotalDriver));
            }
        }

        /// <summary>
        /// The count starts at 0. The constructor never sets it, so callers keep it in step with
        /// the tree.
        /// </summary>
        int _TotalDriverCount;
        public int TotalDriverCount
        {
            get { return _TotalDriverCount; }
            set
            {
                _TotalDriverCount = value;
                OnPropertyChanged(nameof(TotalDriverCount));
            }
        }

        string _DriverSelected;
        public string DriverSelected
        {
            get { return _DriverSelected; }
            set
            {
                _DriverSelected = value;
                OnPropertyChanged(nameof(DriverSelected));
            }
        }

        /// <summary>
        /// The selected count starts at 0. It is stored as given, with no check against
        /// TotalDriverCount.
        /// </summary>
        int _DriverSelectedCount;
        public int DriverSelectedCount
        {
            get { return _DriverSelectedCount; }
            set
            {
                _DriverSelectedCount = value;
                OnPropertyChanged(nameof(DriverSelectedCount));
            }
        }

        string _DriverBackup;
        public string DriverBackup
        {
            get { return _DriverBackup; }
            set
            {
                _DriverBackup = value;
                OnPropertyChanged(nameof(DriverBackup));
            }
        }

        /// <summary>
        /// The backed-up count starts at 0 and is set only by callers.
        /// </summary>
        int _DriverBackupCount;
        public int DriverBackupCount
        {
            get { return _DriverBackupCount; }
            set
            {
                _DriverBackupCount = value;
                OnPropertyChanged(nameof(DriverBackupCount));
            }
        }

        string _DriverFailed;
        public string DriverFailed
        {
            get { return _DriverFailed; }
            set
            {
                _DriverFailed = value;
                OnPropertyChanged(nameof(DriverFailed));
            }
        }

        /// <summary>
        /// The failed count starts at 0 and is set only by callers.
        /// </summary>
        int _DriverFailedCount;
        public int DriverFailedCount
        {
            get { return _DriverFailedCount; }
            set
            {
                _DriverFailedCount = value;
                OnPropertyChanged(nameof(DriverFailedCount));
            }
        }

        string _Finish;
        public string Finish
        {
            get { return _Finish; }
            set
            {
                _Finish = value;
                OnPropertyChanged(nameof(Finish));
            }
        }

        /// <summary>
        /// The flag starts false, so nothing marks the list as empty until a caller sets it.
        /// </summary>
        bool _IsNoItemFound;
        public bool IsNoItemFound
        {
            get { return _IsNoItemFound; }
            set
            {
                _IsNoItemFound = value;
                OnPropertyChanged(nameof(IsNoItemFound));
            }
        }

        #endregion

        /// <summary>
        /// Looks up fifteen resource keys in a fixed order inside one try block. If a lookup
        /// throws, the properties assigned before it keep their text and the rest stay null. For
        /// example, if the fourth lookup (BackupFolder) fails, Title, Description and TableHeader
        /// are filled, while BackupFolder through Finish remain null.
        /// </summary>
        public WindowBackupDriverModel() 
        {
            try
            {
                // Each assignment goes through its property setter, so the labels are reported
                // through OnPropertyChanged as they load.
                Title = StringLoader.GetString("WindowTitlePreInstallationTasks");
                Description = StringLoader.GetString("WindowBackupDriverDesc");
                TableHeader = StringLoader.GetString("WindowBackupDriversText");
                BackupFolder = StringLoader.GetString("sBackupFolder");
                BackupNow = StringLoader.GetString("sBackupNow");
                BackupInProgress = StringLoader.GetString("sBackupInProgress");
                BackupStatusProgress = StringLoader.GetString("WindowBackupDriverProgressText");
                Cancel = StringLoader.GetString("WindowButtonCancel");
                FinishTitle = StringLoader.GetString("WindowFinishTitle");
                FinishDesc = StringLoader.GetString("sBackupComplete");
                TotalDriver = StringLoader.GetString("sTotalDriver");
                DriverSelected = StringLoader.GetString("sDriverSelected");
                DriverBackup = StringLoader.GetString("sDriverBackup");
                DriverFailed = StringLoader.GetString("sDriverFailed");
                Finish = StringLoader.GetString("sFinish");
            }
            catch(Exception ex) 
            {
                // The exception is logged with the class name as its source and not rethrown from
                // here, so a failed lookup leaves a usable object whose later labels may be null.
                GlobalObjects.AppLogger.LogException(nameof(WindowBackupDriverModel), ex);
            }
        }
    }
}
