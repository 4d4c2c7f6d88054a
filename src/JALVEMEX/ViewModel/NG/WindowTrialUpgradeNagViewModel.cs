/*
 * Backs an upgrade prompt shown during the trial. The constructor fills its bindable display
 * properties from the last scan details, the app discount setting and the license registration
 * status. Each setter raises OnPropertyChanged with its own property name, so the view updates
 * when a value changes. Both commands set GlobalObjects.oAppNagTracking before they act: one runs
 * the inherited BuyNowCommandWithClose and then shows the main app, and the other opens the
 * money-back page.
 */
using System.Windows.Input;
using BrileDor.Base;
using BrileDor.Settings;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using System;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowTrialUpgradeNagViewModel : cBaseWindowModel
    {
        #region Private Members
        private bool _IsImgShield;
        /// <summary>
        /// Holds the last scan's TotalPercent cast to the completion level enum.
        /// </summary>
        private cUIEnum.eScanCompletedlevel _eFinalLevel;
        private string _Deal;
        /// <summary>
        /// Starts as true, and stays true if the constructor fails before it reaches the discount
        /// check.
        /// </summary>
        private bool _IsShowDiscount = true;
        private string _ButtonText;
        private string _UpgradeKeyPointText;
        #endregion

        #region Properties
        public bool bIsImgShield
        {
            get
            {
                return _IsImgShield;
            }
            set
            {
                _IsImgShield = value;
                this.OnPropertyChanged("bIsImgShield");
            }
        }
        public cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return this._eFinalLevel; }
            set
            {
                this._eFinalLevel = value;
                this.OnPropertyChanged("EFinalLevel");
            }
        }

        public bool IsShowDiscount
        {
            get { return _IsShowDiscount; }
            set
            {
                _IsShowDiscount = value;
                this.OnPropertyChanged("IsShowDiscount");
            }
        }

        //Deal Percentage
        public string Deal
        {
            get { return this._Deal; }
            set
            {
                this._Deal = value;
                this.OnPropertyChanged("Deal");
            }
        }
        //upgrade button text
        public string ButtonText
        {
            get { return this._ButtonText; }
            set
            {
                this._ButtonText = value;
                this.OnPropertyChanged("ButtonText");
            }
        }

        public string UpgradeKeyPointText
        {
            get { return this._UpgradeKeyPointText; }
            set
            {
                this._UpgradeKeyPointText = value;
                this.OnPropertyChanged("UpgradeKeyPointText");
            }
        }
        #endregion

        #region Command
        public ICommand AcceptCommand
        {
            get
            {
                return new DelegateCommand(TrialSecure);

            }
        }

        public ICommand OpenMoneyBackURLCommand
        {
            get
            {
                return new DelegateCommand(OpenMoneyBackURL);

            }
        }
        #endregion

        #region Constructor
        public WindowTrialUpgradeNagViewModel()
        {
            cLastScanSettings lastScan = null;
            try
            {
                bIsImgShield = false;
                lastScan = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
                // Casts the percent straight to the enum, so the enum's numeric values are used as
                // percents. If this or any later step throws, the catch logs it and the remaining
                // strings stay null.
                this.EFinalLevel = (cUIEnum.eScanCompletedlevel)lastScan.TotalPercent;
                // The discount is shown for any discount value except None.
                IsShowDiscount = App.oAPPDiscount.AppDiscount != BrileDor.NagBase.eAppDiscount.None;
                Deal = StringLoader.GetString("PercentageDeal");
                // An expired subscription gets the RenewNow text, and every other status gets
                // UpgradeNow. The line below makes the same choice for the key point text.
                ButtonText = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired ? StringLoader.GetString("RenewNow") : StringLoader.GetString("UpgradeNow");
                
                UpgradeKeyPointText = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired ? StringLoader.GetString("Get50PercentRenewNowIcon") : StringLoader.GetString("Get50PercentBuyNowIcon");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrialUpgradeNagViewModel.Constructor", ex);
            }
            finally { lastScan = null; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the tracking value first so it is already in place when the buy command runs. The
        /// main window then opens on the Overview screen.
        /// </summary>
        void TrialSecure(object oCommandParameter)
        {
            try
            {
                //Track TrialSecure CTA from Center
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterUpgradeNow;

                // BuyNowCommandWithClose comes from cBaseWindowModel and receives the same command
                // parameter this handler got.
                BuyNowCommandWithClose.Execute(oCommandParameter);
                UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowHomeViewModel.TrialSecure", ex);
            }
        }

        void OpenMoneyBackURL(object oCommandParameter)
        {
            try
            {
                //Track TrialSecure CTA from Center
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_CenterUpgradeNow;

                // Empty link with Unknown discount and content type; the target is left to
                // OpenMoneyBackPage.
                UIGlobalObjects.OpenMoneyBackPage("", eDiscount.Unknown, eUtmContentType.Unknown);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("WindowTrialUpgradeNagViewModel.OpenMoneyBackURL", ex);
            }
        }
        #endregion
    }
}
