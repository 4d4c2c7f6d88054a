/*
 * Builds the text for a trial prompt from the last saved scan details and maps each of its buttons
 * to a dialog result. The constructor reads the scan totals once and fills a FixAllTrailNagModel
 * with header lines and per-category points written as inline markup strings, logging any failure.
 * MoneyBackGuaranteeCommand only forwards to the inherited money-back command. Each other command
 * sets ResultType and then hands the window parameter to UpdateUI, which closes it through the
 * UI-thread helper, so ResultType is set before the close is requested.
 */
using System;
using System.Text;
using BrileDor.Base;
using BrileDor.Settings;
using System.Security.Principal;
using System.Windows;
using JALVEMEX.ViewModel.UC;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JALVEMEX.Model;
using BrileDor.Settings;
using JALVEMEX.ViewModel.Utils;
using System.Windows.Input;
using JALVEMEX.Model.NG;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Contains the logic for WindowFixAllTrailNag view
    /// </summary>
    public class WindowFixAllTrailNagViewModel : cBaseNotifierModel
    {
        #region variables

        /// <summary>
        /// The constructor creates this first, so every later step fills the same instance. Its
        /// property setter raises no change notification.
        /// </summary>
        private FixAllTrailNagModel mFixTrailNagModel;
        internal eNotifierDlgResult ResultType;

        #endregion

        #region properties
        public FixAllTrailNagModel oFixTrailNagModel
        {
            get { return mFixTrailNagModel; }
            set { mFixTrailNagModel = value; }
        }



        #endregion

        public ICommand CloseThisCommand
        {
            // Each command getter returns a new DelegateCommand with no can-execute check, so none
            // of these commands is ever reported as disabled.
            get { return new DelegateCommand(CloseThis); }
        }


        public ICommand AlreadyHaveKeyCommand
        {
            get { return new DelegateCommand(AlreadyHaveKey); }
        }

        public ICommand ClickToFixAllCommand
        {
            get { return new DelegateCommand(ClickToFixAll); }
        }

        public ICommand MoneyBackGuaranteeCommand
        {
            get { return new DelegateCommand(MoneyBackGuarantee); }
        }

        public ICommand GoToScanResultCommand
        {
            get { return new DelegateCommand(GoToScanResult); }
        }

        public WindowFixAllTrailNagViewModel()
        {
            cLastScanSettings oLastScanInfo = null;

            try
            {
				oFixTrailNagModel = new FixAllTrailNagModel();
				oFixTrailNagModel.IsShowLinqButton = GlobalObjects.IsShowLinkButtonInTrialNag();
                // If GetLastScanDetails returns null, the next line throws, the catch logs it, and
                // the model keeps only IsShowLinqButton.
                oLastScanInfo = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();
            
                // The junk size is formatted once and reused by Point4Text, HeaderDesc and
                // HeaderText3 in the junk branch.
                string sJunkPrivSize = NativeWin32Calls.GetFormattedSize(oLastScanInfo.JunkPrivSize);
                // Header lines are set here only when there is more than one error, and the junk
                // branch below overwrites all four whenever it runs. TotalErrorCount 5 with
                // JunkPrivCount 0 keeps these texts; 5 with JunkPrivCount 3 ends with the junk
                // texts; 1 with JunkPrivCount 0 sets no header at all.
                if (oLastScanInfo.TotalErrorCount > 1)
                {
                    oFixTrailNagModel.HeaderDesc = string.Format(StringLoader.GetString("STRSystemCleaner_MiscStrings_21"), oLastScanInfo.TotalErrorCount);

                    // The expired flag picks between two loaded header strings, and the junk
                    // branch repeats the same choice with its own keys.
                    if(GlobalObjects.LicManager.regDetails.IsExprired)
                        oFixTrailNagModel.HeaderText1 = StringLoader.GetString("STRSystemCleaner_MiscStrings_22");
                   else
                        oFixTrailNagModel.HeaderText1 = StringLoader.GetString("STRSystemCleaner_MiscStrings_23");
                
                    oFixTrailNagModel.HeaderText2 = string.Format(StringLoader.GetString("STRSystemCleaner_MiscStrings_24"), oLastScanInfo.TotalErrorCount);
                    oFixTrailNagModel.HeaderText3 = StringLoader.GetString("STRSystemCleaner_MiscStrings_25");
                }
               
                
                if (oLastScanInfo.DriverOutdatedCount > 0)
                {
                    // Each point is a markup fragment: the label, a LineBreak element, then a Run
                    // whose Foreground is the given color string. In this point only the count
                    // sits inside the Run and the word follows it; the other points put both
                    // inside.
                    oFixTrailNagModel.Point2Text = string.Format("{0}<LineBreak /><Run Foreground=\"{1}\" >{2}</Run> {3}",
                                     StringLoader.GetString("STRSystemCleaner_MiscStrings_26"),
                                     "#FCCE1B",
                                     oLastScanInfo.DriverOutdatedCount,
                                     oLastScanInfo.DriverOutdatedCount > 1 ? StringLoader.GetString("STRSystemCleaner_AllModules_24") : StringLoader.GetString("STRSystemCleaner_AllModules_25")
                                    );
                }

                if (oLastScanInfo.SecCount > 0)
                {
                    oFixTrailNagModel.Point3Text = string.Format("{0}<LineBreak /><Run Foreground=\"{1}\" >{2} {3}</Run>",
                                     StringLoader.GetString("STRSystemCleaner_MiscStrings_27"),
                                     oLastScanInfo.IsPUAPIPItemFound ? "#FCCE1B" : "#F86262",
                                     oLastScanInfo.SecCount,
                                     oLastScanInfo.SecCount > 1 ? StringLoader.GetString("STRSystemCleaner_MiscStrings_28") : StringLoader.GetString("STRSystemCleaner_MiscStrings_29"));
                }

                if (oLastScanInfo.JunkPrivCount > 0)
                {
                    oFixTrailNagModel.Point4Text = string.Format("{0}<LineBreak /><Run Foreground=\"{1}\" >{2} {3}</Run>",
                                     StringLoader.GetString("STRSystemCleaner_MiscStrings_30"),
                                     "#FCCE1B",
                                     sJunkPrivSize,
                                     StringLoader.GetString("STRSystemCleaner_MiscStrings_32"));

                    // HeaderDesc here carries both the error count and the formatted junk size,
                    // and it replaces any text the error branch set above.
                    oFixTrailNagModel.HeaderDesc = string.Format(StringLoader.GetString("STRSystemCleaner_MiscStrings_33"), oLastScanInfo.TotalErrorCount, sJunkPrivSize);
                    
                    if(GlobalObjects.LicManager.regDetails.IsExprired)
                        oFixTrailNagModel.HeaderText1 = StringLoader.GetString("STRSystemCleaner_MiscStrings_34");
                    else
                        oFixTrailNagModel.HeaderText1 = StringLoader.GetString("STRSystemCleaner_MiscStrings_35");
                        

                    oFixTrailNagModel.HeaderText2 = string.Format(StringLoader.GetString("STRSystemCleaner_MiscStrings_36"), oLastScanInfo.TotalErrorCount); 
                    oFixTrailNagModel.HeaderText3 = string.Format(StringLoader.GetString("STRSystemCleaner_MiscStrings_37"), sJunkPrivSize);


                }

                if (oLastScanInfo.RegCount > 0)
                {
                    // As with the other points, a count above one takes the first key and a count
                    // of exactly one takes the second.
                    oFixTrailNagModel.Point5Text = string.Format("{0}<LineBreak /><Run Foreground=\"{1}\" >{2} {3}</Run>",
                                     StringLoader.GetString("STRSystemCleaner_MiscStrings_38"),
                                     "#FCCE1B",
                                     oLastScanInfo.RegCount,
                                     oLastScanInfo.RegCount > 1 ? StringLoader.GetString("STRSystemCleaner_MiscStrings_39") : StringLoader.GetString("STRSystemCleaner_MiscStrings_24")
                                    );


                }

                // This is set after all the branches and without a condition, so it is applied
                // whenever no earlier line has thrown.
                oFixTrailNagModel.BackToResultForeground = GlobalObjects.IsAppEsteemFlow() ? "#18c5e4" : "#8BC53F";
			}
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
            finally
            {
                // Clears only the local reference; the model keeps the strings already built from
                // it.
                oLastScanInfo = null;
            }
        }


      
        #region ICommand handler

        /// <summary>
        /// Forwards the parameter to the inherited OpenMoneyBackURLCommand. ResultType is not
        /// changed and the window is not closed here.
        /// </summary>
        private void MoneyBackGuarantee(object param)
        {
            try
            {
                OpenMoneyBackURLCommand.Execute(param);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        private void ClickToFixAll(object oCommandParameter)
        {
            try
            {
                // The four closing handlers differ only in this value: BuyNow here, and
                // AlreadyPurchased, Continue and Close in the others.
                ResultType = eNotifierDlgResult.BuyNow;
                UpdateUI(oCommandParameter);
            }
            catch (Exception ex)
            {
                 GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        private void AlreadyHaveKey(object oCommandParameter)
        {
            try
            {
                ResultType =  eNotifierDlgResult.AlreadyPurchased;
                UpdateUI(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        /// <summary>
        /// Takes user to scan result page
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void GoToScanResult(object oCommandParameter)
        {
            try
            {
                ResultType = eNotifierDlgResult.Continue;
                UpdateUI(oCommandParameter);
            }
            catch (Exception ex)
            {
                 GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        private void CloseThis(object param)
        {
            try
            {
                ResultType = eNotifierDlgResult.Close;
                UpdateUI(param);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }


        /// <summary>
        /// Closes the window given as the command parameter by passing a delegate to
        /// cUIThread.UIThread with the application's dispatcher.
        /// </summary>
        private void UpdateUI(object param)
        {
            try
            {
                cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, delegate
                 {
                     ((Window)param).Close();
                 });

            }
            catch (Exception ex)
            {
                 GlobalObjects.AppLogger.LogException(STRSystemCleaner.Status_WindowRegistryCleanerView_RegistryData_CriticalError, ex);
            }
        }

        #endregion
    }
}
