/*
 * Holds the state that a cleaning screen binds to: a current-action text, a cancel-enable flag,
 * and four AppSectionModel sections for drivers, malware, junk/privacy and registry. The
 * constructor builds the sections one after another through the Init methods. Each Init method
 * creates a fresh AppSectionModel and fills its heading, image, count, colour, item text, status,
 * title and description. ResetCleanStatus later rewrites only the count, colour, item text, status
 * and running flag of the sections that already exist, and it does so on the application
 * dispatcher. Heading, image, title and description keep their construction-time values.
 * Exceptions are logged and not rethrown.
 */
using System;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using Obfuscation;
using System.Windows;
using JALVEMEX.UIClasses;
using System.Windows.Controls;
using System.Windows.Interop;


namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Derives from BaseNotifyViewModel, so CurrentAction and IsEnableCancelClean raise
    /// OnPropertyChanged when they are assigned. The four section properties do not raise it, so
    /// replacing a section object after the view has bound to it sends no change notice from this
    /// class.
    /// </summary>
    public class CleaningModel : BaseNotifyViewModel
    {
          #region ScanModel
        /// <summary>
        /// Every value assigned here is passed through UIGlobalObjects.ShortenText before it is
        /// stored. Only the passed result is stored and raised, so a reader may see a different
        /// value from the one that was set.
        /// </summary>
        public string CurrentAction
        {
            get { return m_CurrentAction; }
            set
            {
                m_CurrentAction = UIGlobalObjects.ShortenText(value); OnPropertyChanged("CurrentAction");
            }
        }
        /// <summary>
        /// ResetCleanStatus sets this back to true as the last step of a reset. Nothing in this
        /// class sets it to false.
        /// </summary>
        public bool IsEnableCancelClean
        {
            get { return m_IsEnableCancelClean; }
            set { m_IsEnableCancelClean = value; OnPropertyChanged("IsEnableCancelClean"); }
        }
        /// <summary>
        /// Builds the sections in the order driver, malware, junk/privacy, registry. Each Init
        /// method has its own try/catch, so one failure leaves only that section null (or partly
        /// filled) while the remaining sections are still built. The outer catch sees only
        /// exceptions that escape those methods.
        /// </summary>
        public CleaningModel()
        {
            try
            {
                this.InitDriverSection();
                this.InitMalwareSection();
                this.InitJunkPrivacySection();
                this.InitRegistrySection();
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("CleaningModel:CleaningModel()1" , err);
            }
        }
        /// <summary>
        /// Runs the whole reset inside a delegate handed to cUIThread.UIThread with
        /// Application.Current's dispatcher, so the bound properties change on the dispatcher's
        /// thread. It needs the Init methods to have built all four sections first: a section left
        /// null makes the delegate throw at its first member access.
        /// </summary>
        public void ResetCleanStatus()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // After CurrentAction, each section gets the same five assignments in the same
                    // order as the Init methods: count, count colour, item text, scan status, and
                    // IsScanRunning set to false.
                    CurrentAction = StringLoader.GetString(StringDecoder.Decode(1635130803 ^ 1635183893));
                    // ItemCount (like ResourceImage in the Init methods) takes the decoded value
                    // directly. ItemText and ScanStatus instead look their text up through
                    // StringLoader.GetString.
                    this.oDriver.ItemCount = StringDecoder.Decode(266771510 >> 3 ^ 33348318);
                    // The decoded value goes through cUIConverters.ToSolidColorBrush, so
                    // ItemCountColor holds a brush, not text.
                    this.oDriver.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(286724021 ^ 286760341));
                    this.oDriver.ItemText = StringLoader.GetString(StringDecoder.Decode(1146926593 ^ 1146988761));
                    this.oDriver.ScanStatus = StringLoader.GetString(StringDecoder.Decode(294474635 ^ 294416923));
                    this.oDriver.IsScanRunning = false;
                    this.oMalware.ItemCount = StringDecoder.Decode(47071511 ^ 47073359);
                    this.oMalware.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(-2095120775 ^ -2095158183));
                    this.oMalware.ItemText = StringLoader.GetString(StringDecoder.Decode(1370993802 ^ 1370920452));
                    this.oMalware.ScanStatus = StringLoader.GetString(StringDecoder.Decode(-916910999 ^ -916967943));
                    this.oMalware.IsScanRunning = false;
                    this.oJunkPrivacy.ItemCount = StringDecoder.Decode(179530109 ^ 179527717);
                    this.oJunkPrivacy.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(1549082414 ^ 1549110542));
                    this.oJunkPrivacy.ItemText = StringLoader.GetString(StringDecoder.Decode(1433142554 ^ 1433216916));
                    this.oJunkPrivacy.ScanStatus = StringLoader.GetString(StringDecoder.Decode(1635130803 ^ 1635204131));
                    this.oJunkPrivacy.IsScanRunning = false;
                    this.oRegistry.ItemCount = StringDecoder.Decode(-1731807342 ^ -1731805494);
                    this.oRegistry.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(-990253926 ^ -990282054));
                    this.oRegistry.ItemText = StringLoader.GetString(StringDecoder.Decode(1841781625 ^ -1808092488 ^ -100873393));
                    this.oRegistry.ScanStatus = StringLoader.GetString(StringDecoder.Decode(-643000487 << 6 ^ 1797584848));
                    this.oRegistry.IsScanRunning = false;
                    // Re-enabled inside the same delegate, after all four sections have been
                    // reset.
                    IsEnableCancelClean = true;
                });
            }
            catch (Exception err)
            {
                // Only logs. Any fields assigned before the failure keep their new values, and the
                // rest keep their old ones.
                GlobalObjects.AppLogger.LogException("CleaningModel:ResetCleanStatus()" , err);
            }
        }
        #endregion

        #region Local Members

        /// <summary>
        /// Backing store for CurrentAction; it holds the value after ShortenText, not the raw
        /// input.
        /// </summary>
        string m_CurrentAction;
        bool m_IsEnableCancelClean;
        /// <summary>
        /// Backing fields for the four sections. Each stays null until its Init method creates the
        /// object.
        /// </summary>
        JALVEMEX.Model.Common.AppSectionModel _oDriver;
        JALVEMEX.Model.Common.AppSectionModel _oMalware;
        JALVEMEX.Model.Common.AppSectionModel _oJunkPrivacy;
        JALVEMEX.Model.Common.AppSectionModel _oRegistry;

        #endregion

        #region Public Members

        /// <summary>
        /// Plain setter with no change notification. InitDriverSection assigns it and
        /// ResetCleanStatus reads it.
        /// </summary>
        public JALVEMEX.Model.Common.AppSectionModel oDriver
        {
            get { return _oDriver; }
            set
            {
                _oDriver = value;
            }
        }
        /// <summary>
        /// Same pattern as oDriver, for the malware section.
        /// </summary>
        public JALVEMEX.Model.Common.AppSectionModel oMalware
        {
            get { return _oMalware; }
            set
            {
                _oMalware = value;
            }
        }
        /// <summary>
        /// Same pattern as oDriver, for the junk/privacy section.
        /// </summary>
        public JALVEMEX.Model.Common.AppSectionModel oJunkPrivacy
        {
            get { return _oJunkPrivacy; }
            set
            {
                _oJunkPrivacy = value;
            }
        }
        /// <summary>
        /// Same pattern as oDriver, for the registry section.
        /// </summary>
        public JALVEMEX.Model.Common.AppSectionModel oRegistry
        {
            get { return _oRegistry; }
            set
            {
                _oRegistry = value;
            }
        }
        #endregion
        #region Private Members 

        /// <summary>
        /// Replaces oDriver with a new AppSectionModel on every call. A binding that still holds
        /// the old instance will not see later writes made through oDriver.
        /// </summary>
        private void InitDriverSection()
        {
            try
            {
                oDriver = new JALVEMEX.Model.Common.AppSectionModel();
                // Heading, ItemText, ScanStatus, Title and Desctiption are looked up through
                // StringLoader.GetString. ResourceImage and ItemCount take the decoded value as it
                // is.
                oDriver.Heading = StringLoader.GetString(StringDecoder.Decode(-1372644214 ^ -1372740290));
                oDriver.ResourceImage = StringDecoder.Decode(986170556 ^ 986021216);
                oDriver.ItemCount = StringDecoder.Decode(845509717 ^ 845511949);
                oDriver.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(-1692958995 << 3 ^ -658807480));
                oDriver.ItemText = StringLoader.GetString(StringDecoder.Decode(986170556 ^ 986110564));
                oDriver.ScanStatus = StringLoader.GetString(StringDecoder.Decode(849390152 ^ 849447896));
                oDriver.Title = StringLoader.GetString(StringDecoder.Decode(-1946981726 ^ -1947082874));
                oDriver.Desctiption = StringLoader.GetString(StringDecoder.Decode(-1372644214 ^ -1372739890));
                oDriver.IsScanRunning = false;
                oDriver.ButtonContent = "";

            }
            catch (Exception err)
            {
                // Logs and returns. oDriver is left null if construction failed, or partly filled
                // if a later assignment threw.
                GlobalObjects.AppLogger.LogException("CleaningModel:publicCleaningModel()" , err);
            }
        }
        /// <summary>
        /// Same steps as InitDriverSection, applied to oMalware.
        /// </summary>
        private void InitMalwareSection()
        {
            try
            {
                oMalware = new JALVEMEX.Model.Common.AppSectionModel();
                oMalware.Heading = StringLoader.GetString(StringDecoder.Decode(259046685 ^ 259174131));
                oMalware.ResourceImage = StringDecoder.Decode(-1207399396 ^ -1207290204);
                oMalware.ItemCount = StringDecoder.Decode(858722969 ^ 858725313);
                // This argument expression is identical to the one on the registry section's
                // colour line, so both sections start with the same count colour.
                oMalware.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(1640961154 ^ 1640990370));
                oMalware.ItemText = StringLoader.GetString(StringDecoder.Decode(-2064819938 << 2 ^ 330581750));
                oMalware.ScanStatus = StringLoader.GetString(StringDecoder.Decode(629033753 ^ 629107337));
                oMalware.Title = StringLoader.GetString(StringDecoder.Decode(707680882 ^ 707587926));
                oMalware.Desctiption = StringLoader.GetString(StringDecoder.Decode(47071511 ^ 46987831));
                oMalware.IsScanRunning = false;
                oMalware.ButtonContent = "";
            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("CleaningModel:publicCleaningModel()" , err);
            }
        }
        /// <summary>
        /// Same steps as InitDriverSection, applied to oJunkPrivacy.
        /// </summary>
        private void InitJunkPrivacySection()
        {
            try
            {
                oJunkPrivacy = new JALVEMEX.Model.Common.AppSectionModel();
                oJunkPrivacy.Heading = StringLoader.GetString(StringDecoder.Decode(899669098 ^ 899532988));
                oJunkPrivacy.ResourceImage = StringDecoder.Decode(1549082414 ^ 1549247670);
                oJunkPrivacy.ItemCount = StringDecoder.Decode(-1991749168 ^ -1991747448);
                oJunkPrivacy.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(-418424767 ^ -418395551));
                oJunkPrivacy.ItemText = StringLoader.GetString(StringDecoder.Decode(1436263669 << 4 ^ 1505455582));
                oJunkPrivacy.ScanStatus = StringLoader.GetString(StringDecoder.Decode(1229978804 ^ 1229905188));
                oJunkPrivacy.Title = StringLoader.GetString(StringDecoder.Decode(71668496 ^ 1421187247 ^ 1358085787));
                oJunkPrivacy.Desctiption = StringLoader.GetString(StringDecoder.Decode(-657452985 ^ -657281971));
                oJunkPrivacy.IsScanRunning = false;
                oJunkPrivacy.ButtonContent = "";

            }
            catch (Exception err)
            {
                GlobalObjects.AppLogger.LogException("CleaningModel:publicCleaningModel()" , err);
            }
        }
        /// <summary>
        /// Same steps as InitDriverSection, applied to oRegistry, the last section the constructor
        /// builds.
        /// </summary>
        private void InitRegistrySection()
        {
            try
            {
                oRegistry = new JALVEMEX.Model.Common.AppSectionModel();
                oRegistry.Heading = StringLoader.GetString(StringDecoder.Decode(1370993802 ^ 1370818590));
                oRegistry.ResourceImage = StringDecoder.Decode(517851197 ^ 517807233);
                oRegistry.ItemCount = StringDecoder.Decode(-348419418 ^ -348421122);
                oRegistry.ItemCountColor = cUIConverters.ToSolidColorBrush(StringDecoder.Decode(1640961154 ^ 1640990370));
                oRegistry.ItemText = StringLoader.GetString(StringDecoder.Decode(-873524237 << 5 ^ 2112052462));
                oRegistry.ScanStatus = StringLoader.GetString(StringDecoder.Decode(179530109 ^ 179456237));
                oRegistry.Title = StringLoader.GetString(StringDecoder.Decode(-435445131 ^ -435611823));
                oRegistry.Desctiption = StringLoader.GetString(StringDecoder.Decode(-1211024094 ^ -1210875416));
                oRegistry.IsScanRunning = false;
                oRegistry.ButtonContent = "";

            }
            catch (Exception err)
            {
                // On failure oRegistry may be null, and a later ResetCleanStatus would then stop
                // at its first oRegistry access.
                GlobalObjects.AppLogger.LogException("CleaningModel:publicCleaningModel()" , err);
            }

        }
        #endregion
    }
}
