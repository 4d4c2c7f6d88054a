/*
 * Holds the values an about screen binds to: a registration flag, database version, subscription
 * status, version description, validity text and date, and an image source string. Each setter
 * raises change notification so bound views refresh. The constructor sets only ImageSource and
 * leaves the rest at null or false for outside callers to fill. It chooses ImageSource from the
 * current language's short abbreviation when one exists, and otherwise from a fixed looked-up
 * string.
 */
using System;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.UC
{
    public class AboutUsModel : BaseNotifyViewModel
    {
        private bool _IsRegisterVersion;
        /// <summary>
        /// The whole body sits in one try, so an exception from the settings chain is logged, not
        /// thrown, and ImageSource then stays null. A null GENERAL_SETTINGS or CurrentLanguage is
        /// one such case.
        /// </summary>
        public AboutUsModel()
        {
            try
            {
                // A null or empty abbreviation goes to the fallback branch, so ToLower is only
                // ever called on non-empty text.
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv))
                {
                    // The abbreviation is lowercased with the current culture before it is
                    // formatted into the looked-up pattern. For example, "EN" is inserted as "en".
                    ImageSource = string.Format(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C72C),
                        GlobalObjects.GENERAL_SETTINGS.CurrentLanguage.ShortNameAbv.ToLower());
                }
                else
                {
                    ImageSource = JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C79E);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C80E), ex);
            }
        }
        public bool IsRegisterVersion
        {
            get
            {
                return this._IsRegisterVersion;
            }

            // Like every setter in this class, it has no equality check, so assigning the same
            // value again still raises a notification.
            set
            {
                this._IsRegisterVersion = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C846));
            }
        }

        private string _Database_Version;
        public string Database_Version
        {
            get
            {
                return this._Database_Version;
            }

            set
            {
                this._Database_Version = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C86C));
            }
        }

        private string _SubscriptionStatus;
        public string SubscriptionStatus
        {
            get
            {
                return this._SubscriptionStatus;
            }

            set
            {
                this._SubscriptionStatus = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C890));
            }
        }

        private string _Current_Version_Desc;
        public string Current_Version_Desc
        {
            get
            {
                return this._Current_Version_Desc;
            }

            set
            {
                this._Current_Version_Desc = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C8B8));
            }
        }

        private string _ValidTill;
        public string ValidTill
        {
            get
            {
                return this._ValidTill;
            }

            set
            {
                this._ValidTill = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C8E4));
            }
        }

        private string _ValidTillDate;
        public string ValidTillDate
        {
            get
            {
                return this._ValidTillDate;
            }

            set
            {
                this._ValidTillDate = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C8FA));
            }
        }

        private string _ImageSource;
        public string ImageSource
        {
            get
            {
                return this._ImageSource;
            }

            set
            {
                this._ImageSource = value;
                this.OnPropertyChanged(JOVeF9ieGdOoZdieyk5M.nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(0x2C918));
            }
        }
    }
}
