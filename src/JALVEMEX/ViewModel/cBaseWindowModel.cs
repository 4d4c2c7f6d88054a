/*
 * Holds the state and commands shared by the application's windows, dialogs and slider panels. The
 * constructor fills in the application name, the last scan result, the phone display settings and
 * a set of layout widths chosen by the current UI language. LoadLanguageStrings then fills the
 * labelled hardware and OS strings from a hardware snapshot that is built once and cached
 * globally. Each command property wraps a handler and a can-execute predicate; every predicate
 * returns the inherited CanExecute value. The dialog handlers record the pressed button in
 * NotifierDlgResult before closing the Window passed as the command parameter, while the slider
 * handlers expect a UserControl instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

using System.Security.Cryptography.X509Certificates;

using Microsoft.Win32.TaskScheduler;
using System.Security.Cryptography;
using Delimon.Win32.IO;

using fileio = Delimon.Win32.IO;

using System.Security.Principal;

using System.ServiceProcess;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls;


using System.Windows.Controls.Primitives;

using System.Data;

using System.Xml.Serialization;

using System.Management;

using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;




using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic.Devices;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Settings;
using JALVEMEX.UIClasses;

using System.Windows.Interop;
using System.Timers;


namespace JALVEMEX.ViewModel
{
    /// <summary>
    /// Base view model that windows bind to for system details, language-dependent widths and the
    /// shared dialog, slider, purchase and navigation commands. Every settable property raises
    /// OnPropertyChanged through the inherited notifier.
    /// </summary>
    public class cBaseWindowModel : BaseNotifyViewModel
    {
        #region Variables

        /// <summary>
        /// Button outcomes a notifier dialog can end with. The numeric values are explicit, so code
        /// that stores or compares them as integers keeps working if members are reordered.
        /// </summary>
        public enum eNotifierDlgResults
        {
            /// <summary>
            /// Zero, so it is also the value NotifierDlgResult holds before any handler has
            /// assigned it.
            /// </summary>
            Unknown = 0,
            BuyNow = 1,
            AlreadyPurchased = 2,
            Close = 3,
            Cancel = 4,
            Continue = 5,
            Retry = 6,
            ShieldAllow = 7,
            ShieldBlock = 8,
        }

        /// <summary>
        /// Written by the dialog and slider handlers just before they close their window or panel,
        /// so whoever holds this view model can read it afterwards to learn which button ended the
        /// interaction.
        /// </summary>
        internal eNotifierDlgResults NotifierDlgResult;

        /// <summary>
        /// Set by LoadLanguageStrings to true only when OSEdition is neither null nor empty, so an
        /// edition label can be hidden on systems that report none.
        /// </summary>
        private Boolean _IsShowOSEdition;
        /// <summary>
        /// This is IsShowOSEdition's Doc comments property.
        /// </summary>
        public Boolean IsShowOSEdition
        {
            get { return this._IsShowOSEdition; }
            set
            {
                // Every property setter stores the value and then raises the change with the
                // property's exact name as a string; the event fires even when the new value
                // equals the old one, and renaming a property without updating that string stops
                // its bindings from refreshing.
                this._IsShowOSEdition = value;
                OnPropertyChanged("IsShowOSEdition");
            }
        }

        /// <summary>
        /// Filled by LoadLanguageStrings with the hardware snapshot's DisplayOS, or with its plain
        /// OS string when DisplayOS is null or empty, so this never shows blank while OS has a
        /// value.
        /// </summary>
        private String _DisplayOS;
        /// <summary>
        /// This is DisplayOS's Doc comments property.
        /// </summary>
        public String DisplayOS
        {
            get { return this._DisplayOS; }
            set
            {
                this._DisplayOS = value;
                OnPropertyChanged("DisplayOS");
            }
        }


        /// <summary>
        /// Raw OS edition text from the hardware snapshot; an empty value also turns
        /// IsShowOSEdition off.
        /// </summary>
        private String _OSEdition;
        /// <summary>
        /// This is OSEdition's Doc comments property.
        /// </summary>
        public String OSEdition
        {
            get { return this._OSEdition; }
            set
            {
                this._OSEdition = value;
                OnPropertyChanged("OSEdition");
            }
        }

        /// <summary>
        /// Unlabelled OS string copied straight from the hardware snapshot, in contrast to OS1,
        /// which carries a localized label in front of the same value.
        /// </summary>
        private String _OS;
        /// <summary>
        /// This is OS's Doc comments property.
        /// </summary>
        public String OS
        {
            get { return this._OS; }
            set
            {
                this._OS = value;
                OnPropertyChanged("OS");
            }
        }
        /// <summary>
        /// Localized "OS" label, a space, then the snapshot's OS string, built in
        /// LoadLanguageStrings.
        /// </summary>
        private String _OS1;
        /// <summary>
        /// This is OS1's Doc comments property.
        /// </summary>
        public String OS1
        {
            get { return this._OS1; }
            set
            {
                this._OS1 = value;
                OnPropertyChanged("OS1");
            }
        }

        /// <summary>
        /// Localized label followed by the machine name from the hardware snapshot.
        /// </summary>
        private String _ComputerName;

        /// <summary>
        /// This is ComputerName's Doc comments property.
        /// </summary>
        public String ComputerName
        {
            get { return this._ComputerName; }
            set
            {
                this._ComputerName = value;
                OnPropertyChanged("ComputerName");
            }
        }
        /// <summary>
        /// Three space-separated parts: the localized "BoardMake" label, the board maker and the
        /// board details from the hardware snapshot.
        /// </summary>
        private String _BoardMaker;

        /// <summary>
        /// This is BoardMaker's Doc comments property.
        /// </summary>
        public String BoardMaker
        {
            get { return this._BoardMaker; }
            set
            {
                this._BoardMaker = value;
                OnPropertyChanged("BoardMaker");
            }
        }
        /// <summary>
        /// Localized label plus processorDetails.ProcessorName; if processorDetails is null,
        /// LoadLanguageStrings stops at this point and the later properties keep their previous
        /// values.
        /// </summary>
        private String _ProcessorName;

        /// <summary>
        /// This is ProcessorName's Doc comments property.
        /// </summary>
        public String ProcessorName
        {
            get { return this._ProcessorName; }
            set
            {
                this._ProcessorName = value;
                OnPropertyChanged("ProcessorName");

            }
        }
        /// <summary>
        /// Localized label plus the snapshot's PhysicalMemory value, formatted with whatever
        /// ToString that value gives.
        /// </summary>
        private String _PhysicalMemory;

        /// <summary>
        /// This is PhysicalMemory's Doc comments property.
        /// </summary>
        public String PhysicalMemory
        {
            get { return this._PhysicalMemory; }
            set
            {
                this._PhysicalMemory = value;
                OnPropertyChanged("PhysicalMemory");
            }
        }
        /// <summary>
        /// Localized label plus the graphics card's CardDescription from the snapshot.
        /// </summary>
        private String _GraphicsCardInfo;
        /// <summary>
        /// This is GraphicsCardInfo's Doc comments property.
        /// </summary>
        public String GraphicsCardInfo
        {
            get { return this._GraphicsCardInfo; }
            set
            {
                this._GraphicsCardInfo = value;
                OnPropertyChanged("GraphicsCardInfo");
            }
        }

        private String _SystemImage;
        /// <summary>
        /// This is SystemImage's Doc comments property.
        /// </summary>
        public String SystemImage
        {
            get { return this._SystemImage; }
            set
            {
                this._SystemImage = value;
                OnPropertyChanged("SystemImage");
            }
        }

        private String _VenderLogo;
        /// <summary>
        /// This is VenderLogo's Doc comments property.
        /// </summary>
        public String VenderLogo
        {
            get { return this._VenderLogo; }
            set
            {
                this._VenderLogo = value;
                OnPropertyChanged("VenderLogo");
            }
        }
        /// <summary>
        /// Result grid width in pixels: 325 by default and replaced per language in the
        /// constructor, for example 460 for Russian and 475 for Spanish or Dutch.
        /// </summary>
        private int _SetResultGridWidth;
        /// <summary>
        /// This is SetResultGridWidth's Doc comments property.
        /// </summary>
        public int SetResultGridWidth
        {
            get { return this._SetResultGridWidth; }
            set
            {
                this._SetResultGridWidth = value;
                OnPropertyChanged("SetResultGridWidth");
            }
        }
        /// <summary>
        /// View-result grid width in pixels: 300 by default, set alongside SetResultGridWidth in
        /// each language case of the constructor.
        /// </summary>
        private int _SetViewResultGridWidth;
        /// <summary>
        /// This is SetViewResultGridWidth's Doc comments property.
        /// </summary>
        public int SetViewResultGridWidth
        {
            get { return this._SetViewResultGridWidth; }
            set
            {
                this._SetViewResultGridWidth = value;
                OnPropertyChanged("SetViewResultGridWidth");
            }
        }
        /// <summary>
        /// About area width in pixels: 150 by default; only the Russian, Spanish, Dutch, Danish and
        /// French cases change it, so German, Italian and the other listed languages keep 150.
        /// </summary>
        private int _SetAboutWidth;
        /// <summary>
        /// This is SetAboutWidth's Doc comments property.
        /// </summary>
        public int SetAboutWidth
        {
            get { return this._SetAboutWidth; }
            set
            {
                this._SetAboutWidth = value;
                OnPropertyChanged("SetAboutWidth");
            }
        }
        /// <summary>
        /// Pack-relative image path; the constructor starts it at the English image and swaps in
        /// the current language's folder and file when a short language name is available.
        /// </summary>
        private String _MoneyBackLogo;

        /// <summary>
        /// This is MoneyBackLogo's Doc comments property.
        /// </summary>
        public String MoneyBackLogo
        {
            get { return this._MoneyBackLogo; }
            set
            {
                this._MoneyBackLogo = value;
                OnPropertyChanged("MoneyBackLogo");
            }
        }

        /// <summary>
        /// Computed on every read from the running OS version and never raised through
        /// OnPropertyChanged, so a binding picks up its value when it first evaluates.
        /// </summary>
        public Boolean IsWindows7
        {
            get
            {
                // Windows 7 reports version 6.1, so Major 6 and Minor 1 give true; 6.0 or 6.2 give
                // false.
                return (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor == 1);
            }
        }

        /// <summary>
        /// Filled once in the constructor from GlobalObjects.GetPhoneDisplayStatus; bindings use it
        /// to decide whether the phone number is shown.
        /// </summary>
        private Boolean _IsShowPhoneNumber;
        /// <summary>
        /// This is IsShowPhoneNumber's Doc comments property.
        /// </summary>
        public Boolean IsShowPhoneNumber
        {
            get { return this._IsShowPhoneNumber; }
            set
            {
                this._IsShowPhoneNumber = value;
                OnPropertyChanged("IsShowPhoneNumber");
            }
        }
        /// <summary>
        /// Filled once in the constructor from GlobalObjects.GetPhoneNo.
        /// </summary>
        private String _TelephoneNumber;
        /// <summary>
        /// This is TelephoneNumber's Doc comments property.
        /// </summary>
        public String TelephoneNumber
        {
            get { return this._TelephoneNumber; }
            set
            {
                this._TelephoneNumber = value;
                OnPropertyChanged("TelephoneNumber");
            }
        }

        private String _TelephoneTooltipText;
        /// <summary>
        /// This is TelephoneTooltipText's Doc comments property.
        /// </summary>
        public String TelephoneTooltipText
        {
            get { return this._TelephoneTooltipText; }
            set
            {
                this._TelephoneTooltipText = value;
                OnPropertyChanged("TelephoneTooltipText");
            }
        }



        /// <summary>
        /// The constructor sets this true in the Russian case and also in the French case; every
        /// other language leaves it false.
        /// </summary>
        private Boolean _IsRussianLanguage;
        /// <summary>
        /// This is IsRussianLanguage's Doc comments property.
        /// </summary>
        public Boolean IsRussianLanguage
        {
            get { return this._IsRussianLanguage; }
            set
            {
                this._IsRussianLanguage = value;
                OnPropertyChanged("IsRussianLanguage");
            }
        }

        /// <summary>
        /// Right width in pixels: 330 by default, set per language together with
        /// SetPPINagWidthLeft; the two can differ, for example 355 left and 415 right for Russian.
        /// </summary>
        private int _SetPPINagWidthRight;
        /// <summary>
        /// This is SetPPINagWidthRight's Doc comments property.
        /// </summary>
        public int SetPPINagWidthRight
        {
            get { return this._SetPPINagWidthRight; }
            set
            {
                this._SetPPINagWidthRight = value;
                OnPropertyChanged("SetPPINagWidthRight");
            }
        }
        /// <summary>
        /// Left width in pixels: 330 by default and replaced in most language cases of the
        /// constructor.
        /// </summary>
        private int _SetPPINagWidthLeft;

        /// <summary>
        /// This is SetPPINagWidthLeft's Doc comments property.
        /// </summary>
        public int SetPPINagWidthLeft
        {
            get { return this._SetPPINagWidthLeft; }
            set
            {
                this._SetPPINagWidthLeft = value;
                OnPropertyChanged("SetPPINagWidthLeft");
            }
        }

        /// <summary>
        /// Loaded once in the constructor from the string table key "SpeedOptimizer" through
        /// StringLoader.
        /// </summary>
        private string _ApplicationName;
        /// <summary>
        /// This is ApplicationName's Doc comments property.
        /// </summary>
        public string ApplicationName
        {
            get { return _ApplicationName; }
            set
            {
                _ApplicationName = value;
                OnPropertyChanged("ApplicationName");
            }
        }

        /// <summary>
        /// The slider and close-application handlers set this to false on the dispatcher after they
        /// act; nothing in this class sets it back to true.
        /// </summary>
        private Boolean _IsVisisbleClose;
        /// <summary>
        /// This is IsVisisbleClose's Doc comments property.
        /// </summary>
        public Boolean IsVisisbleClose
        {
            get { return this._IsVisisbleClose; }
            set
            {
                this._IsVisisbleClose = value;
                OnPropertyChanged("IsVisisbleClose");
            }
        }

        /// <summary>
        /// The backing field is public, so assigning the field directly skips the change
        /// notification that the LastScanSettings property raises.
        /// </summary>
        public cLastScanSettings _LastScanSettings;
        /// <summary>
        /// This is LastScanSettings's Doc comments property.
        /// </summary>
        public cLastScanSettings LastScanSettings
        {
            get { return this._LastScanSettings; }
            set
            {
                this._LastScanSettings = value;
                OnPropertyChanged("LastScanSettings");
            }
        }

        /// <summary>
        /// Public like _LastScanSettings; writing the field instead of the property leaves bindings
        /// showing the old level.
        /// </summary>
        public cUIEnum.eScanCompletedlevel _EFinalLevel;
        /// <summary>
        /// This is EFinalLevel's Doc comments property.
        /// </summary>
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return this._EFinalLevel; }
            set
            {
                this._EFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }
        #endregion

        #region Constractor Region
        /// <summary>
        /// This method will create instance of cBaseWindowModel class
        ///  setting Language Properties
        /// </summary>
        ///  
        public cBaseWindowModel()
        {
            // Everything the constructor does is inside one try, so a failure at any step is
            // logged and the object keeps only the values assigned before that step.
            try
            {
                // English defaults are applied first so that any language left out of the switch,
                // or with an empty case, still gets a usable logo and flag.
                IsRussianLanguage = false;
                MoneyBackLogo = "/Images/Languages/en/VM-be-100-en.png";


                // Localized through StringLoader; the key stays the same in every language and the
                // returned text varies.
                ApplicationName = StringLoader.GetString("SpeedOptimizer");



                // The last scan details come from the general settings; when they are null,
                // EFinalLevel stays at the enum's zero value.
                LastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                if (LastScanSettings != null)
                {
                    // The numeric TotalPercent is converted directly to an eScanCompletedlevel; C#
                    // allows a value with no matching member, so an unexpected number passes
                    // through as a bare number instead of failing.
                    EFinalLevel = (cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;
                }

                Boolean val = IsWindows7;
                val.ToString();

                // Both phone values are read once here, so later changes to the underlying
                // settings are not picked up by this instance.
                IsShowPhoneNumber = GlobalObjects.GetPhoneDisplayStatus();
                TelephoneNumber = GlobalObjects.GetPhoneNo();

                // Defaults for every language; each case below overrides only the widths it needs,
                // and the rest keep these values.
                SetResultGridWidth = 325;
                SetViewResultGridWidth = 300;
                SetAboutWidth = 150;

                SetPPINagWidthLeft = 330; SetPPINagWidthRight = 330;

                // Picks widths for the current UI language. For example, Spanish sets the result
                // grid to 475, the view grid to 400, About to 275 and the left and right widths to
                // 340 and 360.
                switch (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.eLangId)
                {
                    case BrileDor.Base.cEnumsAll.LangId.English:
                        SetResultGridWidth = 325;
                        SetViewResultGridWidth = 300;
                        break;
                    // Russian uses the widest grids (460 and 460), an About width of 350 and
                    // uneven widths of 355 and 415, and also raises IsRussianLanguage.
                    case BrileDor.Base.cEnumsAll.LangId.Russian:
                        IsRussianLanguage = true;
                        SetResultGridWidth = 460;
                        SetViewResultGridWidth = 460;
                        SetAboutWidth = 350;

                        SetPPINagWidthLeft = 355; SetPPINagWidthRight = 415;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Spanish_Spain:
                        SetResultGridWidth = 475;
                        SetViewResultGridWidth = 400;
                        SetAboutWidth = 275;

                        SetPPINagWidthLeft = 340; SetPPINagWidthRight = 360;
                        break;
                    // German changes the grids and the left and right widths but not
                    // SetAboutWidth, which stays at 150.
                    case BrileDor.Base.cEnumsAll.LangId.German_Standard:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 375;


                        SetPPINagWidthLeft = 315; SetPPINagWidthRight = 345;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Dutch_Standard:
                        SetResultGridWidth = 475;
                        SetViewResultGridWidth = 400;
                        SetAboutWidth = 200;

                        SetPPINagWidthLeft = 375; SetPPINagWidthRight = 375;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Danish:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 350;
                        SetAboutWidth = 215;

                        SetPPINagWidthLeft = 340; SetPPINagWidthRight = 340;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.French_Standard:
                        IsRussianLanguage = true;
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 425;
                        SetAboutWidth = 225;
                        SetPPINagWidthLeft = 330; SetPPINagWidthRight = 400;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Italian_Standard:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 375;

                        SetPPINagWidthLeft = 330; SetPPINagWidthRight = 330;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Finnish:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 375;


                        SetPPINagWidthLeft = 350; SetPPINagWidthRight = 350;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Japanese:
                        SetResultGridWidth = 400;
                        SetViewResultGridWidth = 375;

                        SetPPINagWidthLeft = 365; SetPPINagWidthRight = 365;
                        break;
                    // Korean, Polish, both Chinese variants and the default branch change nothing,
                    // so they run with the default widths set above.
                    case BrileDor.Base.cEnumsAll.LangId.Korean:

                        break;
                    // Both Norwegian variants share one case and get the same widths.
                    case BrileDor.Base.cEnumsAll.LangId.Norwegian_Bokmal:
                    case BrileDor.Base.cEnumsAll.LangId.Norwegian_Nynorsk:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 375;

                        SetPPINagWidthLeft = 345; SetPPINagWidthRight = 345;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Polish:
                        break;
                    // Both Portuguese variants share one case and get the same widths.
                    case BrileDor.Base.cEnumsAll.LangId.Portuguese_Brazil:
                    case BrileDor.Base.cEnumsAll.LangId.Portuguese_Portugal:
                        SetResultGridWidth = 425;
                        SetViewResultGridWidth = 375;

                        SetPPINagWidthLeft = 350; SetPPINagWidthRight = 350;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Swedish:
                        SetResultGridWidth = 350;
                        SetViewResultGridWidth = 300;

                        SetPPINagWidthLeft = 320; SetPPINagWidthRight = 340;
                        break;
                    case BrileDor.Base.cEnumsAll.LangId.Chinese_PRC:
                    case BrileDor.Base.cEnumsAll.LangId.Chinese_Hong_Kong_SAR:
                        break;
                    default:
                        break;
                }
                // The logo path is rebuilt only when a short language name exists; otherwise the
                // English image set earlier stays.
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    // The short name is lower-cased and used as both the folder and the file
                    // suffix, so "DE" yields "/Images/Languages/de/VM-be-100-de.png".
                    MoneyBackLogo = "/Images/Languages/" + string.Format("{0}/VM-be-100-{0}.png", GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under a fixed tag and not rethrown, so the view model is
                // still created with whatever values were assigned before the failure.
                GlobalObjects.AppLogger.LogException("cBaseWindowModel-cBaseWindowModel", ex);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method will load the system details strings
        /// </summary>
        /// 

        public void LoadLanguageStrings(cLastScanSettings oLastScanSettings = null)
        {
            // Fills the labelled system-detail properties. The hardware snapshot is shared through
            // GlobalObjects, so it is built on the first call and reused by every later call and
            // every instance.
            try
            {
                // The hardware is queried only while the global snapshot is null; to get fresh
                // values the global has to be cleared before calling this again.
                if(GlobalObjects.oHardwareDetails == null)
                {
                    BrileDor.Utility.cHardwareManager oHardwareManager = new BrileDor.Utility.cHardwareManager();
                    // GetAllSystemDetails returns the full snapshot that every property below
                    // reads from.
                    GlobalObjects.oHardwareDetails = oHardwareManager.GetAllSystemDetails();
                }

                OS = GlobalObjects.oHardwareDetails.OS;
                // Each labelled value has the shape "label value" with a single space between
                // them, so a label of "Processor:" and a processor name of "X" give "Processor:
                // X".
                BoardMaker = string.Format("{0} {1} {2}", StringLoader.GetString("BoardMake"), GlobalObjects.oHardwareDetails.BoardMaker, GlobalObjects.oHardwareDetails.BoardDetails);
                OS1 = string.Format("{0} {1}", StringLoader.GetString("OS"), GlobalObjects.oHardwareDetails.OS);

                ComputerName = string.Format("{0} {1}", StringLoader.GetString("ComputerName"), GlobalObjects.oHardwareDetails.ComputerName);
                ProcessorName = string.Format("{0} {1}", StringLoader.GetString("Processor"), GlobalObjects.oHardwareDetails.processorDetails.ProcessorName);
                PhysicalMemory = string.Format("{0} {1}", StringLoader.GetString("PhysicalMemory"), GlobalObjects.oHardwareDetails.PhysicalMemory);
                GraphicsCardInfo = String.Format("{0} {1}", StringLoader.GetString("GraphicsCardInfo"), GlobalObjects.oHardwareDetails.GraphicCard.CardDescription);
                // Falls back to the plain OS string whenever DisplayOS is null or empty.
                DisplayOS = string.IsNullOrEmpty(GlobalObjects.oHardwareDetails.DisplayOS) ? GlobalObjects.oHardwareDetails.OS : GlobalObjects.oHardwareDetails.DisplayOS;
                OSEdition = GlobalObjects.oHardwareDetails.OSEdition;
                // True exactly when OSEdition has text, so the edition label and its value appear
                // or hide together.
                IsShowOSEdition = string.IsNullOrEmpty(OSEdition) ? false : true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; properties assigned before the failing step
                // keep their new values and the rest keep their old ones.
                GlobalObjects.AppLogger.LogException("cBaseWindowModel-LoadLanguageStrings", ex);
            }
        }

        #endregion

        #region Command Region
        /// <summary>
        /// This is navigate to overview command to navigate to overview screen
        /// </summary>
        public ICommand GoToHomePageCommand
        {
            // Each read of a command property builds a new DelegateCommand around the same handler
            // and predicate, so two reads return different instances that behave the same.
            get
            {
                // The handler ignores its parameter and raises the main-window event for the
                // Overview screen.
                return new DelegateCommand(OpenOverviewClicked, CanExecuteOverviewClicked);
            }
        }
        /// <summary>
        /// This is navigate to activate now command to navigate to activate now screen
        /// </summary>
        public ICommand GoToActivateNowPageCommand
        {
            get
            {
                // The handler ignores its parameter and raises the main-window event for the
                // ActivateNow screen.
                return new DelegateCommand(OpenActivateNowClicked, CanExecuteActivateNowClicked);
            }
        }

        /// <summary>
        /// This is navigate to Buy now command
        /// </summary>
        public ICommand BuyNowCommand
        {
            get
            {
                // Routed to BuyNowClicked, which takes an optional List<object> whose first item
                // becomes the first BuyNow argument.
                return new DelegateCommand(BuyNowClicked, CanExecuteBuyNowClicked);
            }
        }

        /// <summary>
        /// This is navigate to Buy now command
        /// </summary>
        public ICommand BuyNowCommandWithClose
        {
            get
            {
                // Routed to BuyNowWithCloseClicked, which closes a Window parameter before
                // starting the purchase.
                return new DelegateCommand(BuyNowWithCloseClicked, CanExecuteBuyNowWithCloseClicked);
            }
        }

        /// <summary>
        /// This is already purchased command
        /// </summary>
        public ICommand AlreadyPurchasedCommand
        {
            get
            {
                // Closes the Window parameter after recording AlreadyPurchased.
                return new DelegateCommand(AlreadyPurchasedClicked, CanExecuteAlreadyPurchasedClicked);
            }
        }

        /// <summary>
        /// This is close command
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Closes the Window parameter after recording Close.
                return new DelegateCommand(CloseClicked, CanExecuteCloseClicked);
            }
        }
        /// <summary>
        /// This is cancel command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CancelClicked, CanExecuteCancelClicked);
            }
        }

        /// <summary>
        /// This is continue  command 
        /// </summary>
        public ICommand ContinueCommand
        {
            get
            {
                // Closes the Window parameter after recording Continue.
                return new DelegateCommand(ContinueClicked, CanExecuteContinueClicked);
            }
        }
        /// <summary>
        /// This is retry command
        /// </summary>
        public ICommand RetryCommand
        {
            get
            {
                // Closes the Window parameter after recording Retry.
                return new DelegateCommand(RetryClicked, CanExecuteRetryClicked);
            }
        }

        /// <summary>
        /// This will show Application
        /// </summary>
        public ICommand ShowApplicationCommand
        {
            get
            {
                // Brings up the main window first, then closes the Window parameter.
                return new DelegateCommand(ShowApplicationClicked, CanExecuteShowApplicationClicked);
            }
        }

        /// <summary>
        /// This will open buy now screen
        /// </summary>
        public ICommand UninstallBuyNowCommand
        {
            get
            {
                // Opens the buy-now target through the shell and then shuts the application down.
                return new DelegateCommand(UninstallBuyNowClicked, CanExecuteUninstallBuyNowClicked);
            }
        }
        /// <summary>
        /// This will close application
        /// </summary>
        public ICommand UninstallCloseCommand
        {
            get
            {
                // Shuts the application down by reusing UninstallApplicationClicked.
                return new DelegateCommand(UninstallCloseClicked, CanExecuteUninstallCloseClicked);
            }
        }
        /// <summary>
        /// This will close application
        /// </summary>
        public ICommand UninstallApplicationCommand
        {
            get
            {
                // Closes the main window and ends the application with exit code 0.
                return new DelegateCommand(UninstallApplicationClicked, CanExecuteUninstallApplicationClicked);
            }
        }

        /// <summary>
        /// Each of these link commands ignores its parameter and delegates to a UIGlobalObjects
        /// opener.
        /// </summary>
        public ICommand OpneWebsiteCommand
        {
            get
            {
                return new DelegateCommand(OpenWebsiteCommandClicked, CanExecuteOpenWebsiteCommand);
            }
        }
        public ICommand OpneEULACommand
        {
            get
            {
                return new DelegateCommand(OpenEULACommandClicked, CanExecuteOpenEULACommand);
            }
        }
        public ICommand OpnePrivacyPolicyCommand
        {
            get
            {
                return new DelegateCommand(OpenPrivacyPolicyCommandClicked, CanExecuteOpenPrivacyPolicyCommand);
            }
        }

        public ICommand OpneCancelPolicyCommand
        {
            get
            {
                return new DelegateCommand(OpenCancelPolicyCommandClicked, CanExecuteOpenCancelPolicyCommand);
            }
        }

        public ICommand OpneUninstallInstructionCommand
        {
            get
            {
                return new DelegateCommand(OpenUninstallInstructionCommandClicked, CanExecuteOpenUninstallInstructionCommand);
            }
        }
        /// <summary>
        /// Needs the Window to close as its parameter; with any other parameter nothing happens.
        /// </summary>
        public ICommand OpenGenralSettingCommand
        {
            get
            {
                return new DelegateCommand(OpenGenralSettingClicked, CanExecuteOpenGeneralSetting);
            }
        }

        /// <summary>
        /// Uses the same handler and predicate as BuyNowCommand, so the slider's purchase button
        /// behaves exactly like the regular one.
        /// </summary>
        public ICommand BuyNowSliderCommand
        {
            get
            {
                return new DelegateCommand(BuyNowClicked, CanExecuteBuyNowClicked);
            }
        }
        /// <summary>
        /// Slider variant: it expects a UserControl, not a Window, and switches the main screen to
        /// ActivateNow instead of closing a dialog.
        /// </summary>
        public ICommand AlreadyPurchasedSliderCommand
        {
            get
            {
                return new DelegateCommand(AlreadyPurchasedSliderClicked, CanExecuteAlreadyPurchasedSliderClicked);
            }
        }
        /// <summary>
        /// Slider variant: it expects a UserControl and returns the slider to its previous
        /// position.
        /// </summary>
        public ICommand CloseSliderCommand
        {
            get
            {
                return new DelegateCommand(CloseSliderClicked, CanExecuteCloseSliderClicked);
            }
        }
        /// <summary>
        /// Expects a UserControl; it moves the slider back and then either shuts down or calls
        /// RemoveProtectionAndClose, depending on a registry flag.
        /// </summary>
        public ICommand CloseApplicationCommand
        {
            get
            {
                return new DelegateCommand(CloseApplicationClicked, CanExecuteCloseApplicationClicked);
            }
        }
        public ICommand OpenMoneyBackURLCommand
        {
            get
            {
                return new DelegateCommand(OpenMoneyBackURLClicked, CanExecuteOpenMoneyBackURLClicked);
            }
        }
        public ICommand OpenCheckMarkSealURLCommand
        {
            get
            {
                return new DelegateCommand(OpenCheckMarkSealURLClicked, CanExecuteOpenCheckMarkSealURLClicked);
            }
        }
        #endregion

        #region Command Events
        /// <summary>
        /// This closes the window and shows the general settings
        /// </summary>
        private void OpenGenralSettingClicked(object oCommandParameter)
        {
            try
            {
                // The close and the settings call both run inside the lambda passed to
                // cUIThread.UIThread with the application dispatcher, so they happen in order
                // relative to each other.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        // Only a Window parameter triggers anything; the settings screen is
                        // reached through the main window's DataContext, which must be a
                        // MainWindowViewModel for the cast to succeed.
                        if (oCommandParameter is Window)
                        {
                            ((Window)oCommandParameter).Close();
                            ((FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).ShowGeneralSettings();
                        }
                    });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BaseWindowModel: OpenGenralSettingClicked", ex);
            }
        }

        /// <summary>
        /// This is navigate to overview screen
        /// </summary>
        private void OpenOverviewClicked(object oCommandParameter)
        {
            try
            {
                // Delegates navigation to the inherited event with no extra argument; the screen
                // switch itself is done by whatever handles that event.
                base.OnCallMainWindowEvent(BrileDor.Base.cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BaseWindowModel: OpenOverviewClicked", ex);
            }
        }

        /// <summary>
        /// This is navigate to activate now screen
        /// </summary>
        private void OpenActivateNowClicked(object oCommandParameter)
        {
            try
            {
                // Same event as the overview command, but with the ActivateNow screen value.
                base.OnCallMainWindowEvent(BrileDor.Base.cEnumsAll.eMainScreen.ActivateNow, null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BaseWindowModel: OpenActivateNowClicked", ex);
            }
        }

        /// <summary>
        /// This opens the buy now page and closes the application
        /// </summary>
        private void UninstallBuyNowClicked(object oCommandParameter)
        {
            try
            {
                // With UseShellExecute true, the string from GetURLBuyNow is handed to the shell,
                // which opens it with its registered handler instead of running it as an
                // executable.
                Process oProcess = new Process();
                oProcess.StartInfo.FileName = GlobalObjects.GetURLBuyNow();
                oProcess.StartInfo.UseShellExecute = true;
                oProcess.Start();
                // Shutdown runs only after Start returns; if Start throws, the catch logs the
                // error and the application stays open.
                UninstallApplicationClicked(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cCBaseWindowModel: UninstallBuyNowClicked", ex);
            }
        }



        /// <summary>
        /// This closes the application
        /// </summary>
        private void UninstallCloseClicked(object oCommandParameter)
        {
            try
            {
                // Ignores its own parameter and passes null, since UninstallApplicationClicked
                // does not read it.
                UninstallApplicationClicked(null);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: UninstallCloseClicked", ex);
            }
        }



        /// <summary>
        /// This shows the main window and then closes the window passed in. If the parameter is
        /// not a Window, nothing happens.
        /// </summary>
        private void ShowApplicationClicked(object oCommandParameter)
        {
            try
            {
                // A parameter that is not a Window makes this a no-op.
                if (oCommandParameter is Window)
                {
                    // The main window is brought up before the dialog closes, so the application
                    // never goes without a visible window in between.
                    UtilsWindows.GoToMainWindow();
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });

                    
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cCBaseWindowModel: ShowApplicationClicked", ex);
            }
        }
       

        private void UninstallApplicationClicked(object oCommandParameter)
        {
            try
            {
                // The main window is closed before Shutdown(0); an exception from Close is caught,
                // which skips the Shutdown call.
                Application.Current.MainWindow.Close();
                Application.Current.Shutdown(0);//UninstallApplication only
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: UninstallApplicationClicked", ex);
            }
        }


        private void AlreadyPurchasedClicked(object oCommandParameter)
        {
            try
            {
                // Non-Window parameters are ignored and leave NotifierDlgResult unchanged.
                if (oCommandParameter is Window)
                {
                    // The result is recorded before the close is queued, so any code reacting to
                    // the window closing already sees AlreadyPurchased.
                    NotifierDlgResult = eNotifierDlgResults.AlreadyPurchased;
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: AlreadyPurchasedClicked", ex);
            }
        }

        private void CloseClicked(object oCommandParameter)
        {
            try
            {
                // Same pattern as the other dialog handlers: check for a Window, record the
                // result, then close it through the dispatcher helper.
                if (oCommandParameter is Window)
                {
                    // Set before the close so a reader after the close sees Close and not the
                    // previous value.
                    NotifierDlgResult = eNotifierDlgResults.Close;
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });


                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: CloseClicked", ex);
            }
        }

        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // Recorded as Cancel before the close is queued.
                    NotifierDlgResult = eNotifierDlgResults.Cancel;
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: CancelClicked", ex);
            }
        }


        private void ContinueClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // Recorded as Continue before the close is queued.
                    NotifierDlgResult = eNotifierDlgResults.Continue;
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: ContinueClicked", ex);
            }
        }

        private void RetryClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // Recorded as Retry before the close is queued.
                    NotifierDlgResult = eNotifierDlgResults.Retry;
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        ((Window)oCommandParameter).Close();
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: RetryClicked", ex);
            }
        }

        #region Command for URL
        private void OpenWebsiteCommandClicked(object oCommandParameter)
        {
            try
            {
                // The parameter is ignored; UIGlobalObjects decides what to open.
                UIGlobalObjects.OpenWebsite();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenWebsiteCommandClicked", ex);
            }
        }
        private void OpenEULACommandClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenLicenseAgreementPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenEULACommandClicked", ex);
            }
        }
        private void OpenPrivacyPolicyCommandClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenPrivacyPolicyPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenPrivacyPolicyCommandClicked", ex);
            }
        }
        private void OpenUninstallInstructionCommandClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenUninstallInstructionPage();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenUninstallInstructionCommandClicked", ex);
            }
        }
        private void OpenCancelPolicyCommandClicked(object oCommandParameter)
        {
            try
            {
                // Passes an empty first argument with Unknown discount and content type;
                // OpenMoneyBackURLClicked makes the identical call, so both commands lead to the
                // same page.
                UIGlobalObjects.OpenMoneyBackPage(string.Empty, eDiscount.Unknown, eUtmContentType.Unknown);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenCancelPolicyCommandClicked", ex);
            }
        }


        private void OpenMoneyBackURLClicked(object oCommandParameter)
        {
            try
            {
                UIGlobalObjects.OpenMoneyBackPage(string.Empty, eDiscount.Unknown, eUtmContentType.Unknown);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenMoneyBackURLClicked", ex);
            }
        }

        private void OpenCheckMarkSealURLClicked(object oCommandParameter)
        {
            try
            {
                // Unlike the other link handlers, this one opens its page inside the dispatcher
                // helper.
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    UIGlobalObjects.OpenCheckMarkSealPage();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: OpenCheckMarkSealURLClicked", ex);
            }
        }

        #endregion
        /// <summary>
        /// This opens the buy now page
        /// </summary>
        public void BuyNowClicked(object oCommandParameter)
        {
            try
            {
                // Only a List<object> parameter changes the call: its first item's ToString
                // becomes the first BuyNow argument. Null, eDiscount and every other type pass an
                // empty string.
                if (oCommandParameter != null)
                {
                    if (oCommandParameter is List<object>)
                    {
                        // An empty list throws ArgumentOutOfRangeException and a null first item
                        // throws NullReferenceException; both are logged by the catch and no
                        // purchase is started.
                        UIGlobalObjects.BuyNow((oCommandParameter as List<object>)[0].ToString(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else if (oCommandParameter is eDiscount)
                    {
                        UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else
                    {
                        UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                }
                else
                {
                    UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cCBaseWindowModel: BuyNowClicked", ex);
            }
            finally
            {
            }
        }

        public void BuyNowWithCloseClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter != null)
                {
                    // A Window is closed first and then BuyNow runs with an empty first argument;
                    // the close goes through the dispatcher helper, so it may complete after
                    // BuyNow starts.
                    if (oCommandParameter is Window)
                    {
                        if (oCommandParameter is Window)
                        {
                            cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                            {
                                ((Window)oCommandParameter).Close();
                            });
                        }

                        UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else if (oCommandParameter is List<object>)
                    {
                        // Same list handling as BuyNowClicked: the first item's text is passed on,
                        // and an empty list or null item is caught and logged.
                        UIGlobalObjects.BuyNow((oCommandParameter as List<object>)[0].ToString(), null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else if (oCommandParameter is eDiscount)
                    {
                        // A parameter of any other non-null type, such as a plain string, matches
                        // no branch and starts no purchase here, unlike in BuyNowClicked.
                        UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                }
                else
                {
                    UIGlobalObjects.BuyNow(string.Empty, null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cCBaseWindowModel: BuyNowWithCloseClicked", ex);
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// This navigates to the activate now screen
        /// </summary>
        public void AlreadyPurchasedSliderClicked(object oCommandParameter)
        {
            try
            {
                // Any parameter other than a UserControl is ignored.
                if (oCommandParameter is UserControl)
                {
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        // The result, the ActivateNow screen switch and hiding the close button
                        // all run in one dispatcher lambda, in that order; the switch goes through
                        // the main window's DataContext cast to MainWindowViewModel.
                        NotifierDlgResult = eNotifierDlgResults.AlreadyPurchased;
                        ((FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).MainScreenOpener(BrileDor.Base.cEnumsAll.eMainScreen.ActivateNow, cEventHandler.eResultChildScreen.Overview, false, null, false);
                        IsVisisbleClose = false;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: AlreadyPurchasedSliderClicked", ex);
            }
        }
        /// <summary>
        /// This closes the slider panel
        /// </summary>
        private void CloseSliderClicked(object oCommandParameter)
        {
            try
            {
                // Only a UserControl parameter is handled; it is the panel passed to
                // cSliderUtils.MakePrevious.
                if (oCommandParameter is UserControl)
                {
                    NotifierDlgResult = eNotifierDlgResults.Close;
                    // Moves the slider panel back using a top-margin-only display margin; the
                    // close flag is cleared through the dispatcher afterwards.
                    JALVEMEX.ViewsModel.Utils.cSliderUtils.MakePrevious((UserControl)oCommandParameter, true, JALVEMEX.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopMarginOnly, null, false);
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        IsVisisbleClose = false;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: CancelSliderClicked", ex);
            }
        }


        private void CloseApplicationClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is UserControl)
                {
                    // Recorded before either exit path runs, so the result is set even if shutdown
                    // or RemoveProtectionAndClose throws.
                    NotifierDlgResult = eNotifierDlgResults.Close;
                    JALVEMEX.ViewsModel.Utils.cSliderUtils.MakePrevious((UserControl)oCommandParameter, true, JALVEMEX.ViewsModel.Utils.cSliderUtils.eDiplayMargin.TopMarginOnly, null, false);
                    // Reads the RunActivate value as an Int32, with 0 passed as the second
                    // argument. Convert.ToBoolean treats any non-zero number as true, so 1 shuts
                    // down directly while 0 calls RemoveProtectionAndClose(true).
                    if (Convert.ToBoolean(GlobalObjects.GetCommonRegValue<Int32>(DisplayStatusConstants.RunActivate, 0)))
                    {
                        cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                        {
                            // Application shutdown is queued through the dispatcher helper and not
                            // called inline.
                            System.Windows.Application.Current.Shutdown();
                        });
                    }
                    else
                    {
                        ((FRMS.MainWindowViewModel)App.oMainWindowReference.DataContext).RemoveProtectionAndClose(true);
                    }

                    // The close flag is cleared on both paths, after the exit call has been
                    // issued.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                    {
                        IsVisisbleClose = false;
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cBaseWindowModel: CloseApplicationClicked", ex);
            }
        }


        /// <summary>
        /// This is can execute property for navigate to overview command to navigate to overview screen
        /// </summary>
        /// <param name="parameter">Object parameters</param>
        /// <returns></returns>
        private bool CanExecuteOverviewClicked(Object parameter)
        {
            // Every predicate in this class returns the inherited CanExecute flag and ignores its
            // parameter, so changing that one flag enables or disables all of these commands at
            // once.
            return CanExecute;
        }

        private bool CanExecuteActivateNowClicked(Object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// This is can execute property for to buy the product
        /// </summary>
        /// <param name="parameter">Object parameters</param>
        /// <returns>Returs boolean value to execute</returns>
        private bool CanExecuteBuyNowClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteBuyNowWithCloseClicked(Object parameter)
        {
            return CanExecute;
        }
        /// <summary>
        /// This is can execute property for to activate the product
        /// </summary>
        /// <param name="parameter">Object parameters</param>
        /// <returns>Returs boolean value to execute</returns>
        private bool CanExecuteAlreadyPurchasedClicked(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteCloseClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteCancelClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteContinueClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteRetryClicked(Object parameter)
        {
            return CanExecute;
        }


        private bool CanExecuteShowApplicationClicked(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteUninstallBuyNowClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteUninstallCloseClicked(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteUninstallApplicationClicked(Object parameter)
        {
            return CanExecute;
        }


        private bool CanExecuteOpenWebsiteCommand(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteOpenEULACommand(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteOpenPrivacyPolicyCommand(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteOpenCancelPolicyCommand(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteOpenUninstallInstructionCommand(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteOpenGeneralSetting(Object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Like the others, it does not check that the parameter is a UserControl; the handler does
        /// that check itself and does nothing when it fails.
        /// </summary>
        private bool CanExecuteAlreadyPurchasedSliderClicked(Object parameter)
        {
            return CanExecute;
        }

        private bool CanExecuteCloseSliderClicked(Object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Returns the shared flag; the UserControl and registry checks happen only in
        /// CloseApplicationClicked.
        /// </summary>
        private bool CanExecuteCloseApplicationClicked(Object parameter)
        {
            return CanExecute;
        }
        private bool CanExecuteOpenMoneyBackURLClicked(Object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// Returns the shared flag like every other predicate here.
        /// </summary>
        private bool CanExecuteOpenCheckMarkSealURLClicked(Object parameter)
        {
            return CanExecute;
        }

        #endregion
    }
}
