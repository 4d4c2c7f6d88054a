/*
 * Builds the data behind an overview screen with four sections, plus bindable summary values. The
 * constructor turns on IsShowRescanNow and then runs one initialiser per section. Each initialiser
 * creates a fresh AppSectionModel, fills it from StringLoader keys, a fixed image path and a fixed
 * item count, and stores it in its section property. Each initialiser has its own try/catch, so a
 * failure in one section is logged and the other sections are still built. The scalar properties
 * notify bound views on every assignment; the four section properties do not.
 */
using System;
using System.Windows.Media;
using JALVEMEX.Model.Common;
using static BrileDor.Base.cEnumsAll;

namespace JALVEMEX.Model.UC
{
    public class OverviewModel : ViewModel.Utils.BaseNotifyViewModel
    {
        private string _ViewFixItems;
        /// <summary>
        /// A new instance starts with false, and the constructor sets this to true before any
        /// section is built.
        /// </summary>
        private bool _IsShowRescanNow;
        /// <summary>
        /// eCleanStatus comes from BrileDor.Base.cEnumsAll through the using static directive.
        /// Nothing in this class assigns it, so it keeps the enum's default value until a caller
        /// sets it.
        /// </summary>
        private eCleanStatus _AppScanStatus;
        private string _FoundItemTitle;
        private string _CleanItemTitle;
        private string _LastScanDate;
        /// <summary>
        /// Neither count is set here, so both read 0 until a caller assigns them. They are not
        /// computed from the sections' ItemCount strings.
        /// </summary>
        private int _OutdatedDriverCount;
        private int _TotalItemCount;
        /// <summary>
        /// Each section field is filled by its own initialiser during construction. It stays null
        /// only if creating its AppSectionModel throws.
        /// </summary>
        private AppSectionModel _oDriver;
        private AppSectionModel _oMalware;
        private AppSectionModel _oJunkPrivacy;
        private AppSectionModel _oRegistry;

        public string ViewFixItems
        {
            get
            {
                return _ViewFixItems;
            }
            set
            {
                _ViewFixItems = value;
                OnPropertyChanged("ViewFixItems");
            }
        }
        public bool IsShowRescanNow
        {
            get
            {
                return _IsShowRescanNow;
            }
            set
            {
                _IsShowRescanNow = value;
                OnPropertyChanged("IsShowRescanNow");
            }
        }

        public eCleanStatus AppScanStatus
        {
            get
            {
                return _AppScanStatus;
            }
            set
            {
                _AppScanStatus = value;
                OnPropertyChanged("AppScanStatus");
            }
        }
        public string FoundItemTitle
        {
            get
            {
                return _FoundItemTitle;
            }
            set
            {
                _FoundItemTitle = value;
                OnPropertyChanged("FoundItemTitle");
            }
        }
        public string CleanItemTitle
        {
            get
            {
                return _CleanItemTitle;
            }
            set
            {
                _CleanItemTitle = value;
                OnPropertyChanged("CleanItemTitle");
            }
        }
        public string LastScanDate
        {
            get
            {
                return _LastScanDate;
            }
            set
            {
                _LastScanDate = value;
                OnPropertyChanged("LastScanDate");
            }
        }
        public int OutdatedDriverCount
        {
            get
            {
                return _OutdatedDriverCount;
            }
            set
            {
                _OutdatedDriverCount = value;
                OnPropertyChanged("OutdatedDriverCount");
            }
        }
        public int TotalItemCount
        {
            get
            {
                return _TotalItemCount;
            }
            set
            {
                _TotalItemCount = value;
                OnPropertyChanged("TotalItemCount");
            }
        }

        /// <summary>
        /// The section properties store the value without raising PropertyChanged. Replacing a
        /// whole section after a view has bound to it leaves that view showing the old object.
        /// </summary>
        public AppSectionModel oDriver
        {
            get { return _oDriver; }
            set { _oDriver = value; }
        }
        public AppSectionModel oMalware
        {
            get { return _oMalware; }
            set { _oMalware = value; }
        }
        public AppSectionModel oJunkPrivacy
        {
            get { return _oJunkPrivacy; }
            set { _oJunkPrivacy = value; }
        }
        public AppSectionModel oRegistry
        {
            get { return _oRegistry; }
            set { _oRegistry = value; }
        }

        public OverviewModel()
        {
            try
            {
                // Set first, so the rescan option is on even if building a section fails.
                IsShowRescanNow = true;
                // The four initialisers are independent and each catches its own exceptions. Their
                // order only decides which log entry comes first when several of them fail.
                InitAppSection();
                InitMalware();
                InitJunkPrivacy();
                InitInvalidRegistry();
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
        /// <summary>
        /// Builds the driver section. Every section follows the same pattern: the heading, texts,
        /// status and button label come from the string table, and the image comes from the
        /// JALVEMEX.Resource assembly.
        /// </summary>
        void InitAppSection()
        {
            // The new AppSectionModel is assigned before any field is filled. If a later step
            // throws, oDriver therefore keeps a partly filled section rather than staying null.
            try
            {
                oDriver = new AppSectionModel();
                oDriver.Heading = BrileDor.Base.StringLoader.GetString("Outdated_Driver");
                oDriver.ResourceImage = "/JALVEMEX.Resource;component/Images/AppSection/group1.png";
                // ItemCount is a string literal fixed at construction, not a number derived from a
                // scan; a bound view shows the text as it is.
                oDriver.ItemCount = "6";
                // Each section gets its own black SolidColorBrush, so changing one section's brush
                // does not affect the others.
                oDriver.ItemCountColor = new SolidColorBrush(Colors.Black);
                oDriver.ItemText = BrileDor.Base.StringLoader.GetString("Outdated_driver");
                // All four sections start with the same Click_to_scan status and Scan_now button
                // text. Only the heading, image, count, item text, title and description differ
                // between the initialisers.
                oDriver.ScanStatus = BrileDor.Base.StringLoader.GetString("Click_to_scan");
                oDriver.Title = BrileDor.Base.StringLoader.GetString("Driver_Updater");
                oDriver.Desctiption = BrileDor.Base.StringLoader.GetString("Heading_Driver");
                oDriver.IsScanRunning = false;
                oDriver.ButtonContent = BrileDor.Base.StringLoader.GetString("Scan_now");
                oDriver.ButtonCommandParam = "";
            }
            catch (Exception ex)
            {
                // All four initialisers log under the "Constructor" label because they run only
                // from the constructor, so the log entry by itself does not show which section
                // failed.
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
        void InitMalware()
        {
            try
            {
                oMalware = new AppSectionModel();
                // Follows the same steps as the driver section, with the group2 image and its own
                // string keys.
                oMalware.Heading = BrileDor.Base.StringLoader.GetString("Malware");
                oMalware.ResourceImage = "/JALVEMEX.Resource;component/Images/AppSection/group2.png";
                oMalware.ItemCount = "2";
                oMalware.ItemCountColor = new SolidColorBrush(Colors.Black);
                oMalware.ItemText = BrileDor.Base.StringLoader.GetString("Infected_files");
                oMalware.ScanStatus = BrileDor.Base.StringLoader.GetString("Click_to_scan");
                oMalware.Title = BrileDor.Base.StringLoader.GetString("Active_Protection_Scan");
                oMalware.Desctiption = BrileDor.Base.StringLoader.GetString("Heading_Info");
                oMalware.IsScanRunning = false;
                oMalware.ButtonContent = BrileDor.Base.StringLoader.GetString("Scan_now");
                oMalware.ButtonCommandParam = "";
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
        void InitJunkPrivacy()
        {
            try
            {
                oJunkPrivacy = new AppSectionModel();
                // Same pattern again, with the group3 image. Here the heading key and the ItemText
                // key are unrelated to each other, so each key must be checked against the string
                // table on its own.
                oJunkPrivacy.Heading = BrileDor.Base.StringLoader.GetString("Junk_files");
                oJunkPrivacy.ResourceImage = "/JALVEMEX.Resource;component/Images/AppSection/group3.png";
                oJunkPrivacy.ItemCount = "458";
                oJunkPrivacy.ItemCountColor = new SolidColorBrush(Colors.Black);
                oJunkPrivacy.ItemText = BrileDor.Base.StringLoader.GetString("Privacy_concerns");
                oJunkPrivacy.ScanStatus = BrileDor.Base.StringLoader.GetString("Click_to_scan");
                oJunkPrivacy.Title = BrileDor.Base.StringLoader.GetString("Junk_Cleaner");
                oJunkPrivacy.Desctiption = BrileDor.Base.StringLoader.GetString("Privacy_Concerns_Heading");
                oJunkPrivacy.IsScanRunning = false;
                oJunkPrivacy.ButtonContent = BrileDor.Base.StringLoader.GetString("Scan_now");
                oJunkPrivacy.ButtonCommandParam = "";
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
        void InitInvalidRegistry()
        {
            try
            {
                oRegistry = new AppSectionModel();
                // Same pattern, with the group4 image and string keys of its own.
                oRegistry.Heading = BrileDor.Base.StringLoader.GetString("Invalid_Registry");
                oRegistry.ResourceImage = "/JALVEMEX.Resource;component/Images/AppSection/group4.png";
                oRegistry.ItemCount = "2";
                oRegistry.ItemCountColor = new SolidColorBrush(Colors.Black);
                oRegistry.ItemText = BrileDor.Base.StringLoader.GetString("Invalid_registry_entries");
                oRegistry.ScanStatus = BrileDor.Base.StringLoader.GetString("Click_to_scan");
                oRegistry.Title = BrileDor.Base.StringLoader.GetString("Registry_Cleaner");
                oRegistry.Desctiption = BrileDor.Base.StringLoader.GetString("Registry_Entries_Heading");
                oRegistry.IsScanRunning = false;
                oRegistry.ButtonContent = BrileDor.Base.StringLoader.GetString("Scan_now");
                oRegistry.ButtonCommandParam = "";
            }
            catch (Exception ex)
            {
                BrileDor.Base.GlobalObjects.AppLogger.LogException("Constructor", ex);
            }
        }
    }
}
