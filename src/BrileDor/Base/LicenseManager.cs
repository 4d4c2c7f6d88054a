/*
 * Keeps an application's licence record in the Windows registry as one serialized binary value.
 * RegDetails holds the record, and its day-count properties are recalculated from the current
 * clock against the install date, register date and validity. LicenseManager builds its registry
 * key names in the constructor, and every key getter and value accessor depends on those names.
 * GetActivationDetailsFromReg loads the record, demotes it if it has expired, or replaces it when
 * it is missing or unreadable. SetActivationDetailsFromReg writes it back, and
 * SetDetailForUninstaller copies two 0/1 flags into separate registry values.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using BrileDor.Utility;

namespace BrileDor.Base
{
    /// <summary>
    /// Serializable because the whole object is turned into a byte array and stored as one binary
    /// registry value. Every backing field, including the cached day counts below, goes into that
    /// blob.
    /// </summary>
    [Serializable()]
    public class RegDetails
    {
        /// <summary>
        /// A new record starts as Trial, and every status-based getter below keys off this field.
        /// </summary>
        private eRegStats m_eRegistered = eRegStats.Trial;
        public eRegStats RegStatus { get { return this.m_eRegistered; } set { this.m_eRegistered = value; } }
        private bool m_bIsRegistered;
        /// <summary>
        /// The result comes only from RegStatus, so assigning this property does not change what it
        /// returns.
        /// </summary>
        public bool IsRegistered { get { return RegStatus == eRegStats.Registered; } set { this.m_bIsRegistered = value; } }
        private bool m_bIsExprired;
        /// <summary>
        /// True for both SubscriptionExpired and TrialExpired, so the two expiry paths report the
        /// same way.
        /// </summary>
        public bool IsExprired { get { return RegStatus == eRegStats.SubscriptionExpired || RegStatus == eRegStats.TrialExpired; } set { this.m_bIsExprired = value; } }

        //------------ Installation Date/Days ---------------------//
        private int m_iDaysInstalled = 0;
        /// <summary>
        /// Uses TimeSpan.Days, which truncates, so 10.6 days after install gives 10. Each read
        /// stores the result in the backing field. While InstallDate is DateTime.MinValue, the last
        /// stored or assigned value is returned unchanged.
        /// </summary>
        public int DaysInstalled
        {
            get
            {
                if (this.InstallDate != DateTime.MinValue)
                {
                    this.m_iDaysInstalled = (System.DateTime.Now).Subtract(this.InstallDate).Days;
                }
                return this.m_iDaysInstalled;
            }
            set
            {
                this.m_iDaysInstalled = value;
            }
        }
        //------------ Register Date/Days ---------------------//
        private int m_iDaysRegistered = 0;
        /// <summary>
        /// Recalculated only for Registered records with a set RegisterDate. Convert.ToInt32 rounds
        /// TotalDays to the nearest whole number, so 10.6 days gives 11, unlike DaysInstalled. In
        /// every other state the cached or assigned value is returned.
        /// </summary>
        public int DaysRegistered
        {
            get
            {
                if (RegStatus == eRegStats.Registered && this.RegisterDate != DateTime.MinValue)
                {
                    this.m_iDaysRegistered = Convert.ToInt32((System.DateTime.Now).Subtract(this.RegisterDate).TotalDays);
                }
                return this.m_iDaysRegistered;
            }
            set
            {
                this.m_iDaysRegistered = value;
            }
        }

        //------------ Remaining Days ---------------------//
        private int m_iDaysRemaining = 0;
        /// <summary>
        /// Validity minus the rounded days since registration. With Validity 365 and RegisterDate
        /// 370.4 days ago, the result is 365 - 370 = -5. Any result of 0 or less makes
        /// GetActivationDetailsFromReg demote a Registered record.
        /// </summary>
        public int DaysRemaining
        {
            get
            {
                if (RegStatus == eRegStats.Registered || RegStatus == eRegStats.SubscriptionExpired)
                {
                    if (this.RegisterDate != DateTime.MinValue)
                    {
                        this.m_iDaysRemaining = (this.Validity - Convert.ToInt32((System.DateTime.Now).Subtract(this.RegisterDate).TotalDays));
                    }
                }
                return this.m_iDaysRemaining;
            }
            set
            {
                this.m_iDaysRemaining = value;
            }
        }

        //------------ Expiry Date  ---------------------//
        private DateTime? m_dtExpired = null;
        /// <summary>
        /// When null, EffectiveExpiryDate falls back to ValidTill.
        /// </summary>
        public DateTime? DateExpired
        {
            get
            {
                return this.m_dtExpired;
            }
            set
            {
                this.m_dtExpired = value;
            }
        }

        //------------ Register Date  ---------------------//
        private DateTime m_dtRegister;
        public DateTime RegisterDate
        {
            get
            {
                return this.m_dtRegister;
            }
            set
            {
                this.m_dtRegister = value;
            }
        }

        //------------ Installation Date  ---------------------//
        private DateTime m_dtInstalled = new DateTime();
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, which the getters above treat as "not set".
        /// </summary>
        public DateTime InstallDate
        {
            get
            {
                return this.m_dtInstalled;
            }
            set
            {
                this.m_dtInstalled = value;
            }
        }

        private int m_iValidity;
        /// <summary>
        /// Length of the licence in days, counted from RegisterDate.
        /// </summary>
        public Int32 Validity { get { return this.m_iValidity; } set { this.m_iValidity = value; } }

        //------------ Expiry Date  ---------------------//
        public DateTime ValidTill
        {
            // If RegisterDate was never set it is MinValue, so the result is MinValue plus
            // Validity days.
            get
            {
                return this.RegisterDate.AddDays(Validity);
            }
        }

        //------------ Effective Expiry Date  ---------------------//
        public DateTime EffectiveExpiryDate
        {
            get
            {
                // An explicit DateExpired takes priority over the date computed from RegisterDate
                // and Validity.
                if (this.DateExpired != null) { return (DateTime)this.DateExpired; }
                return this.ValidTill;
            }
        }

        //------------ Days Expired  ---------------------//
        public int DaysExpired
        {
            get
            {
                var dtExpireDate = this.EffectiveExpiryDate;
                // Up to and including the expiry moment, the result is 0, never negative.
                if (DateTime.Now <= dtExpireDate)
                {
                    return 0;
                }
                // The cast truncates, so 2.9 days past expiry gives 2. Near the boundary this can
                // differ from DaysRemaining, which rounds. For example, 365.6 days after
                // registration with Validity 365 gives DaysRemaining -1 but DaysExpired 0.
                return (int)(System.DateTime.Now - dtExpireDate).TotalDays;
            }
        }

        //------------ Last Validity Checked Date  ---------------------//
        private DateTime? m_dtLastValidityChecked = null;
        public DateTime? LastValidityChecked
        {
            get
            {
                return this.m_dtLastValidityChecked;
            }
            set
            {
                this.m_dtLastValidityChecked = value;
            }
        }

        //------------ Activation Key  ---------------------//
        private string m_sActivationKey;
        public string ActivationKey
        {
            get
            {
                return this.m_sActivationKey;
            }
            set
            {
                this.m_sActivationKey = value;
            }
        }

        //------------ IsAlreadyPurchase  ---------------------//
        private bool m_blIsAlreadyPurchase = false;
        /// <summary>
        /// GetActivationDetailsFromReg resets this to false, along with the contact fields below,
        /// when it demotes an expired subscription.
        /// </summary>
        public bool IsAlreadyPurchase
        {
            get
            {
                return this.m_blIsAlreadyPurchase;
            }
            set
            {
                this.m_blIsAlreadyPurchase = value;
            }
        }

        //------------ UserEmail  ---------------------//
        private string m_sUserEmail;
        public string UserEmail
        {
            get
            {
                return this.m_sUserEmail;
            }
            set
            {
                this.m_sUserEmail = value;
            }
        }

        //------------ ZipCode  ---------------------//
        private string m_sZipCode;
        public string ZipCode
        {
            get
            {
                return this.m_sZipCode;
            }
            set
            {
                this.m_sZipCode = value;
            }
        }

        //------------ Country  ---------------------//
        private string m_sCountryName;
        public string CountryName
        {
            get
            {
                return this.m_sCountryName;
            }
            set
            {
                this.m_sCountryName = value;
            }
        }

        //------------ Country Code  ---------------------//
        private string m_sCountryCode;
        public string CountryCode
        {
            get
            {
                return this.m_sCountryCode;
            }
            set
            {
                this.m_sCountryCode = value;
            }
        }

        //------------ ThankYouPageURL  ---------------------//
        private string m_sThankYouPageURL;
        public string ThankYouPageURL
        {
            get
            {
                return this.m_sThankYouPageURL;
            }
            set
            {
                this.m_sThankYouPageURL = value;
            }
        }

        //------------ Purchase Date  ---------------------//
        private DateTime m_dtPurchase = new DateTime();
        /// <summary>
        /// Defaults to DateTime.MinValue. Nothing in this class reads it.
        /// </summary>
        public DateTime PurchaseDate
        {
            get
            {
                return this.m_dtPurchase;
            }
            set
            {
                this.m_dtPurchase = value;
            }
        }

        //------------ KeyType  ---------------------//
        private int m_iKeyType = 0;
        public int KeyType
        {
            get
            {
                return this.m_iKeyType;
            }
            set
            {
                this.m_iKeyType = value;
            }
        }

        //--------------- IsValidatePreRegister  ----------------------//
        private bool m_bIsValidatePreRegister = false;
        public bool IsValidatePreRegister
        {
            get
            {
                return this.m_bIsValidatePreRegister;
            }
            set
            {
                this.m_bIsValidatePreRegister = value;
            }
        }

        private bool m_bIsTrailClean = false;
        public bool IsTrailClean
        {
            get
            {
                return this.m_bIsTrailClean;
            }
            set
            {
                this.m_bIsTrailClean = value;
            }
        }

        //--------------- oLastScanSettings  ----------------------//
        private BrileDor.Settings.cLastScanSettings m_oLastScanSettings;
        /// <summary>
        /// Stored inside the same registry blob as the licence fields, so it is saved and loaded
        /// together with them.
        /// </summary>
        public BrileDor.Settings.cLastScanSettings oLastScanSettings
        {
            get
            {
                return this.m_oLastScanSettings;
            }
            set
            {
                this.m_oLastScanSettings = value;
            }
        }

        //--------------- lstLastScanResult  ----------------------//
        private List<ScanResult> m_lstLastScanResult;
        public List<ScanResult> lstLastScanResult
        {
            get
            {
                return this.m_lstLastScanResult;
            }
            set
            {
                this.m_lstLastScanResult = value;
            }
        }

        /// <summary>
        /// Tracked separately from RegStatus. None of the computed properties in this class read
        /// it.
        /// </summary>
        private eRegStats m_eOneTimeRegistered = eRegStats.Trial;
        public eRegStats OneTimeRegStatus { get { return this.m_eOneTimeRegistered; } set { this.m_eOneTimeRegistered = value; } }

        //------------ One Time Clean Activate Date  ---------------------//
        private DateTime m_dtOneTimeCleanActivateDate = new DateTime();
        public DateTime OneTimeCleanActivateDate
        {
            get
            {
                return this.m_dtOneTimeCleanActivateDate;
            }
            set
            {
                this.m_dtOneTimeCleanActivateDate = value;
            }
        }

    }

    /// <summary>
    /// Keeps the current RegDetails in memory and in step with one binary value under the common
    /// activation key.
    /// </summary>
    public class LicenseManager
    {
        #region Constructors

        /// <summary>
        /// The order matters. AdminSIDName must be complete before it is used as the hash key for
        /// _strEncKey, and _strRegValue is built from _strEncKey. Both key getters use
        /// _strRegValue.
        /// </summary>
        public LicenseManager()
        {
            try
            {
                
                // Every registry name here is produced by GlobalObjects.gfDecryptBytesForREG from
                // a numeric index. The same index must be used wherever the same name is needed.
                USER_ACTIVATION_RegName = GlobalObjects.gfDecryptBytesForREG(3059);
                AdminSIDName = GlobalObjects.gfDecryptBytesForREG(4319) 
                                        + GlobalObjects.gfDecryptBytesForREG(4337) 
                                        + GlobalObjects.gfDecryptBytesForREG(4347) 
                                        + GlobalObjects.gfDecryptBytesForREG(4363)
                                        + GlobalObjects.gfDecryptBytesForREG(2749)
                                        + GlobalObjects.gfDecryptBytesForREG(4477)
                                        + GlobalObjects.gfDecryptBytesForREG(4655)
                                        + GlobalObjects.gfDecryptBytesForREG(4553);

                // Combines two Hash16Encrypt results, company name and product description both
                // keyed by AdminSIDName, through a format string. The resulting key therefore
                // depends on both of those values.
                _strEncKey = string.Format(GlobalObjects.gfDecryptBytesForREG(4814)
                    , cEncryptDecrypt.Hash16Encrypt(GlobalObjects.GetCompanyName(), AdminSIDName)
                    , cEncryptDecrypt.Hash16Encrypt(GlobalObjects.GetProductNameDesc(), AdminSIDName));

                // Both GetUserActivationRegKey and GetCommonActivationRegKey add this value as the
                // final part of their key path.
                _strRegValue = GlobalObjects.gfDecryptBytesForREG(4336) + _strEncKey;
            }
            catch (Exception ex)
            {
                // The exception is only logged. Any field not yet assigned keeps its initial empty
                // string, so later key paths are built from incomplete parts.
                GlobalObjects.AppLogger.LogException(GlobalObjects.gfDecryptBytesForREG(4697), ex);
            }
        }

        #endregion

        /// <summary>
        /// The registry value name under which the serialized RegDetails is read and written.
        /// </summary>
        readonly string USER_ACTIVATION_RegName = "";
        string AdminSIDName = "";

        string _strEncKey = "";
        string _strRegValue = "";

        //Creates the key for local user
        public string GetUserActivationRegKey() { return string.Format(GlobalObjects.gfDecryptBytesForREG(738), GlobalObjects.gfDecryptBytesForREG(739), this._strRegValue); }
        //Creates the key for Admin User
        public string GetCommonActivationRegKey() { return string.Format(GlobalObjects.gfDecryptBytesForREG(3329), GlobalObjects.gfDecryptBytesForREG(3323), this._strRegValue); }
        //Gets the value of for the given key
        public T GetCommonActivationRegValue<T>(string ValueName, object defaultVal)
        {
            // Registry.GetValue returns null when the key itself is missing, and returns
            // defaultVal when only the value name is missing.
            var oVal = Microsoft.Win32.Registry.GetValue(GetCommonActivationRegKey(), ValueName, defaultVal);
            // A missing key gives default(T): null for byte[], 0 for int.
            if (oVal == null) { oVal = default(T); }
            // Convert.ChangeType passes a null through for reference types such as byte[].
            // Otherwise it converts the registry object to T.
            return (T)Convert.ChangeType(oVal, typeof(T));
        }
        //Set the value for common key
        public void SetCommonActivationRegValue<T>(string ValueName, T setVal, RegistryValueKind oKind) { Microsoft.Win32.Registry.SetValue(GetCommonActivationRegKey(), ValueName, setVal, oKind); }
        //Gets the value of for the given key
        public T GetUserActivationRegValue<T>(string ValueName, object defaultVal) { return (T)Convert.ChangeType(Microsoft.Win32.Registry.GetValue(GetUserActivationRegKey(), ValueName, defaultVal), typeof(T)); }
        //Set the value for local user
        public void SetUserActivationRegValue<T>(string ValueName, T setVal, RegistryValueKind oKind) { Microsoft.Win32.Registry.SetValue(GetUserActivationRegKey(), ValueName, setVal, oKind); }

        //Get or Set the registration details
        RegDetails _regDetails;
        /// <summary>
        /// Set by GetActivationDetailsFromReg and by every successful SetActivationDetailsFromReg.
        /// </summary>
        public RegDetails regDetails
        {
            get { return _regDetails; }
            set { _regDetails = value; }
        }

        //Get the GetActivationDetails
        public void GetActivationDetailsFromReg()
        {
            try
            {
                // Only the common key is used to decide whether a record exists.
                var oActivationValue = this.GetCommonActivationRegValue<byte[]>(USER_ACTIVATION_RegName, null);
                if (oActivationValue != null)
                {
                    try
                    {
                        // A corrupt blob, or one that fails the cast, throws here and lands in the
                        // inner catch, which replaces the record.
                        this.regDetails = (RegDetails)ControlExtensions.ByteArrayToObject(oActivationValue);
                        // Reading DaysRemaining recalculates it, so this check uses the current
                        // clock and not the value saved with the record.
                        if (this.regDetails.RegStatus == eRegStats.Registered && this.regDetails.DaysRemaining <= 0)
                        {
                            //Signature Expired
                            this.regDetails.RegStatus = eRegStats.SubscriptionExpired;
                            // Demotion also clears the purchase flag and contact details before
                            // the record is written back.
                            this.regDetails.IsAlreadyPurchase = false;
                            this.regDetails.UserEmail = "";
                            this.regDetails.ZipCode = "";
                            this.regDetails.CountryName = "";
                            this.regDetails.ThankYouPageURL = "";
                            // Writes the demoted record back, so the change persists for the next
                            // load.
                            this.SetActivationDetailsFromReg(this.regDetails);
                        }
                        else if (this.regDetails.RegStatus == eRegStats.Trial && GlobalObjects.PREREGISTEREDBUILD)
                        {
                            // In a pre-registered build, a stored Trial record is replaced by a
                            // fresh Registered one.
                            this.regDetails = CreateDummyForPreRegBuild();
                            this.SetActivationDetailsFromReg(this.regDetails);
                        }
                        // The uninstaller flags are refreshed on every successful load, even when
                        // the record did not change.
                        SetDetailForUninstaller(this.regDetails);
                    }
                    catch (Exception)
                    {
                        // An unreadable record is discarded and replaced by a fresh Trial record,
                        // or a Registered one in a pre-registered build.
                        this.regDetails = CreateDummyForPreRegBuild();
                        this.SetActivationDetailsFromReg(this.regDetails);
                    }
                }
                else
                {
                    // The value read from the user key is not used after this line. The common-key
                    // record is recreated either way.
                    oActivationValue = this.GetUserActivationRegValue<byte[]>(USER_ACTIVATION_RegName, null);
                    this.regDetails = CreateDummyForPreRegBuild();
                    this.SetActivationDetailsFromReg(this.regDetails);
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the inner try reach this point. In that case regDetails
                // may still be null.
                GlobalObjects.AppLogger.LogException(GlobalObjects.gfDecryptBytesForREG(4643), ex);
            }
        }

        /// <summary>
        /// Builds a fresh record that starts at the current time. The build flag decides between a
        /// 365-day Registered record and a Trial record.
        /// </summary>
        internal RegDetails CreateDummyForPreRegBuild()
        {
            RegDetails oRegDetails = null;
            if (GlobalObjects.PREREGISTEREDBUILD)
            {
                // Setting RegisterDate to now with Validity 365 makes DaysRemaining start at 365.
                oRegDetails = new RegDetails() {
                    RegStatus = eRegStats.Registered,
                    InstallDate = System.DateTime.Now,
                    RegisterDate = System.DateTime.Now,
                    ActivationKey = GlobalObjects.gfDecryptBytesForREG(2429),
                    Validity = 365
                };
            }
            else
            {
                //RegisteredDate - is not required as it is trial and restart of system creates an issue
                oRegDetails = new RegDetails() { RegStatus = eRegStats.Trial, InstallDate = System.DateTime.Now };
            }
            // The result is never null; one of the two branches always creates a record.
            return oRegDetails;
        }

        /// <summary>
        /// Writes to the registry, then refreshes the uninstaller flags, then updates the in-memory
        /// record. Returns true only when all three steps succeed.
        /// </summary>
        public bool SetActivationDetailsFromReg(RegDetails oDetails)
        {
            bool blSaved = false;
            try
            {
                // A null record is rejected before anything is written, and the current regDetails
                // stays as it is.
                if (oDetails == null) { return false; }
                var byteText = ControlExtensions.ObjectToByteArray(oDetails);

                // RegistryValueKind.Binary matches the byte[] that GetActivationDetailsFromReg
                // reads back.
                this.SetCommonActivationRegValue(USER_ACTIVATION_RegName, byteText, RegistryValueKind.Binary);

                this.SetDetailForUninstaller(oDetails);
                // Assigned only after the registry write succeeds, so a failed save leaves the
                // previous in-memory record in place.
                this.regDetails = oDetails;

                blSaved = true;
            }
            catch (System.Exception ex)
            {
                GlobalObjects.AppLogger.LogException(GlobalObjects.gfDecryptBytesForREG(1838), ex);
            }
            return blSaved;
        }

        /// <summary>
        /// A null record is ignored and nothing is written.
        /// </summary>
        public void SetDetailForUninstaller(RegDetails oDetails)
        {
            if (oDetails != null)
            {
                // Stores 1 only when RegStatus is Registered, otherwise 0.
                GlobalObjects.SetCommonRegValue<int>(GlobalObjects.gfDecryptBytesForREG(3372), oDetails.IsRegistered ? 1 : 0, RegistryValueKind.DWord);
                // Stores 1 for SubscriptionExpired or TrialExpired, otherwise 0.
                GlobalObjects.SetCommonRegValue<int>(GlobalObjects.gfDecryptBytesForREG(3082), oDetails.IsExprired ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
