/*
 * Holds one startup entry as a serializable object. Every property setter stores its value and
 * then raises PropertyChanged with that property's name, so listeners see each assignment. The
 * registry and startup-folder classes read Location, Name, ValueName, StartupApprovedLocation and
 * StartupType to find the entry on disk. They set ItemEnabled once a flag write succeeds. Each
 * instance gets a fresh identifier in sGuid when it is constructed.
 */
using System;
using System.ComponentModel;

namespace BrileDor.StartupManager
{
    [Serializable]
    public class cStartupItem : INotifyPropertyChanged
    {
        private string _sGuid;
        private string _Name;
        private string _DisplayName;
        private string _Location;
        private string _Path;
        private string _User;
        private string _DirPath;
        private string _FileName;
        private eScanStatus _ScanStatus;
        private string _Desc;
        private eStartupType _StartupType;
        private eStartupStatus _ItemEnabled;
        private string _IconBase64;
        private string _ValueName;
        private bool _isDupilcate;
        private string _Recommendation;
        private string _StartupApprovedLocation;
        private eStartupImpact _StartupImpact;
        private string _Company;
        private string _Args;
        private string _DisplayIconPath;
        private bool _IsTask;
        /// <summary>
        /// 32 lowercase hex characters from a new Guid with its dashes removed; for example,
        /// 1b4e28ba-2fa1-11d2-883f-0016d3cca427 becomes 1b4e28ba2fa111d2883f0016d3cca427.
        /// </summary>
        public string sGuid
        {
            get { return _sGuid; }
            // Like every setter here, this raises PropertyChanged even when the new value equals
            // the old, since there is no equality check.
            set
            {
                _sGuid = value;
                OnPropertyChanged(nameof(sGuid));
            }
        }
        /// <summary>
        /// For startup-folder items this is the shortcut's file name, which is joined to Location
        /// to find the file.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }
        /// <summary>
        /// Its format depends on the kind of item: registry items hold "root:subkey", split at the
        /// first colon, while startup-folder items hold the folder path.
        /// </summary>
        public string Location
        {
            get { return _Location; }
            set
            {
                _Location = value;
                OnPropertyChanged(nameof(Location));
            }
        }
        public string Path
        {
            get { return _Path; }
            set
            {
                _Path = value;
                OnPropertyChanged(nameof(Path));
            }
        }
        public string User
        {
            get { return _User; }
            set
            {
                _User = value;
                OnPropertyChanged(nameof(User));
            }
        }
        public string DirPath
        {
            get { return _DirPath; }
            set
            {
                _DirPath = value;
                OnPropertyChanged(nameof(DirPath));
            }
        }
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }
        public eScanStatus ScanStatus
        {
            get { return _ScanStatus; }
            set
            {
                _ScanStatus = value;
                OnPropertyChanged(nameof(ScanStatus));
            }
        }
        public string Desc
        {
            get { return _Desc; }
            set
            {
                _Desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }
        /// <summary>
        /// Registry32View makes the registry write methods open the entry's key in the 32-bit view
        /// and its flag key under HKLM.
        /// </summary>
        public eStartupType StartupType
        {
            get { return _StartupType; }
            set
            {
                _StartupType = value;
                OnPropertyChanged(nameof(StartupType));
            }
        }
        /// <summary>
        /// The enable, disable and delay methods set this only after their registry write succeeds.
        /// </summary>
        public eStartupStatus ItemEnabled
        {
            get { return _ItemEnabled; }
            set
            {
                _ItemEnabled = value;
                OnPropertyChanged(nameof(ItemEnabled));

            }
        }
        public string IconBase64
        {
            get { return _IconBase64; }
            set
            {
                _IconBase64 = value;
                OnPropertyChanged(nameof(IconBase64));

            }
        }
        /// <summary>
        /// The write methods look this name up both under the entry's own key and, as the flag,
        /// under the approved or sHKSF key.
        /// </summary>
        public string ValueName
        {
            get { return _ValueName; }
            set
            {
                _ValueName = value;
                OnPropertyChanged(nameof(ValueName));
            }
        }
        public bool isDupilcate
        {
            get { return _isDupilcate; }
            set
            {
                _isDupilcate = value;
                OnPropertyChanged(nameof(isDupilcate));
            }
        }
        public string Recommendation
        {
            get { return _Recommendation; }
            set
            {
                _Recommendation = value;
                OnPropertyChanged(nameof(Recommendation));
            }
        }
        /// <summary>
        /// Subkey path of the flag value for registry items; it is opened under the same root as
        /// Location, or under HKLM for 32-bit-view items.
        /// </summary>
        public string StartupApprovedLocation
        {
            get { return _StartupApprovedLocation; }
            set
            {
                _StartupApprovedLocation = value;
                OnPropertyChanged(nameof(StartupApprovedLocation));
            }
        }
        public eStartupImpact StartupImpact
        {
            get { return _StartupImpact; }
            set
            {
                _StartupImpact = value;
                OnPropertyChanged(nameof(StartupImpact));
            }
        }
        public string Company
        {
            get { return _Company; }
            set
            {
                _Company = value;
                OnPropertyChanged(nameof(Company));
            }
        }
        public string Args
        {
            get { return _Args; }
            set
            {
                _Args = value;
                OnPropertyChanged(nameof(Args));
            }
        }
        public string DisplayIconPath
        {
            get { return _DisplayIconPath; }
            set
            {
                _DisplayIconPath = value;
                OnPropertyChanged(nameof(DisplayIconPath));
            }
        }
        /// <summary>
        /// True for entries read from the Task Scheduler.
        /// </summary>
        public bool IsTask
        {
            get { return _IsTask; }
            set
            {
                _IsTask = value;
                OnPropertyChanged(nameof(IsTask));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string sPropertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(sPropertyName));
        }
        public cStartupItem()
        {
            // The setter raises PropertyChanged here as well, but no handler can be attached yet,
            // so no listener is notified.
            sGuid = Guid.NewGuid().ToString().Replace("-", "");
        }
    }
}
