/*
 * View model for an upgrade prompt window whose bindable text and flags are filled once in the
 * constructor, each setter raising a change notification for the view. The values come from the
 * app discount, the last scan details and the license registration status, which picks one of two
 * sets of localized strings. AcceptCommand records where the nag came from, calls
 * BuyNowWithCloseClicked and then opens the main app on the Overview screen. Exceptions in the
 * constructor or the command are logged and swallowed, so the window can still open with some
 * properties left unset.
 */
using System;
using System.Text;
using System.Windows.Input;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using JALVEMEX.UIClasses;
using System.Windows.Controls;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowUpgradeInfoViewModel : cBaseWindowModel
    {
        /// <summary>
        /// The constructor sets this to false, and nothing else here changes it.
        /// </summary>
        bool _bIsImgShield;
        public bool bIsImgShield
        {
            get
            {
                return _bIsImgShield;
            }
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged("bIsImgShield");
            }
        }

        /// <summary>
        /// This holds whatever integer TotalPercent gives, cast directly, so a number with no named
        /// member in the enum is still accepted.
        /// </summary>
        cUIEnum.eScanCompletedlevel _eFinalLevel;
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get
            {
                return _eFinalLevel;
            }
            set
            {
                _eFinalLevel = value;
                OnPropertyChanged("EFinalLevel");
            }
        }

        string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        string _DiscountDescription;
        public string DiscountDescription
        {
            get
            {
                return _DiscountDescription;
            }
            set
            {
                _DiscountDescription = value;
                OnPropertyChanged("DiscountDescription");
            }
        }

        string _UpgradeNow;
        public string UpgradeNow
        {
            get
            {
                return _UpgradeNow;
            }
            set
            {
                _UpgradeNow = value;
                OnPropertyChanged("UpgradeNow");
            }
        }

        string _UpgradeInfoDesc;
        public string UpgradeInfoDesc
        {
            get
            {
                return _UpgradeInfoDesc;
            }
            set
            {
                _UpgradeInfoDesc = value;
                OnPropertyChanged("UpgradeInfoDesc");
            }
        }

        /// <summary>
        /// Starts as true, but the constructor overwrites it before the view binds unless reading
        /// the discount throws first.
        /// </summary>
        bool _IsShowDiscount = true;
        public bool IsShowDiscount
        {
            get 
            {
                return _IsShowDiscount;
            }
            set
            {
                _IsShowDiscount = value;
                OnPropertyChanged("IsShowDiscount");
            }
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand that wraps AcceptMethod.
        /// </summary>
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(AcceptMethod);
            }
        }

        public WindowUpgradeInfoViewModel()
        {
            // Declared outside the try so the finally block can reach it.
            BrileDor.Settings.cLastScanSettings objLastScanConfig = null;
            try
            {
                // The discount panel is hidden only for None; every other discount
                // level shows it.
                IsShowDiscount = !(App.oAPPDiscount.AppDiscount == BrileDor.NagBase.eAppDiscount.None);

                bIsImgShield = false;

                objLastScanConfig = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // If GetLastScanDetails returns null, this line throws, and Title, UpgradeNow,
                // UpgradeInfoDesc and both descriptions stay null.
                EFinalLevel = (cUIEnum.eScanCompletedlevel)objLastScanConfig.TotalPercent;

                // An expired subscription gets its own title, button text and info text; every
                // other status uses the general upgrade wording.
                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                {
                    Title = StringLoader.GetString("rsg_96");
                    UpgradeNow = StringLoader.GetString("rsg_97");
                    UpgradeInfoDesc = StringLoader.GetString("msg_103");
                }
                else
                {
                    Title = StringLoader.GetString("rsg_77_U");
                    UpgradeNow = StringLoader.GetString("rsg_78_U");
                    // The same resource key, rsg_96, is the Title in the expired branch and the
                    // info text here.
                    UpgradeInfoDesc = StringLoader.GetString("rsg_96");
                }
                Description = string.Format(StringLoader.GetString("rsg_95"), GlobalObjects.oHardwareDetails.DisplayOS);
                // The discount enum is cast to int, so its numeric value goes into the text; a
                // member whose value is 20 shows as 20.
                DiscountDescription = string.Format(StringLoader.GetString("rsg_94"), (int)App.oAPPDiscount.AppDiscount);                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UpgradeNowDialog.xaml constructor()", ex);
            }
            finally
            {
                objLastScanConfig = null;
            }
        }

        void AcceptMethod(object param)
        {
            try
            {
                // The tracking source is assigned first, so it already holds this value by the
                // time BuyNowWithCloseClicked runs.
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterUpgradeNowInfo;
                BuyNowWithCloseClicked(param);
                // Skipped if BuyNowWithCloseClicked throws, because control jumps to the catch.
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
            }
            catch (Exception ex)
            { 
                GlobalObjects.AppLogger.LogException("WindowUpgradeInfoViewModel AcceptMethod()", ex);
            }
        }
    }
}
