/*
 * Holds the bindable text, flags and image paths for a manual-clean window whose content is split
 * into four sections: malware choice, deep scan, clean and final. Every property setter raises a
 * change notification on each assignment, even when the value is unchanged. The constructor sets
 * the action to manual clean, preselects auto clean when the global setting asks for it, and
 * creates the empty detail list. One of three loaders is then called with an item count. Each
 * loader fills every section from localized string keys, picking them by license expiry, by the
 * count (singular or plural title) and by whether a discount is set, then swaps in other text when
 * IsTrialVersion is false. Exceptions in the constructor or a loader are logged and swallowed,
 * which keeps any properties already assigned.
 */
using System;
using JALVEMEX.ViewModel;
using System.Text;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Model.Common;
using BrileDor.Base;

namespace JALVEMEX.Model.NG
{
    /// <summary>
    /// Derives from cBaseWindowModel, which supplies OnPropertyChanged. Callers construct it,
    /// optionally set IsTrialVersion, then call exactly one of LoadMalware, LoadJunkPrivacy or
    /// LoadInvalidRegistry to fill the bound text.
    /// </summary>
    public class WindowManualCleanModel : cBaseWindowModel
    {
        #region Properties

        /// <summary>
        /// Read at the end of each loader, not when it is set. It defaults to false, so the loaders
        /// apply the no-trial text unless a caller sets this to true before calling them.
        /// </summary>
        private bool _IsTrialVersion;
        /// <summary>
        /// Like every setter in this class, this one raises OnPropertyChanged with no equality
        /// check, so assigning the same value still notifies bindings.
        /// </summary>
        public bool IsTrialVersion
        {
            set
            {
                _IsTrialVersion = value;
                OnPropertyChanged("IsTrialVersion");
            }
            get
            {
                return _IsTrialVersion;
            }
        }

        private bool _IsEnabledControl;
        public bool IsEnabledControl
        {
            set
            {
                _IsEnabledControl = value;
                OnPropertyChanged("IsEnabledControl");
            }
            get
            {
                return _IsEnabledControl;
            }
        }

        private bool _IsVisibleLoader;
        public bool IsVisibleLoader
        {
            set
            {
                _IsVisibleLoader = value;
                OnPropertyChanged("IsVisibleLoader");
            }
            get
            {
                return _IsVisibleLoader;
            }
        }

        private bool _IsRestartRequired;
        public bool IsRestartRequired
        {
            set
            {
                _IsRestartRequired = value;
                OnPropertyChanged("IsRestartRequired");
            }
            get
            {
                return _IsRestartRequired;
            }
        }

        /// <summary>
        /// Set once, in the constructor. The loaders leave it unchanged and replace only
        /// InportantInfoDesc, so the heading text stays the same across all three scan kinds.
        /// </summary>
        private string _InportantInfo;
        public string InportantInfo
        {
            get
            {
                return _InportantInfo;
            }
            set
            {
                _InportantInfo = value;
                OnPropertyChanged("InportantInfo");
            }
        }

        /// <summary>
        /// First set by the constructor from innerMSDesc1, then overwritten by whichever loader
        /// runs, with a key specific to that loader.
        /// </summary>
        private string _InportantInfoDesc;
        public string InportantInfoDesc
        {
            get
            {
                return _InportantInfoDesc;
            }
            set
            {
                _InportantInfoDesc = value;
                OnPropertyChanged("InportantInfoDesc");
            }
        }

        /// <summary>
        /// Set only by the constructor, always to ManualClean, so in this class it does not depend
        /// on which loader runs.
        /// </summary>
        private cEnumsAll.eManualAction _ManualAction;
        public cEnumsAll.eManualAction ManualAction
        {
            set
            {
                _ManualAction = value;
                OnPropertyChanged("ManualAction");
            }
            get
            {
                return _ManualAction;
            }
        }

        /// <summary>
        /// Starts as AutoClean or None, depending on GlobalObjects.IsManualFixAutoSelected at
        /// construction time. No loader in this class changes it.
        /// </summary>
        private cEnumsAll.eUserManualAction _UserManualAction;
        public cEnumsAll.eUserManualAction UserManualAction
        {
            set
            {
                _UserManualAction = value;
                OnPropertyChanged("UserManualAction");
            }
            get
            {
                return _UserManualAction;
            }
        }

        private cEnumsAll.eAppScanSection _oAppScanSection;
        public cEnumsAll.eAppScanSection oAppScanSection
        {
            set
            {
                _oAppScanSection = value;
                OnPropertyChanged("oAppScanSection");
            }
            get
            {
                return _oAppScanSection;
            }
        }

        #region MalwareSection

        /// <summary>
        /// Heading for the whole window. Each loader sets it first, so it reflects the last loader
        /// called.
        /// </summary>
        private string _TitleHeader;
        public string TitleHeader
        {
            set
            {
                _TitleHeader = value;
                OnPropertyChanged("TitleHeader");
            }
            get
            {
                return _TitleHeader;
            }
        }

        /// <summary>
        /// Gets the item count through string.Format. LoadMalware and LoadJunkPrivacy use one key
        /// for any count. LoadInvalidRegistry picks a singular or plural key.
        /// </summary>
        private string _MSTitle;
        public string MSTitle
        {
            set
            {
                _MSTitle = value;
                OnPropertyChanged("MSTitle");
            }
            get
            {
                return _MSTitle;
            }
        }

        private string _MSDescription;
        public string MSDescription
        {
            set
            {
                _MSDescription = value;
                OnPropertyChanged("MSDescription");
            }
            get
            {
                return _MSDescription;
            }
        }

        /// <summary>
        /// Each loader picks this text by license expiry, so expired and active licenses show
        /// different recommendation wording on the auto button.
        /// </summary>
        private string _MSAutoButtonRecommended;
        public string MSAutoButtonRecommended
        {
            set
            {
                _MSAutoButtonRecommended = value;
                OnPropertyChanged("MSAutoButtonRecommended");
            }
            get
            {
                return _MSAutoButtonRecommended;
            }
        }

        private string _MSAutoButtonTitle;
        public string MSAutoButtonTitle
        {
            set
            {
                _MSAutoButtonTitle = value;
                OnPropertyChanged("MSAutoButtonTitle");
            }
            get
            {
                return _MSAutoButtonTitle;
            }
        }

        private string _MSAutoButtonDescription;
        public string MSAutoButtonDescription
        {
            set
            {
                _MSAutoButtonDescription = value;
                OnPropertyChanged("MSAutoButtonDescription");
            }
            get
            {
                return _MSAutoButtonDescription;
            }
        }

        private string _MSManualButtonTitle;
        public string MSManualButtonTitle
        {
            set
            {
                _MSManualButtonTitle = value;
                OnPropertyChanged("MSManualButtonTitle");
            }
            get
            {
                return _MSManualButtonTitle;
            }
        }

        private string _MSManualButtonDescription;
        public string MSManualButtonDescription
        {
            set
            {
                _MSManualButtonDescription = value;
                OnPropertyChanged("MSManualButtonDescription");
            }
            get
            {
                return _MSManualButtonDescription;
            }
        }

        private string _MSContinue;
        public string MSContinue
        {
            set
            {
                _MSContinue = value;
                OnPropertyChanged("MSContinue");
            }
            get
            {
                return _MSContinue;
            }
        }

        /// <summary>
        /// Set only in the constructor. It mirrors the auto-clean preselection, so the continue
        /// action starts enabled exactly when UserManualAction starts as AutoClean.
        /// </summary>
        private bool _IsMSContinueEnable;
        public bool IsMSContinueEnable
        {
            set
            {
                _IsMSContinueEnable = value;
                OnPropertyChanged("IsMSContinueEnable");
            }
            get
            {
                return _IsMSContinueEnable;
            }
        }

        /// <summary>
        /// Relative pack-style path to an image resource. Each loader assigns its own image, so the
        /// picture follows the loader last called.
        /// </summary>
        private string _MSImage;
        public string MSImage
        {
            set
            {
                _MSImage = value;
                OnPropertyChanged("MSImage");
            }
            get
            {
                return _MSImage;
            }
        }

        #endregion

        #region DeepScanSection

        private string _DSTitle;
        public string DSTitle
        {
            set
            {
                _DSTitle = value;
                OnPropertyChanged("DSTitle");
            }
            get
            {
                return _DSTitle;
            }
        }

        /// <summary>
        /// Holds a color as a hex string, not a brush. It is a fixed literal that differs per
        /// loader.
        /// </summary>
        private string _DSTitleColor;
        public string DSTitleColor
        {
            set
            {
                _DSTitleColor = value;
                OnPropertyChanged("DSTitleColor");
            }
            get
            {
                return _DSTitleColor;
            }
        }

        private string _DSDescription;
        public string DSDescription
        {
            set
            {
                _DSDescription = value;
                OnPropertyChanged("DSDescription");
            }
            get
            {
                return _DSDescription;
            }
        }

        /// <summary>
        /// Created empty in the constructor. No loader in this class adds items, so rows come from
        /// elsewhere. Assigning a new instance raises a notification, so bindings move to the new
        /// collection.
        /// </summary>
        private SuspendableObservableCollection<ViewDetailItem> _lstDSDetailItem;
        public SuspendableObservableCollection<ViewDetailItem> lstDSDetailItem
        {
            set
            {
                _lstDSDetailItem = value;
                OnPropertyChanged("lstDSDetailItem");
            }
            get
            {
                return _lstDSDetailItem;
            }
        }

        private string _DSTableTitle;
        public string DSTableTitle
        {
            set
            {
                _DSTableTitle = value;
                OnPropertyChanged("DSTableTitle");
            }
            get
            {
                return _DSTableTitle;
            }
        }

        /// <summary>
        /// Picked by license expiry in each loader, from a different pair of keys per loader.
        /// </summary>
        private string _DSUpgradeToPro;
        public string DSUpgradeToPro
        {
            set
            {
                _DSUpgradeToPro = value;
                OnPropertyChanged("DSUpgradeToPro");
            }
            get
            {
                return _DSUpgradeToPro;
            }
        }

        private string _DSContinue;
        public string DSContinue
        {
            set
            {
                _DSContinue = value;
                OnPropertyChanged("DSContinue");
            }
            get
            {
                return _DSContinue;
            }
        }

        #endregion

        #region CleanSection

        private string _CSTitle;
        public string CSTitle
        {
            set
            {
                _CSTitle = value;
                OnPropertyChanged("CSTitle");
            }
            get
            {
                return _CSTitle;
            }
        }

        private string _CSDescription;
        public string CSDescription
        {
            set
            {
                _CSDescription = value;
                OnPropertyChanged("CSDescription");
            }
            get
            {
                return _CSDescription;
            }
        }

        private string _CSFeature;
        public string CSFeature
        {
            set
            {
                _CSFeature = value;
                OnPropertyChanged("CSFeature");
            }
            get
            {
                return _CSFeature;
            }
        }

        /// <summary>
        /// First assigned by license expiry, then overwritten with a NoTrial key when
        /// IsTrialVersion is false. The no-trial text therefore wins over the expiry text.
        /// </summary>
        private string _CSWatiForProcess;
        public string CSWatiForProcess
        {
            set
            {
                _CSWatiForProcess = value;
                OnPropertyChanged("CSWatiForProcess");
            }
            get
            {
                return _CSWatiForProcess;
            }
        }

        private string _CSProcessStatus;
        public string CSProcessStatus
        {
            set
            {
                _CSProcessStatus = value;
                OnPropertyChanged("CSProcessStatus");
            }
            get
            {
                return _CSProcessStatus;
            }
        }

        private string _CSUpgradeToPro;
        public string CSUpgradeToPro
        {
            set
            {
                _CSUpgradeToPro = value;
                OnPropertyChanged("CSUpgradeToPro");
            }
            get
            {
                return _CSUpgradeToPro;
            }
        }

        private string _CSStop;
        public string CSStop
        {
            set
            {
                _CSStop = value;
                OnPropertyChanged("CSStop");
            }
            get
            {
                return _CSStop;
            }
        }

        private string _CSImage;
        public string CSImage
        {
            set
            {
                _CSImage = value;
                OnPropertyChanged("CSImage");
            }
            get
            {
                return _CSImage;
            }
        }

        /// <summary>
        /// Color literal in hex string form for the clean-section progress ring. Each loader
        /// assigns its own.
        /// </summary>
        private string _CSProgressRing;
        public string CSProgressRing
        {
            set
            {
                _CSProgressRing = value;
                OnPropertyChanged("CSProgressRing");
            }
            get
            {
                return _CSProgressRing;
            }
        }

        /// <summary>
        /// Set to true only as the last statement of a loader's try block. If a loader throws
        /// earlier, this stays at its previous value. Nothing in this class sets it back to false.
        /// </summary>
        private bool _IsGifStart;
        public bool IsGifStart
        {
            set
            {
                _IsGifStart = value;
                OnPropertyChanged("IsGifStart");
            }
            get
            {
                return _IsGifStart;
            }
        }

        #endregion

        #region FinalSection

        private string _FSTitle;
        public string FSTitle
        {
            set
            {
                _FSTitle = value;
                OnPropertyChanged("FSTitle");
            }
            get
            {
                return _FSTitle;
            }
        }

        private string _FSDescription;
        public string FSDescription
        {
            set
            {
                _FSDescription = value;
                OnPropertyChanged("FSDescription");
            }
            get
            {
                return _FSDescription;
            }
        }

        /// <summary>
        /// Chosen by expiry in LoadJunkPrivacy, set from one fixed key in LoadMalware, and taken
        /// from the junk-privacy key in LoadInvalidRegistry.
        /// </summary>
        private string _FSRecomendation;
        public string FSRecomendation
        {
            set
            {
                _FSRecomendation = value;
                OnPropertyChanged("FSRecomendation");
            }
            get
            {
                return _FSRecomendation;
            }
        }

        /// <summary>
        /// Cleared to an empty string in the no-trial block of every loader, so it shows text only
        /// when IsTrialVersion is true.
        /// </summary>
        private string _FSActivateFullVersion;
        public string FSActivateFullVersion
        {
            set
            {
                _FSActivateFullVersion = value;
                OnPropertyChanged("FSActivateFullVersion");
            }
            get
            {
                return _FSActivateFullVersion;
            }
        }

        private string _FSProFeatureTitle;
        public string FSProFeatureTitle
        {
            set
            {
                _FSProFeatureTitle = value;
                OnPropertyChanged("FSProFeatureTitle");
            }
            get
            {
                return _FSProFeatureTitle;
            }
        }

        /// <summary>
        /// FSProFeature1 through FSProFeature6 get the same six keys in all three loaders. Only
        /// their heading, FSProFeatureTitle, varies by loader, expiry and trial state.
        /// </summary>
        private string _FSProFeature1;
        public string FSProFeature1
        {
            set
            {
                _FSProFeature1 = value;
                OnPropertyChanged("FSProFeature1");
            }
            get
            {
                return _FSProFeature1;
            }
        }

        private string _FSProFeature2;
        public string FSProFeature2
        {
            set
            {
                _FSProFeature2 = value;
                OnPropertyChanged("FSProFeature2");
            }
            get
            {
                return _FSProFeature2;
            }
        }

        private string _FSProFeature3;
        public string FSProFeature3
        {
            set
            {
                _FSProFeature3 = value;
                OnPropertyChanged("FSProFeature3");
            }
            get
            {
                return _FSProFeature3;
            }
        }

        private string _FSProFeature4;
        public string FSProFeature4
        {
            set
            {
                _FSProFeature4 = value;
                OnPropertyChanged("FSProFeature4");
            }
            get
            {
                return _FSProFeature4;
            }
        }

        private string _FSProFeature5;
        public string FSProFeature5
        {
            set
            {
                _FSProFeature5 = value;
                OnPropertyChanged("FSProFeature5");
            }
            get
            {
                return _FSProFeature5;
            }
        }

        private string _FSProFeature6;
        public string FSProFeature6
        {
            set
            {
                _FSProFeature6 = value;
                OnPropertyChanged("FSProFeature6");
            }
            get
            {
                return _FSProFeature6;
            }
        }

        private string _FSContinue;
        public string FSContinue
        {
            set
            {
                _FSContinue = value;
                OnPropertyChanged("FSContinue");
            }
            get
            {
                return _FSContinue;
            }
        }

        /// <summary>
        /// Either a formatted string that includes the (int) discount value, or a plain string when
        /// the discount is zero. The keys differ per loader and per expiry state.
        /// </summary>
        private string _FSUpgradeToPro;
        public string FSUpgradeToPro
        {
            set
            {
                _FSUpgradeToPro = value;
                OnPropertyChanged("FSUpgradeToPro");
            }
            get
            {
                return _FSUpgradeToPro;
            }
        }

        /// <summary>
        /// Set to the discount text only when IsShowDiscount is true. Otherwise it is an empty
        /// string, not null.
        /// </summary>
        private string _DealText;
        public string DealText
        {
            set
            {
                _DealText = value;
                OnPropertyChanged("DealText");
            }
            get
            {
                return _DealText;
            }
        }

        private string _FSImage;
        public string FSImage
        {
            set
            {
                _FSImage = value;
                OnPropertyChanged("FSImage");
            }
            get
            {
                return _FSImage;
            }
        }

        private string _CancelRestart;
        public string CancelRestart
        {
            set
            {
                _CancelRestart = value;
                OnPropertyChanged("CancelRestart");
            }
            get
            {
                return _CancelRestart;
            }
        }

        /// <summary>
        /// Built with string.Format from a localized pattern and a fixed literal name argument, the
        /// same in all three loaders.
        /// </summary>
        private string _RestartNow;
        public string RestartNow
        {
            set
            {
                _RestartNow = value;
                OnPropertyChanged("RestartNow");
            }
            get
            {
                return _RestartNow;
            }
        }
        #endregion

        #region UnInstallSection
        /// <summary>
        /// Recomputed on every loader call from the (int) value of App.oAPPDiscount.AppDiscount. It
        /// is true for any nonzero value, negatives included.
        /// </summary>
        private bool _IsShowDiscount;
        public bool IsShowDiscount
        {
            set
            {
                _IsShowDiscount = value;
                OnPropertyChanged("IsShowDiscount");
            }
            get
            {
                return _IsShowDiscount;
            }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Sets up defaults that do not depend on the scan kind. Section text stays unset until a
        /// loader runs.
        /// </summary>
        public WindowManualCleanModel()
        {
            try
            {
                // Fixed to manual clean whatever setting is active. The preselection below affects
                // only UserManualAction and the continue flag.
                ManualAction = cEnumsAll.eManualAction.ManualClean;

                // When the global auto-fix preference is on, the continue action is enabled and
                // auto clean is preselected. Otherwise the user must choose, since continue starts
                // disabled and the action is None.
                if (GlobalObjects.IsManualFixAutoSelected())
                {
                    IsMSContinueEnable = true;
                    UserManualAction = cEnumsAll.eUserManualAction.AutoClean;
                }
                else
                {
                    IsMSContinueEnable = false;
                    UserManualAction = cEnumsAll.eUserManualAction.None;
                }

                // The collection is created here so bindings to lstDSDetailItem never see null
                // after construction, unless an earlier statement in this try throws.
                lstDSDetailItem = new SuspendableObservableCollection<ViewDetailItem>();

                // Set after the list is created. If an earlier line throws, these two strings stay
                // null because the catch only logs.
                InportantInfo = StringLoader.GetString("innerMSTitle1");
                InportantInfoDesc = StringLoader.GetString("innerMSDesc1");
            }
            catch (Exception _Excep)
            {
                // Logs and swallows the exception. The instance is still returned, with whatever
                // properties were assigned before the failure.
                GlobalObjects.AppLogger.LogException("Windows->WindowManualCleanModelVM()", _Excep);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Fills all four sections for malware results. nCount is formatted into the choice title
        /// and the deep-scan title. Text is picked by license expiry, the count, the discount and
        /// IsTrialVersion. Later assignments in the method replace earlier ones for the same
        /// property.
        /// </summary>
        public void LoadMalware(int nCount)
        {
            try
            {
                #region Malware Section Details
                // The description uses innerMSDesc, the same key as MSDescription below. It
                // replaces the constructor's innerMSDesc1.
                TitleHeader = StringLoader.GetString("UpdateMalwareString");
                InportantInfoDesc = StringLoader.GetString("innerMSDesc");

                // The count goes in as the format argument. With nCount 5, a pattern holding {0}
                // shows 5. A pattern without a placeholder just ignores it.
                MSTitle = string.Format(StringLoader.GetString("innerMSTitle"), nCount);
                MSDescription = StringLoader.GetString("innerMSDesc");
                MSAutoButtonTitle = StringLoader.GetString("innerMSAutoButtonTitle");

                // LicManager.regDetails.IsExprired is read again in each section rather than
                // cached. A change in license state during the call could mix expired and active
                // text.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    MSAutoButtonDescription = StringLoader.GetString("innerMSAutoButtonExpDesc");
                    MSAutoButtonRecommended = StringLoader.GetString("innerMSAutoButtomRecommendedStrExp");
                }
                else
                {
                    MSAutoButtonDescription = StringLoader.GetString("innerMSAutoButtonDesc");
                    MSAutoButtonRecommended = StringLoader.GetString("innerMSAutoButtomRecommendedStr");
                }

                MSManualButtonTitle = StringLoader.GetString("innerMSManualButtonTitle");
                MSManualButtonDescription = StringLoader.GetString("innerMSManualButtonDesc");

                MSContinue = StringLoader.GetString("innerMSContinue");

                MSImage = "../Resources/MalwareColorImg.png";
                #endregion

                #region DeepScan Section
                // The title key depends on expiry and count. For nCount 3 on an active license,
                // the count is greater than 1, so innerDSTitle is used. For nCount 1 or 0 it is
                // innerDSTitle1. On an expired license the pair is innerDSTitleExp and
                // innerDSTitleExp1.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerDSTitleExp") : StringLoader.GetString("innerDSTitleExp1"), nCount);
                    DSUpgradeToPro = StringLoader.GetString("innerDSUpgradeToPro");
                }
                else
                {
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerDSTitle") : StringLoader.GetString("innerDSTitle1"), nCount);
                    DSUpgradeToPro = StringLoader.GetString("innerDSUpgradeToPro1");
                }

                // Fixed color literal for the malware deep-scan title. The other loaders assign
                // different literals.
                DSTitleColor = "#F54656";
                DSDescription = StringLoader.GetString("innerDSDescription");
                DSTableTitle = StringLoader.GetString("innerDSTableTitle");
                DSContinue = StringLoader.GetString("innerDSContinue");
                #endregion

                #region Clean Section
                CSTitle = StringLoader.GetString("innerCSTitle");
                CSDescription = StringLoader.GetString("innerCSDescription");

                // The waiting text and upgrade text follow expiry. On an active license the
                // upgrade key has suffix 1. On an expired one it has no suffix.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    CSWatiForProcess = StringLoader.GetString("innerCSWatiForProcessInExp");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro");
                }
                else
                {
                    CSWatiForProcess = StringLoader.GetString("innerCSWatiForProcess");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro1");
                }

                CSProcessStatus = StringLoader.GetString("innerCSProcessStatus");
                CSStop = StringLoader.GetString("innerCSStop");
                CSImage = "../Resources/CleanColorImg.png";
                CSProgressRing = "#FF3365C8";
                #endregion

                #region FinalSection
                // The four final-section headings follow expiry. FSTitle, FSDescription,
                // FSActivateFullVersion and FSProFeatureTitle may be overwritten again in the
                // no-trial block below.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    FSTitle = StringLoader.GetString("innerFSTitleExp");
                    FSDescription = StringLoader.GetString("innerFSDescriptionExp");
                    FSActivateFullVersion = StringLoader.GetString("innerFSActivateFullVersionExp");
                    FSProFeatureTitle = StringLoader.GetString("innerFSProFeatureTitleExp");
                }
                else
                {
                    FSTitle = StringLoader.GetString("innerFSTitle");
                    FSDescription = StringLoader.GetString("innerFSDescription");
                    FSActivateFullVersion = StringLoader.GetString("innerFSActivateFullVersion");
                    FSProFeatureTitle = StringLoader.GetString("innerFSProFeatureTitle");
                }

                // These keys do not depend on expiry or trial state for malware. The six feature
                // lines are the same in every loader.
                FSRecomendation = StringLoader.GetString("innerFSRecomendation");
                FSProFeature1 = StringLoader.GetString("innerFSProFeature1");
                FSProFeature2 = StringLoader.GetString("innerFSProFeature2");
                FSProFeature3 = StringLoader.GetString("innerFSProFeature3");
                FSProFeature4 = StringLoader.GetString("innerFSProFeature4");
                FSProFeature5 = StringLoader.GetString("innerFSProFeature5");
                FSProFeature6 = StringLoader.GetString("innerFSProFeature6");
                FSContinue = StringLoader.GetString("innerFSContinue");

                // A discount of 0 hides the offer. For a nonzero value such as 30, the upgrade
                // text is formatted with 30, and the key depends on expiry.
                IsShowDiscount = ((int)(App.oAPPDiscount.AppDiscount) != 0);
                if (IsShowDiscount)
                {
                    if(GlobalObjects.LicManager.regDetails.IsExprired)
                    {
                        // The expired license uses the 2-suffixed key and the active one the
                        // unsuffixed key. Both receive the same integer discount as the format
                        // argument.
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerFSUpgradeToPro2"),(int)(App.oAPPDiscount.AppDiscount));
                    }
                    else
                    {
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerFSUpgradeToPro"), (int)(App.oAPPDiscount.AppDiscount));
                    }
                    DealText = StringLoader.GetString("innerFSDiscount");
                }
                else
                {
                    // With no discount, a fixed upgrade string is used, and DealText is set to an
                    // empty string so no discount label is shown.
                    FSUpgradeToPro = StringLoader.GetString("innerFSUpgradeToPro3");
                    DealText = "";
                }

                CancelRestart = StringLoader.GetString("innerFSCancelRestart");
                RestartNow = string.Format(StringLoader.GetString("innerFSRestartNow"), "Registry Cleaner");
                FSImage = "../Resources/FinalScreenHealthDesk.png";
                #endregion

                // Runs after every section is filled, so these NoTrial keys replace the
                // expiry-based choices made above for the same properties. With IsTrialVersion
                // false and an expired license, MSAutoButtonDescription ends as
                // innerMSAutoButtonDescNoTrial.
                if (!IsTrialVersion)
                {
                    MSDescription = StringLoader.GetString("innerMSDescriptionNoTrial");
                    MSAutoButtonDescription = StringLoader.GetString("innerMSAutoButtonDescNoTrial");
                    MSManualButtonDescription = StringLoader.GetString("innerMSManualButtonDescNoTrial");
                    CSDescription = StringLoader.GetString("innerCSDescriptionNoTrial");
                    CSWatiForProcess = StringLoader.GetString("innerCSWatiForProcessNoTrial");
                    FSTitle = StringLoader.GetString("innerFSTitleNoTrial");

                    // The final description depends on GlobalObjects.GetPhoneDisplayStatus(). True
                    // uses the NoTrial key and false uses the NoTrialAlts key.
                    if (GlobalObjects.GetPhoneDisplayStatus())
                    {
                        FSDescription = StringLoader.GetString("innerFSDescriptionNoTrial");
                    }
                    else
                    {
                        FSDescription = StringLoader.GetString("innerFSDescriptionNoTrialAlts");
                    }

                    FSProFeatureTitle = StringLoader.GetString("innerFSProFeatureTitleNoTrial");
                    // Cleared so the activate-full-version text shows nothing outside trial mode.
                    FSActivateFullVersion = "";
                }

                // Set last, so it turns true only after all section text has been assigned without
                // an exception.
                IsGifStart = true;
            }
			catch (Exception _Excep)
			{
				// Logs and returns. Properties set before the failure keep their new values, and
				// the rest keep whatever an earlier loader or the constructor left.
				GlobalObjects.AppLogger.LogException("Window->WindowManualCleanModel->LoadMalware()", _Excep);
			}
        }

        /// <summary>
        /// Fills the same four sections as LoadMalware with junk and privacy keys, mostly prefixed
        /// innerJ. Unlike LoadMalware, it also picks DSDescription and FSRecomendation by license
        /// expiry. The overall order matches LoadMalware, with each section filled in turn and
        /// no-trial overrides applied last.
        /// </summary>
        public void LoadJunkPrivacy(int nCount)
        {
            try
            {
                #region JunkPrivacy Section Details

                TitleHeader = StringLoader.GetString("MenuJunkPrivacy");
                InportantInfoDesc = StringLoader.GetString("innerJPDesc");

                // The recommended label and the auto-button description are chosen in two separate
                // expiry checks. Both use junk-specific keys.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    MSAutoButtonRecommended = StringLoader.GetString("innerJMSAutoButtomRecommendedStrExp");
                }
                else
                {
                    MSAutoButtonRecommended = StringLoader.GetString("innerJMSAutoButtomRecommendedStr");
                }

                // One key for any count. nCount is only formatted in, for example 12 yields the
                // pattern filled with 12.
                MSTitle = string.Format(StringLoader.GetString("innerJMStitle"), nCount);
                MSDescription = StringLoader.GetString("innerJMSDesc");
                // The auto and manual button titles reuse the malware keys. Only the descriptions
                // and the continue text are junk-specific.
                MSAutoButtonTitle = StringLoader.GetString("innerMSAutoButtonTitle");

                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    MSAutoButtonDescription = StringLoader.GetString("innerJMSAutoButtonDescExp");
                }
                else
                {
                    MSAutoButtonDescription = StringLoader.GetString("innerJMSAutoButtonDesc");
                }

                MSManualButtonTitle = StringLoader.GetString("innerMSManualButtonTitle");
                MSManualButtonDescription = StringLoader.GetString("innerMSManualButtonDesc");

                MSContinue = StringLoader.GetString("innerJMSContinue");

                MSImage = "../Resources/JunkPrivacyColorImg.png";
                #endregion

                #region DeepScan Section
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    // As in LoadMalware, a count greater than 1 selects the plural key and 1 or 0
                    // selects the singular one. For nCount 2 on an active license, innerJDSTitle
                    // is used.
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerJDSTitleExp") : StringLoader.GetString("innerDSTitleExp1"), nCount);
                    DSDescription = StringLoader.GetString("innerJDSDescriptionExp");
                    DSUpgradeToPro = StringLoader.GetString("innerDSUpgradeToPro");
                }
                else
                {
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerJDSTitle") : StringLoader.GetString("innerJDSTitle1"), nCount);
                    DSDescription = StringLoader.GetString("innerJDSDescription");
                    DSUpgradeToPro = StringLoader.GetString("innerDSUpgradeToPro1");
                }

                // Fixed color literal for the junk deep-scan title, distinct from the malware and
                // registry literals.
                DSTitleColor = "#79A5F1";
                DSTableTitle = StringLoader.GetString("innerJDSTableTitle");

                DSContinue = StringLoader.GetString("innerJDSContinue");
                #endregion

                #region Clean Section
                // CSTitle is set before the expiry branch and CSDescription after it. The order
                // does not matter because the properties are independent.
                CSTitle = StringLoader.GetString("innerJCSTitle");
                
                // The upgrade keys are shared with LoadMalware, with no suffix when expired and
                // suffix 1 when active. The waiting text uses junk keys.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    CSWatiForProcess = StringLoader.GetString("innerJCSWatiForProcessInExp");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro");
                }
                else
                {
                    CSWatiForProcess = StringLoader.GetString("innerJCSWatiForProcess");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro1");
                }

                // The description, status, stop text, image and ring color are all fixed for junk
                // cleaning. Only the waiting text and upgrade text follow expiry.
                CSDescription = StringLoader.GetString("innerJCSDescription");
                CSProcessStatus = StringLoader.GetString("innerJCSProcessStatus");
                CSStop = StringLoader.GetString("innerJCSStop");
                CSImage = "../Resources/JCleanColorImg.png";
                CSProgressRing = "#FB7B91";
                #endregion

                #region FinalSection
                // The expired branch reuses the malware key for FSActivateFullVersion but junk
                // keys for everything else. Both branches also set FSRecomendation here.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    FSTitle = StringLoader.GetString("innerJFSTitleExp");
                    FSDescription = StringLoader.GetString("innerJFSDescriptionExp");
                    FSActivateFullVersion = StringLoader.GetString("innerFSActivateFullVersionExp");
                    FSProFeatureTitle = StringLoader.GetString("innerJFSProFeatureTitleExp");
                    FSRecomendation = StringLoader.GetString("innerJFSRecomendationInExp");
                }
                else
                {
                    FSTitle = StringLoader.GetString("innerJFSTitle");
                    FSDescription = StringLoader.GetString("innerJFSDescription");
                    FSActivateFullVersion = StringLoader.GetString("innerJFSActivateFullVersion");
                    FSProFeatureTitle = StringLoader.GetString("innerJFSProFeatureTitle");
                    FSRecomendation = StringLoader.GetString("innerJFSRecomendation");
                }

                FSProFeature1 = StringLoader.GetString("innerFSProFeature1");
                FSProFeature2 = StringLoader.GetString("innerFSProFeature2");
                FSProFeature3 = StringLoader.GetString("innerFSProFeature3");
                FSProFeature4 = StringLoader.GetString("innerFSProFeature4");
                FSProFeature5 = StringLoader.GetString("innerFSProFeature5");
                FSProFeature6 = StringLoader.GetString("innerFSProFeature6");
                FSContinue = StringLoader.GetString("innerJFSContinue");

                // Same discount rule as LoadMalware, but the expired-license key is
                // innerJFSUpgradeToPro1, and the no-discount key is innerFSUpgradeToPro2.
                IsShowDiscount = ((int)(App.oAPPDiscount.AppDiscount) != 0);
                if (IsShowDiscount)
                {
                    if (GlobalObjects.LicManager.regDetails.IsExprired)
                    {
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerJFSUpgradeToPro1"), (int)(App.oAPPDiscount.AppDiscount));
                    }
                    else
                    {
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerFSUpgradeToPro"), (int)(App.oAPPDiscount.AppDiscount));
                    }
                    DealText = StringLoader.GetString("innerFSDiscount");
                }
                else
                {
                    // When the discount is zero, the upgrade text ignores expiry entirely and
                    // DealText becomes empty.
                    FSUpgradeToPro = StringLoader.GetString("innerFSUpgradeToPro2");
                    DealText = "";
                }

                CancelRestart = StringLoader.GetString("innerFSCancelRestart");
                RestartNow = string.Format(StringLoader.GetString("innerFSRestartNow"), "Registry Cleaner");
                // The final image differs from the malware loader, but CancelRestart and
                // RestartNow are built from the same keys and literal.
                FSImage = "../Resources/JpFinalScreenRC.png";
                #endregion
                
                // As in LoadMalware, this runs last and replaces the expiry-based texts with junk
                // NoTrial keys when IsTrialVersion is false.
                if (!IsTrialVersion)
                {
                    MSDescription = StringLoader.GetString("innerJMSDescriptionNoTrial");
                    MSAutoButtonDescription = StringLoader.GetString("innerJMSAutoButtonDescNoTrial");
                    MSManualButtonDescription = StringLoader.GetString("innerJMSManualButtonDescNoTrial");
                    CSDescription = StringLoader.GetString("innerJCSDescriptionNoTrial");
                    CSWatiForProcess = StringLoader.GetString("innerJCSWatiForProcessNoTrial");
                    FSTitle = StringLoader.GetString("innerJFSTitleNoTrial");

                    // The phone display status chooses between the NoTrial and NoTrialAlts final
                    // descriptions, as in the other loaders.
                    if (GlobalObjects.GetPhoneDisplayStatus())
                    {
                        FSDescription = StringLoader.GetString("innerJFSDescriptionNoTrial");
                    }
                    else
                    {
                        FSDescription = StringLoader.GetString("innerJFSDescriptionNoTrialAlts");
                    }

                    FSProFeatureTitle = StringLoader.GetString("innerJFSProFeatureTitleNoTrial");
                    FSActivateFullVersion = "";
                }

                // Reached only when nothing above threw. This flag marks that the junk-privacy
                // text is fully loaded.
                IsGifStart = true;
            }
            catch (Exception _Excep)
            {
                // The logged location names this loader, so failures here can be told apart from
                // the malware and registry loaders in the log.
                GlobalObjects.AppLogger.LogException("Window->WindowManualCleanModel->LoadJunkPrivacy()", _Excep);
            }
        }

        /// <summary>
        /// Fills the four sections for invalid registry entries using keys mostly prefixed innerIR.
        /// Unlike the other loaders, it makes the choice title count-aware too, and its no-trial
        /// block also overrides CSTitle.
        /// </summary>
        public void LoadInvalidRegistry(int nCount)
        {
            try
            {
                #region InvalidRegistry Section Details

                TitleHeader = StringLoader.GetString("UpdateRegistryString");
                InportantInfoDesc = StringLoader.GetString("innerIRDesc");

                // The recommended label and the auto-button description are chosen together in one
                // expiry check, before the title is set.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    MSAutoButtonRecommended = StringLoader.GetString("innerIRMSAutoButtomRecommendedStrExp");
                    MSAutoButtonDescription = StringLoader.GetString("innerIRMSAutoButtonDescExp");
                }
                else
                {
                    MSAutoButtonRecommended = StringLoader.GetString("innerIRMSAutoButtomRecommendedStr");
                    MSAutoButtonDescription = StringLoader.GetString("innerIRMSAutoButtonDesc");
                }

                // The choice title picks a singular or plural key by count. nCount 4 selects
                // innerIRMStitle, while 1 or 0 selects innerIRMStitle1, and the count is then
                // formatted in.
                MSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerIRMStitle") : StringLoader.GetString("innerIRMStitle1"), nCount);
                MSDescription = StringLoader.GetString("innerIRMSDesc");
                // Both button titles use registry-specific keys, unlike the other loaders, which
                // share the malware titles.
                MSAutoButtonTitle = StringLoader.GetString("innerIRMSAutoButtonTitle");
                MSManualButtonTitle = StringLoader.GetString("innerIRMSManualButtonTitle");
                MSManualButtonDescription = StringLoader.GetString("innerIRMSManualButtonDesc");

                MSContinue = StringLoader.GetString("innerIRMSContinue");

                MSImage = "../Resources/IRColorImg.png";
                #endregion

                #region DeepScan Section
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerIRDSTitleExp") : StringLoader.GetString("innerIRDSTitle"), nCount);
                    DSUpgradeToPro = StringLoader.GetString("innerIRDSUpgradeToPro");
                }
                else
                {
                    DSTitle = string.Format((nCount > 1) ? StringLoader.GetString("innerIRDSTitle") : StringLoader.GetString("innerIRDSTitle1"), nCount);
                    DSUpgradeToPro = StringLoader.GetString("innerIRDSUpgradeToPro1");
                }

                // Fixed color literal for the registry deep-scan title.
                DSTitleColor = "#F8BD69";
                DSDescription = StringLoader.GetString("innerIRDSDescription");
                DSTableTitle = StringLoader.GetString("innerIRDSTableTitle");

                DSContinue = StringLoader.GetString("innerIRDSContinue");
                #endregion

                #region Clean Section
                // Expiry picks the waiting text and the upgrade key. This loader uses upgrade
                // suffixes 1 and 2, not the empty suffix and 1 used by the other loaders.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    CSWatiForProcess = StringLoader.GetString("innerIRCSWatiForProcessInExp");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro1");
                }
                else
                {
                    CSWatiForProcess = StringLoader.GetString("innerIRCSWatiForProcess");
                    CSUpgradeToPro = StringLoader.GetString("innerCSUpgradeToPro2");
                }

                // CSTitle is set here for both trial states and replaced in the no-trial block
                // below when IsTrialVersion is false.
                CSTitle = StringLoader.GetString("innerIRCSTitle");
                CSDescription = StringLoader.GetString("innerIRCSDescription");
                CSProcessStatus = StringLoader.GetString("innerIRCSProcessStatus");
                CSStop = StringLoader.GetString("innerIRCSStop");
                CSImage = "../Resources/IRClean.png";
                CSProgressRing = "#FFF7C07E";
                #endregion

                #region FinalSection
                // The four final headings follow expiry using registry keys. Some of them are
                // replaced again further down.
                if (GlobalObjects.LicManager.regDetails.IsExprired)
                {
                    FSTitle = StringLoader.GetString("innerIRFSTitleExp");
                    FSDescription = StringLoader.GetString("innerIRFSDescriptionExp");
                    FSActivateFullVersion = StringLoader.GetString("innerIRFSActivateFullVersionExp");
                    FSProFeatureTitle = StringLoader.GetString("innerIRFSProFeatureTitleExp");
                }
                else
                {
                    FSTitle = StringLoader.GetString("innerIRFSTitle");
                    FSDescription = StringLoader.GetString("innerIRFSDescription");
                    FSActivateFullVersion = StringLoader.GetString("innerIRFSActivateFullVersion");
                    FSProFeatureTitle = StringLoader.GetString("innerIRFSProFeatureTitle");
                }

                FSDescription = StringLoader.GetString("innerIRFSDescription");
                // The recommendation reuses the junk-privacy key rather than a registry-specific
                // one. It is assigned regardless of expiry.
                FSRecomendation = StringLoader.GetString("innerJFSRecomendation");
                FSProFeature1 = StringLoader.GetString("innerFSProFeature1");
                FSProFeature2 = StringLoader.GetString("innerFSProFeature2");
                FSProFeature3 = StringLoader.GetString("innerFSProFeature3");
                FSProFeature4 = StringLoader.GetString("innerFSProFeature4");
                FSProFeature5 = StringLoader.GetString("innerFSProFeature5");
                FSProFeature6 = StringLoader.GetString("innerFSProFeature6");
                FSContinue = StringLoader.GetString("innerIRFSContinue");

                // Discount handling matches LoadJunkPrivacy, with the same keys for the expired,
                // active and no-discount cases.
                IsShowDiscount = ((int)(App.oAPPDiscount.AppDiscount) != 0);
                if (IsShowDiscount)
                {
                    if (GlobalObjects.LicManager.regDetails.IsExprired)
                    {
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerJFSUpgradeToPro1"), (int)(App.oAPPDiscount.AppDiscount));
                    }
                    else
                    {
                        FSUpgradeToPro = string.Format(StringLoader.GetString("innerFSUpgradeToPro"), (int)(App.oAPPDiscount.AppDiscount));
                    }
                    DealText = StringLoader.GetString("innerFSDiscount");
                }
                else
                {
                    FSUpgradeToPro = StringLoader.GetString("innerFSUpgradeToPro2");
                    DealText = "";
                }

                CancelRestart = StringLoader.GetString("innerFSCancelRestart");
                // The restart prompt is built exactly as in the other two loaders. Only FSImage
                // below differs.
                RestartNow = string.Format(StringLoader.GetString("innerFSRestartNow"), "Registry Cleaner");
                FSImage = "../Resources/IRFinalScreenRC.png";
                #endregion

                // When IsTrialVersion is false, the registry NoTrial keys replace earlier values.
                // This block also replaces CSTitle, which the other loaders leave alone.
                if (!IsTrialVersion)
                {
                    MSDescription = StringLoader.GetString("innerIRMSDescriptionNoTrial");
                    MSAutoButtonDescription = StringLoader.GetString("innerIRMSAutoButtonDescNoTrial");
                    MSManualButtonDescription = StringLoader.GetString("innerIRMSManualButtonDescNoTrial");
                    CSTitle = StringLoader.GetString("innerIRCSTitleNoTrial");
                    CSDescription = StringLoader.GetString("innerIRCSDescriptionNoTrial");
                    CSWatiForProcess = StringLoader.GetString("innerIRCSWatiForProcessNoTrial");
                    FSTitle = StringLoader.GetString("innerIRFSTitleNoTrial");

                    // As elsewhere, GetPhoneDisplayStatus chooses between the NoTrial and
                    // NoTrialAlts final descriptions.
                    if (GlobalObjects.GetPhoneDisplayStatus())
                    {
                        FSDescription = StringLoader.GetString("innerIRFSDescriptionNoTrial");
                    }
                    else
                    {
                        FSDescription = StringLoader.GetString("innerIRFSDescriptionNoTrialAlts");
                    }

                    FSProFeatureTitle = StringLoader.GetString("innerIRFSProFeatureTitleNoTrial");
                    FSActivateFullVersion = "";
                }

                // Set only after the registry text is complete. On an exception it keeps its
                // earlier value.
                IsGifStart = true;
            }
            catch (Exception _Excep)
            {
                // Logs under this loader's name and swallows the exception. Partially updated text
                // remains bound.
                GlobalObjects.AppLogger.LogException("Window->WindowManualCleanModel->LoadInvalidRegistry()", _Excep);
            }
        }

        #endregion
    }
}
