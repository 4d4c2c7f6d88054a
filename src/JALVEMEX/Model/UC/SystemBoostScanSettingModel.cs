/*
 * Holds on/off choices for a system-boost scan as bindable properties, one per category. Each
 * setter stores the value and raises change notification, with no equality check and no effect on
 * any other property. The twelve plain Is* flags and the two nullable ones all start true, so a
 * fresh model has every category selected. A separate group of ten bIs* properties uses its own
 * fields that start false. No code here links that group to the Is* properties. The bIs* setters
 * notify with literal names, while the Is* setters use looked-up ones.
 */
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    public class SystemBoostScanSettingModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Starts true. A newly created model has this category turned on until a caller clears it.
        /// </summary>
        private bool _IsControl = true;

        public bool IsControl
        {
            get
            {
                return this._IsControl;
            }

            // Raises a notification on every assignment, even when the value is unchanged, because
            // nothing compares it with the old value.
            set
            {
                this._IsControl = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C570));
            }
        }

        private bool _IsFont = true;

        public bool IsFont
        {
            get
            {
                return this._IsFont;
            }

            set
            {
                this._IsFont = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C586));
            }
        }

        private bool _IsHelp = true;

        public bool IsHelp
        {
            get
            {
                return this._IsHelp;
            }

            set
            {
                this._IsHelp = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C596));
            }
        }

        private bool _IsSharedDll = true;

        public bool IsSharedDll
        {
            get
            {
                return this._IsSharedDll;
            }

            set
            {
                this._IsSharedDll = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C5A6));
            }
        }

        private bool _IsVirtualDevices = true;

        public bool IsVirtualDevices
        {
            get
            {
                return this._IsVirtualDevices;
            }

            set
            {
                this._IsVirtualDevices = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C5C0));
            }
        }

        private bool _IsDeepScan = true;

        public bool IsDeepScan
        {
            get
            {
                return this._IsDeepScan;
            }

            set
            {
                this._IsDeepScan = value;
                // Keeps the same pattern as its neighbours: store, then notify. This flag has no
                // bIs* counterpart in the group below.
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x13D72));
            }
        }

        /// <summary>
        /// Starts true like the others. There is no bIs* counterpart for this flag either.
        /// </summary>
        private bool _IsCurrentUser = true;

        public bool IsCurrentUser
        {
            get
            {
                return this._IsCurrentUser;
            }

            set
            {
                this._IsCurrentUser = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C5E4));
            }
        }

        private bool _IsFileTypeSoftwarePath = true;

        public bool IsFileTypeSoftwarePath
        {
            get
            {
                return this._IsFileTypeSoftwarePath;
            }

            set
            {
                this._IsFileTypeSoftwarePath = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C602));
            }
        }

        private bool _IsStartMenuAndShortcuts = true;

        public bool IsStartMenuAndShortcuts
        {
            get
            {
                return this._IsStartMenuAndShortcuts;
            }

            set
            {
                this._IsStartMenuAndShortcuts = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C632));
            }
        }

        /// <summary>
        /// This plain bool is separate from the nullable IsSystemStartupUser below. Neither setter
        /// updates the other.
        /// </summary>
        private bool _IsSystemStartup = true;

        public bool IsSystemStartup
        {
            get
            {
                return this._IsSystemStartup;
            }

            set
            {
                this._IsSystemStartup = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C664));
            }
        }

        private bool _IsSoundCard = true;

        public bool IsSoundCard
        {
            get
            {
                return this._IsSoundCard;
            }

            set
            {
                this._IsSoundCard = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C686));
            }
        }

        private bool _IsAddRemoveProgram = true;

        public bool IsAddRemoveProgram
        {
            get
            {
                return this._IsAddRemoveProgram;
            }

            set
            {
                this._IsAddRemoveProgram = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C6A0));
            }
        }

        /// <summary>
        /// Nullable, so besides true and false it can hold null. It starts true.
        /// </summary>
        private bool? _IsStartUpBoosterParentState = true;

        public bool? IsStartUpBoosterParentState
        {
            get
            {
                return this._IsStartUpBoosterParentState;
            }

            // Null is stored and announced as-is. No setter in this class derives this value from,
            // or pushes it to, any child flag.
            set
            {
                this._IsStartUpBoosterParentState = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C6C8));
            }
        }

        /// <summary>
        /// Nullable like the parent state above, starts true, and has no link to IsSystemStartup.
        /// </summary>
        private bool? _IsSystemStartupUser = true;

        public bool? IsSystemStartupUser
        {
            get
            {
                return this._IsSystemStartupUser;
            }

            set
            {
                this._IsSystemStartupUser = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C702));
            }
        }

        /// <summary>
        /// The inverse of each option, as the settings page reads it back from the stored scan settings.
        /// </summary>
        public bool bIsSharedDll { get { return _bIsSharedDll; } set { _bIsSharedDll = value; OnPropertyChanged("bIsSharedDll"); } }
        /// <summary>
        /// Starts false, unlike the matching Is* field, which starts true. Nothing here keeps the
        /// two in step.
        /// </summary>
        private bool _bIsSharedDll;
        /// <summary>
        /// The notification name is a literal string, so renaming this property means changing the
        /// string too, or bound views stop refreshing.
        /// </summary>
        public bool bIsControl { get { return _bIsControl; } set { _bIsControl = value; OnPropertyChanged("bIsControl"); } }
        private bool _bIsControl;
        public bool bIsHelp { get { return _bIsHelp; } set { _bIsHelp = value; OnPropertyChanged("bIsHelp"); } }
        private bool _bIsHelp;
        public bool bIsFont { get { return _bIsFont; } set { _bIsFont = value; OnPropertyChanged("bIsFont"); } }
        private bool _bIsFont;
        public bool bIsVirtualDevices { get { return _bIsVirtualDevices; } set { _bIsVirtualDevices = value; OnPropertyChanged("bIsVirtualDevices"); } }
        private bool _bIsVirtualDevices;
        public bool bIsFileTypeSoftwarePath { get { return _bIsFileTypeSoftwarePath; } set { _bIsFileTypeSoftwarePath = value; OnPropertyChanged("bIsFileTypeSoftwarePath"); } }
        private bool _bIsFileTypeSoftwarePath;
        public bool bIsStartMenuAndShortcuts { get { return _bIsStartMenuAndShortcuts; } set { _bIsStartMenuAndShortcuts = value; OnPropertyChanged("bIsStartMenuAndShortcuts"); } }
        private bool _bIsStartMenuAndShortcuts;
        public bool bIsSystemStartup { get { return _bIsSystemStartup; } set { _bIsSystemStartup = value; OnPropertyChanged("bIsSystemStartup"); } }
        private bool _bIsSystemStartup;
        public bool bIsSoundCard { get { return _bIsSoundCard; } set { _bIsSoundCard = value; OnPropertyChanged("bIsSoundCard"); } }
        private bool _bIsSoundCard;
        /// <summary>
        /// This closes the bIs* group of ten. It has no entries for DeepScan, CurrentUser or the
        /// two nullable flags.
        /// </summary>
        public bool bIsAddRemoveProgram { get { return _bIsAddRemoveProgram; } set { _bIsAddRemoveProgram = value; OnPropertyChanged("bIsAddRemoveProgram"); } }
        private bool _bIsAddRemoveProgram;
    }
}
