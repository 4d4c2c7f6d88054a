/*
 * Builds the text for a trial-version prompt from the last saved scan, and turns each button press
 * into a dialog result before closing the window. The constructor reads the scan details once from
 * the general settings. It fills the model's header lines and per-category point lines, choosing
 * singular or plural resource strings by count. Each command handler stores its own
 * eNotifierDlgResult in DialogResult and then closes the Window passed as the command parameter,
 * so the outcome is recorded before the close is handed off. Exceptions are logged with a code and
 * not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Input;

using JALVEMEX.Model.NG;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.NG
{
    public class WindowFixAllTrailNagPhoneNoViewModel : cBaseNotifierModel
    {
        /// <summary>
        /// Set by the command handlers to record which button closed the window; it is internal, so
        /// code in the same assembly can read it once the dialog ends.
        /// </summary>
        internal eNotifierDlgResult DialogResult;

        public FixAllTrailNagPhoneNoModel oFixTrailNagPhoneNoModel { get; set; }
        #region Close This and Payment Methods

        /// <summary>
        /// Each getter builds a new DelegateCommand on every access; the handlers expect the
        /// command parameter to be the Window to close.
        /// </summary>
        public ICommand CloseThisCommand { get { return new DelegateCommand(CloseWindow); } }
        public ICommand AlreadyHaveKeyCommand { get { return new DelegateCommand(AlreadyHaveKey); } }
        public ICommand ClickToFixAllCommand { get { return new DelegateCommand(CloseWindowWithBuyNow); } }
        public ICommand GoToScanResultCommand { get { return new DelegateCommand(ShowToolsList); } }
        public ICommand MoneyBackGuaranteeCommand { get { return new DelegateCommand(ShowMoneyBackGuarantee); } }




        public WindowFixAllTrailNagPhoneNoViewModel()
        {
            cLastScanSettings lastScanResult = null;

            try
            {
                oFixTrailNagPhoneNoModel = new FixAllTrailNagPhoneNoModel();
                oFixTrailNagPhoneNoModel.IsShowLinqButton = GlobalObjects.IsShowLinkButtonInTrialNag();

                lastScanResult = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                #region Set Text
                // The formatted junk-and-privacy size is computed once and reused by the headers
                // and the fourth point line.
                string sFreeTotalSize = NativeWin32Calls.GetFormattedSize(lastScanResult.JunkPrivSize);
                oFixTrailNagPhoneNoModel.Header = string.Format(StringLoader.GetString("s1621"), lastScanResult.TotalErrorCount, sFreeTotalSize);
                oFixTrailNagPhoneNoModel.HeaderText1 = StringLoader.GetString("s1643");
                oFixTrailNagPhoneNoModel.HeaderText2 = string.Format(StringLoader.GetString("s1616"), lastScanResult.TotalErrorCount);
                oFixTrailNagPhoneNoModel.HeaderText3 = StringLoader.GetString("s1619");
                if (lastScanResult.DriverOutdatedCount > 0)
                {
                    // Example: with three outdated drivers the text is the s1646 string, a space,
                    // ": 3 " and the plural s1623 string; a count of one uses s1625 instead. Point
                    // lines whose count is zero are never assigned here.
                    oFixTrailNagPhoneNoModel.Point2Text = string.Format("{0}{1}: {2} {3}", StringLoader.GetString("s1646"), " ", lastScanResult.DriverOutdatedCount, lastScanResult.DriverOutdatedCount > 1 ? StringLoader.GetString("s1623") : StringLoader.GetString("s1625"));
                }
                // The second argument appends ", Adware & PUP" when PUA/PIP items were found and "
                // & PUP" otherwise, e.g. with two items "<s3>, Adware & PUP: 2 <s6>".
                if (lastScanResult.SecCount > 0)
                    oFixTrailNagPhoneNoModel.Point3Text = string.Format("{0}{1}: {2} {3}", StringLoader.GetString("s3"), lastScanResult.IsPUAPIPItemFound ? ", Adware & PUP" : " & PUP", lastScanResult.SecCount, lastScanResult.SecCount > 1 ? StringLoader.GetString("s6") : StringLoader.GetString("s753"));
                if (lastScanResult.JunkPrivCount > 0)
                {
                    // Argument {1} is a literal space, so three spaces separate the colon from the
                    // size, which is followed directly by the s2171 string.
                    oFixTrailNagPhoneNoModel.Point4Text = string.Format("{0}: {1} {2}{3}", StringLoader.GetString("s1642"), " ", sFreeTotalSize, StringLoader.GetString("s2171"));

                    // When junk or privacy items exist, all four header strings are replaced by
                    // the s1652 to s1655 set, overriding those assigned above, and the third
                    // header also carries the size.
                    oFixTrailNagPhoneNoModel.Header = string.Format(StringLoader.GetString("s1652"), lastScanResult.TotalErrorCount, sFreeTotalSize);
                    oFixTrailNagPhoneNoModel.HeaderText1 = StringLoader.GetString("s1653");
                    oFixTrailNagPhoneNoModel.HeaderText2 = string.Format(StringLoader.GetString("s1654"), lastScanResult.TotalErrorCount);
                    oFixTrailNagPhoneNoModel.HeaderText3 = string.Format(StringLoader.GetString("s1655"), sFreeTotalSize);
                }
                // Same layout as the fourth line, using the registry count with s741 for more than
                // one item or s1297 for one.
                if (lastScanResult.RegCount > 0)
                    oFixTrailNagPhoneNoModel.Point5Text = string.Format("{0}: {1} {2}{3}", StringLoader.GetString("s1626"), " ", lastScanResult.RegCount, lastScanResult.RegCount > 1 ? StringLoader.GetString("s741") : StringLoader.GetString("s1297"));
                #endregion
            }
            catch (Exception ex)
            {
                // A failure anywhere in the block, including a missing scan record, is logged and
                // leaves the model with whatever fields were already set.
                GlobalObjects.AppLogger.LogException("423", ex);
            }
            finally
            {
                lastScanResult = null;
            }
        }

        private void ShowMoneyBackGuarantee(object ParentWindow)
        {
            try
            {
                OpenMoneyBackURLCommand.Execute(ParentWindow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("352", ex);
            }
        }
        // 'Click to fix all' to dialog
        private void CloseWindowWithBuyNow(object ParentWindow)
        {
            try
            {
                // The BuyNow result is written before the close is requested, the same order every
                // handler here follows.
                DialogResult = eNotifierDlgResult.BuyNow;
                CloseMyParentWindow(ParentWindow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("1542", ex);
            }
        }


        private void ShowToolsList(object ParentWindow)
        {
            try
            {
                DialogResult = eNotifierDlgResult.Continue;
                CloseMyParentWindow(ParentWindow);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("75", ex);
            }
        }

        private void AlreadyHaveKey(object oCommandParameter)
        {
            try
            {
                DialogResult = eNotifierDlgResult.AlreadyPurchased;
                CloseMyParentWindow(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("671", ex);
            }
        }

        private void CloseWindow(object oCommandParameter)
        {
            try
            {
                DialogResult = eNotifierDlgResult.Close;
                CloseMyParentWindow(oCommandParameter);
            }
            catch (Exception ex)
            {
                   GlobalObjects.AppLogger.LogException("755", ex);
            }
        }



        private void CloseMyParentWindow(object oCommandParameter)
        {
            try
            {
                // The close is passed to the cUIThread helper with the application's dispatcher,
                // so the Window is closed through the UI thread's dispatcher rather than directly
                // by the caller.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, () =>
                {
                    var windowName = oCommandParameter as System.Windows.Window;
                    windowName.Close();
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("1526", ex);
            }
        }
        #endregion
    }
}
