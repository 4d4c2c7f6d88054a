/*
 * Backs a tray notification window with bindable text, counts and visibility flags, and with
 * commands that close that window and then open the main app or the purchase page. LoadNagSettings
 * fills the content. It reads the last scan settings, shows scan results when that scan left
 * errors and trial clean statistics when it did not, and then restarts a countdown timer whose
 * ticks feed TimeLeft. Both result paths reduce the four category flags to one section through
 * GetFreeCleanSection, then pick the headline, description and button text for that section, some
 * of them by whether the subscription has expired. The commands read the nag flags that loading
 * sets, so LoadNagSettings should run before the user can act. Exceptions in every method are
 * logged and not rethrown.
 */
using System.Windows;
using System.Windows.Input;
using JALVEMEX.UIClasses;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;
using BrileDor.Settings;
using BrileDor.Utility;

namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// OnPropertyChanged, LoadLastScanSettings, LastScanSettings, EFinalLevel and
    /// oNotifierDlgResult are used below but not declared in this class, so they come from
    /// cBaseNotifierModel. Every public property is a plain field whose setter stores the value and
    /// raises a change notification, except IsCleanNag.
    /// </summary>
    public class WindowTrayNotifierNewViewModel : cBaseNotifierModel
    {
        #region private data members        
        /// <summary>
        /// Owned by this view model. LoadNagSettings detaches, resets and replaces it on every
        /// call, and CloseWindow resets whichever instance is current when its CloseThis event
        /// fires.
        /// </summary>
        private cCountdownTimer m_objCountdownTimer;
        /// <summary>
        /// Set to true only by ShowCleanResults and to false only by ShowScanResults. The three
        /// commands branch on it through IsCleanNag.
        /// </summary>
        private bool cleanNag;
        private bool isTrial;
        private bool showUpgrade;
        /// <summary>
        /// Copied from the LoadNagSettings argument. When it is true, AcceptCommand and
        /// Accept_Upgrade_Command go straight to the purchase page and ignore the other flags.
        /// </summary>
        private bool discountNag;
        /// <summary>
        /// Set to true only in the scan path when Security is the single category with findings.
        /// </summary>
        private bool onlyMalware;
        private string heading;
        private string title;
        private string description;
        private string tableHeader;
        private string malwareItem;
        private string junkPrivacyItem;
        private string registryItem;
        private string webItem;
        private string offerTimeleft;
        /// <summary>
        /// Starts from a stored string set in the constructor and is then overwritten by each
        /// countdown tick through UpdateTimeLeft.
        /// </summary>
        private string timeLeft;
        private string fixAllIssue;
        private bool cleanCompleted;
        /// <summary>
        /// Each count comes from LastScanSettings after a scan with errors, or from the trial clean
        /// stats otherwise. The matching text field holds the singular or plural label for that
        /// count.
        /// </summary>
        private int securityCount;
        private string securityText;
        private int junkPrivacyCount;
        private string junkPrivacyText;
        private int registryCount;
        private string registryText;
        private int driverUpdateCount;
        private string driverUpdateText;
        /// <summary>
        /// Headline built by string.Format from a stored template, a count and a category label.
        /// </summary>
        private string totalCountStr;
        /// <summary>
        /// Set only on the scan path, so after ShowCleanResults it keeps whatever value it held
        /// before.
        /// </summary>
        private string totalCountStrColor;
        /// <summary>
        /// Each flag is true when its category count is above zero. The four flags are also the
        /// inputs to GetFreeCleanSection.
        /// </summary>
        private bool driverUpdaterStatus;
        private bool malwareCountStatus;
        private bool junkPrivacyCountStatus;
        private bool registryCountStatus;
        private string discountDescription;
        /// <summary>
        /// Defaults to true, so the discount area shows until LoadNagSettings recomputes it from
        /// the app discount.
        /// </summary>
        private bool showDiscount = true;
        #endregion

        #region Public Properties

        /// <summary>
        /// Its setter raises no change notification, so a binding to it would not refresh. The
        /// commands only read the value at the moment they run.
        /// </summary>
        public bool IsCleanNag
        {
            get => cleanNag;
            set => cleanNag = value;
        }

        /// <summary>
        /// Initialised in the constructor as the inverse of the licence registration state. Like
        /// the other setters here, it stores the value and then raises OnPropertyChanged with a
        /// property name fetched from the string store, so bound views refresh.
        /// </summary>
        public bool IsTrialVersion
        {
            get => isTrial;
            set
            {
                isTrial = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1687163335 ^ 1687233565));
            }
        }

        /// <summary>
        /// Set to true at the end of ShowCleanResults and cleared nowhere in this class.
        /// AcceptCommand tests it before IsCleanNag, so after a clean result the upgrade branch is
        /// taken.
        /// </summary>
        public bool IsShowUpgradeNow
        {
            get => showUpgrade;
            set
            {
                showUpgrade = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(~2092526299 ^ -2092440048));
            }
        }

        public bool IsDiscountNag
        {
            get => discountNag;
            set
            {
                discountNag = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(367450201 ^ 367481191));
            }
        }

        public bool IsOnlyMalware
        {
            get => onlyMalware;
            set
            {
                onlyMalware = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-471516550 ^ -471551194));
            }
        }


        public string Heading
        {
            get => heading;
            set
            {
                heading = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-797597089 ^ -797666659));
            }
        }


        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1598144312 ^ 1598084860));
            }
        }


        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(2091185427 - 1245675710) ^ 845431937));
            }
        }


        public string TableHeader
        {
            get => tableHeader;
            set
            {
                tableHeader = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-1536248324 ^ -1536213882));
            }
        }

        public string MalwareItem
        {
            get => malwareItem;
            set
            {
                malwareItem = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(-(-1178576254)) ^ 1178479850));
            }
        }

        public string JunkPrivacyItem
        {
            get => junkPrivacyItem;
            set
            {
                junkPrivacyItem = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-873524237 << 5 ^ 2112092110));
            }
        }

        public string RegistryItem
        {
            get => registryItem;
            set
            {
                registryItem = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(47071511 ^ 47171783));
            }
        }

        public string WebItem
        {
            get => webItem;
            set
            {
                webItem = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1302670713 ^ 1302635669));
            }
        }


        /// <summary>
        /// Backed by offerTimeleft. It is separate from TimeLeft, which the countdown timer
        /// updates.
        /// </summary>
        public string LimitedTimeLeft
        {
            get => offerTimeleft;
            set
            {
                offerTimeleft = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-327423474 << 4 ^ -943773410));
            }
        }

        public string TimeLeft
        {
            get => timeLeft;
            set
            {
                timeLeft = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-101268441 ^ -101233145));
            }
        }


        /// <summary>
        /// Button text. Each result path sets a default before its switch, and the chosen category
        /// case replaces it.
        /// </summary>
        public string FixAllIssue
        {
            get => fixAllIssue;
            set
            {
                fixAllIssue = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(~-1866330524 ^ 1866234799));
            }
        }

        /// <summary>
        /// True after ShowCleanResults and false after ShowScanResults, so it records which result
        /// path last ran.
        /// </summary>
        public bool IsCleanCompleted
        {
            get => cleanCompleted;
            set
            {
                cleanCompleted = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-1946981726 ^ -1947016980));
            }
        }

        /// <summary>
        /// SecurityCount
        /// </summary>
        public int SecurityCount
        {
            get => securityCount;
            set
            {
                securityCount = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(-(-1370993802)) ^ 1370898168));
            }
        }
        
        /// <summary>
        /// SecurityText
        /// </summary>
        public string SecurityText
        {
            get => securityText;
            set
            {
                securityText = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(-646849268 - -1354530150) ^ 707776738));
            }
        }

        /// <summary>
        /// JunkPrivacyCount
        /// </summary>
        public int JunkPrivacyCount
        {
            get => junkPrivacyCount;
            set
            {
                junkPrivacyCount = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-2065905046 >> 2 ^ -516507594));
            }
        }


        /// <summary>
        /// JunkPrivacyText
        /// </summary>
        public string JunkPrivacyText
        {
            get => junkPrivacyText;
            set
            {
                junkPrivacyText = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1433142554 ^ 1433243594));
            }
        }

        /// <summary>
        /// RegistryCount
        /// </summary>
        public int RegistryCount
        {
            get => registryCount;
            set
            {
                registryCount = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(858722969 ^ 858691691));
            }
        }


        /// <summary>
        /// RegistryText
        /// </summary>
        public string RegistryText
        {
            get => registryText;
            set
            {
                registryText = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-1869263565 ^ -1450937562 ^ 957396229));
            }
        }

        /// <summary>
        /// DriverUpdateCount
        /// </summary>
        public int DriverUpdateCount
        {
            get => driverUpdateCount;
            set
            {
                driverUpdateCount = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-526936033 ^ -527035597));
            }
        }


        /// <summary>
        /// DriverUpdateText
        /// </summary>
        public string DriverUpdateText
        {
            get => driverUpdateText;
            set
            {
                driverUpdateText = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(~1551738268 ^ -1551642319));
            }
        }

        /// <summary>
        /// Filled inside the category switch of whichever result path runs.
        /// </summary>
        public string TottalCountStr
        {
            get => totalCountStr;
            set
            {
                totalCountStr = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1447196141 ^ 1447296667));
            }
        }

        /// <summary>
        /// Holds a string value from the store, not a colour object. ShowScanResults sets it in
        /// each category case, and ShowCleanResults never writes it.
        /// </summary>
        public string TottalCountStrColor
        {
            get => totalCountStrColor;
            set
            {
                totalCountStrColor = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(217089762 ^ -1296626500 ^ -1102708280));
            }
        }

        public bool IsShowDriverUpdater
        {
            get => driverUpdaterStatus;
            set
            {
                driverUpdaterStatus = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(805256171 + 1958174222) ^ -1531506119));
            }
        }

        public bool IsShowMalware
        {
            get => malwareCountStatus;
            set
            {
                malwareCountStatus = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(1556276151 + 1841624845) ^ -897167058));
            }
        }

        public bool IsShowJunkPrivacy
        {
            get => junkPrivacyCountStatus;
            set
            {
                junkPrivacyCountStatus = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(unchecked(1249484982 - 676987713) ^ 572395901));
            }
        }

        public bool IsShowRegistry
        {
            get => registryCountStatus;
            set
            {
                registryCountStatus = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(286724021 ^ 286688155));
            }
        }

        /// <summary>
        /// True when the app discount, cast to int, is not zero.
        /// </summary>
        public bool IsShowDiscount
        {
            get => showDiscount;
            set
            {
                showDiscount = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(1825059993 ^ 1825128485));
            }
        }


        /// <summary>
        /// Refreshed only while a discount is active. When the discount drops to zero the old text
        /// stays, but IsShowDiscount turns false.
        /// </summary>
        public string DiscountDescription
        {
            get => discountDescription;
            set
            {
                discountDescription = value;
                OnPropertyChanged(ProtectedStrings.Store.Get(-1869263565 ^ -1450937562 ^ 957368967));
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// AcceptCommand property declaration
        /// </summary>
        public ICommand AcceptCommand => new DelegateCommand(delegate (object obj)
        {
            // The expression-bodied getter builds a new DelegateCommand on every read. The window
            // is closed first, then the branches are tested in a fixed order: discount nag,
            // upgrade flag, clean nag, and finally the plain path. Only the discount path and the
            // plain path set oAppNagTracking; the other two keep whatever tracking value was set
            // earlier.
            try
            {
                // Closes the window when the command parameter is one; any other parameter is only
                // logged. Failures inside HandleCommand are caught there, so the navigation below
                // runs either way.
                HandleCommand(obj);
                if (IsDiscountNag)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierDiscountNag;
                    // Every purchase-page call in this class passes an empty string, null,
                    // eUtmContentType.Unknown and AppPurchasePlan.None.
                    UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else if (IsShowUpgradeNow)
                {
                    // Opens the main window on Overview with a null second argument, then opens
                    // the purchase page.
                    UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
                    UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                    if (IsCleanNag)
                    {
                        UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, null);
                        UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else
                    {
                        GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierUpgraded;
                        // Here GlobalObjects.IsOpenBuyNowWithTrialNag decides the second argument,
                        // instead of this code opening the purchase page directly.
                        UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Any failure in the handler is logged, and the command ends without rethrowing.
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(-1068578439 >> 2 ^ -267239920), exc);
            }
        });

        public ICommand AcceptItemCommand => new DelegateCommand(delegate (object obj)
        {
            // Unlike AcceptCommand, this ignores the discount and upgrade flags. It always tags
            // the source as the common tray path, and it does so before closing the window.
            try
            {
                GlobalObjects.oAppNagTracking =
                    cEnumsAll.eAppNagTracking.From_TrayNotifierCommon;

                HandleCommand(obj);

                // A clean nag opens the Overview screen and the purchase page. Otherwise the
                // trial-nag check decides, as in the plain path of AcceptCommand.
                if (IsCleanNag)
                {
                    UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen
                        .Overview, null);
                    UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                   UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.
                        Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
                }
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1436263669 << 4 ^ 1505477628), exc);
            }
        });

        /// <summary>
        /// Accept_Upgrade_Command property declaration
        /// </summary>
        public ICommand Accept_Upgrade_Command => new DelegateCommand(delegate (object obj)
        {
            // Leads to purchasing more directly than AcceptCommand. On a clean nag it opens only
            // the purchase page, without first showing the main window, and every non-discount
            // path is tagged as the upgraded source.
            try
            {
                HandleCommand(obj);
                if (IsDiscountNag)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierDiscountNag;
                    UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                }
                else
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_TrayNotifierUpgraded;
                    if (IsCleanNag)
                    {
                        UIGlobalObjects.OpenBuyNowPage("", null, eUtmContentType.Unknown, AppPurchasePlan.None);
                    }
                    else
                    {
                        UIGlobalObjects.ShowAppFromNags(cEnumsAll.eMainScreen.Overview, GlobalObjects.IsOpenBuyNowWithTrialNag());
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Logged and swallowed like the other command handlers.
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(367450201 ^ 367481879), exc);
            }
        });
        #endregion


        #region Command Functions
        /// <summary>
        /// Common command
        /// </summary>
        private void HandleCommand(object b)
        {
            // The argument is copied into a local that the dispatcher delegate captures; the
            // initial new object() is replaced at once.
            var parameter = new object();
            parameter = b;
            try
            {
                // The close runs through the application's UI dispatcher, because a WPF Window
                // must be closed on the thread that owns it. If Application.Current is null,
                // reading Dispatcher throws and the outer catch logs it.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate ()
                {
                    try
                    {
                        if (parameter is Window)
                        {
                            // The dialog result is set before Close, so anything reacting to the
                            // close already sees eNotifierDlgResult.Close.
                            oNotifierDlgResult = eNotifierDlgResult.Close;
                            (parameter as Window).Close();
                        }
                        else
                        {
                            // A null or non-window parameter only writes a verbose log entry;
                            // nothing is closed.
                            GlobalObjects.AppLogger.WriteLogVerbose(ProtectedStrings.Store.Get(-656057135 ^ 1919794388 ^ -1433831901));
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // Failures while closing are logged inside the delegate itself.
                        GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(~2040938231 ^ -2040629960), exc);
                    }
                });
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1056470614 ^ 1056570180), exc);
            }
        }
        #endregion


        #region Public Functions
        /// <summary>
        /// Only sets the trial flag and the initial countdown text. All other content waits for
        /// LoadNagSettings.
        /// </summary>
        public WindowTrayNotifierNewViewModel()
        {
            try
            {
                // If the licence data cannot be read, the exception is logged and IsTrialVersion
                // keeps its default of false.
                IsTrialVersion = !GlobalObjects.LicManager.regDetails.IsRegistered;
                TimeLeft = ProtectedStrings.Store.Get(-1946981726 ^ -1947015222);
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1825059993 ^ 1825159653), exc);
            }
        }
        /// <summary>
        /// Entry point that fills the whole notifier. b marks a discount nag and defaults to false.
        /// Each call rebuilds the content and restarts the countdown with a new timer.
        /// </summary>
        internal void LoadNagSettings(bool b = false)
        {

            try
            {
                IsDiscountNag = b;
                // An AppDiscount of 0 hides the discount area. Any other value, for example 20,
                // shows it and is inserted into the localized template as the integer 20.
                IsShowDiscount = (int)App.oAPPDiscount.AppDiscount != 0;
                if (IsShowDiscount)
                {
                    DiscountDescription = string.Format(StringLoader.GetString(ProtectedStrings.Store.Get(~1551738268 ^ -1551684459)), (int)App.oAPPDiscount.AppDiscount);
                }
                // Must run before the lines that follow, because they read TotalPercent and
                // TotalErrorCount from LastScanSettings.
                LoadLastScanSettings();
                // The cast to the enum is unchecked, so a TotalPercent that matches no member is
                // stored as is.
                EFinalLevel = (cUIEnum.eScanCompletedlevel)LastScanSettings.TotalPercent;
                // Cleared here; the result path chosen below sets it again from its own security
                // count.
                IsShowMalware = false;

                // Any error left by the last scan, for example a TotalErrorCount of 3, shows scan
                // results. A count of 0 falls back to the trial clean statistics.
                if (LastScanSettings.TotalErrorCount > 0)
                {
                    ShowScanResults();
                }
                else
                {
                    ShowCleanResults();
                }

                // Detaches UpdateTimeLeft from a timer left by an earlier call and resets that
                // timer, so its ticks stop updating TimeLeft before the replacement starts.
                if (m_objCountdownTimer != null)
                {
                    m_objCountdownTimer.ShowTimer -= UpdateTimeLeft;
                    m_objCountdownTimer.RestTimer();
                    m_objCountdownTimer = null;
                }
                // Both handlers are attached before StartTimer, so the first tick and the close
                // event reach this view model.
                m_objCountdownTimer = new cCountdownTimer();
                m_objCountdownTimer.ShowTimer += UpdateTimeLeft;
                m_objCountdownTimer.CloseThis += CloseWindow;


                m_objCountdownTimer.StartTimer();

            }
            catch (System.Exception exc)
            {
                // An exception anywhere above skips the remaining steps; for example, the
                // countdown would not be restarted.
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1681861111 >> 5 ^ 52458675), exc);
            }

        }

        /// <summary>
        /// Fills the view from LastScanSettings when the last scan found problems. Counts and flags
        /// are set first because GetFreeCleanSection reads the flags to choose which category block
        /// to apply.
        /// </summary>
        private void ShowScanResults()
        {
            try
            {
                
                SecurityCount = LastScanSettings.SecCount;
                JunkPrivacyCount = LastScanSettings.JunkPrivCount;
                RegistryCount = LastScanSettings.RegCount;
                DriverUpdateCount = LastScanSettings.DriverOutdatedCount;

                IsCleanCompleted = false;
                IsCleanNag = false;
                // A category row is visible only for a positive count; a count of zero hides it.
                IsShowDriverUpdater = DriverUpdateCount > 0;
                IsShowMalware = SecurityCount > 0;
                IsShowJunkPrivacy = JunkPrivacyCount > 0;
                IsShowRegistry = RegistryCount > 0;
                // Labels are chosen with count > 1, so counts of 0 and 1 both take the singular
                // text. Security always uses one label.
                DriverUpdateText = DriverUpdateCount > 1 ? StringLoader.GetString(ProtectedStrings.Store.Get(-916910999 ^ -916946195)) : StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(-629033753)) ^ 629130571));
                SecurityText = StringLoader.GetString(ProtectedStrings.Store.Get(1292061943 ^ 1292026457));
                JunkPrivacyText = JunkPrivacyCount > 1 ? StringLoader.GetString(ProtectedStrings.Store.Get(-1211024094 ^ -1211059666)) : StringLoader.GetString(ProtectedStrings.Store.Get(988579493 << 4 ^ -1362500476));
                RegistryText = RegistryCount > 1 ? StringLoader.GetString(ProtectedStrings.Store.Get(-1993175524 ^ -1993145980)) : StringLoader.GetString(ProtectedStrings.Store.Get(-1212814193 ^ -1212914765));
                // The table header and the default button text are set before the switch. Each
                // category case below then replaces FixAllIssue.
                TableHeader = StringLoader.GetString(ProtectedStrings.Store.Get(-1946981726 ^ -1947015858));
                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-564830737 ^ -564812937));
                // Example: SecCount 2 with every other count 0 gives Security; SecCount 2 with
                // RegCount 5 gives All.
                switch (GetFreeCleanSection(IsShowDriverUpdater, IsShowMalware, IsShowJunkPrivacy, IsShowRegistry))
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        {
                            // Marks that security is the only category with findings.
                            IsOnlyMalware = true;
                            // The headline uses the overall TotalErrorCount, not SecCount,
                            // together with a fixed label.
                            TottalCountStr = string.Format(ProtectedStrings.Store.Get(1825059993 ^ 1825102463), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(1556276151 + 1841624845) ^ -897168684)));
                            // Chooses between two stored colour values by
                            // LastScanSettings.IsPUAPIPItemFound.
                            if (LastScanSettings.IsPUAPIPItemFound) { TottalCountStrColor = ProtectedStrings.Store.Get(259046685 ^ 259010379); }
                            else { TottalCountStrColor = ProtectedStrings.Store.Get(-1211024094 ^ -1211097220); }

                            Description =StringLoader.GetString(ProtectedStrings.Store.Get(-1739264521 << 6 ^ 356183426));
                            FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-1068578439 >> 2 ^ -267246900));
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        {
                            // The plural template is used only for more than one error, so a
                            // TotalErrorCount of 1 takes the singular form.
                            if (LastScanSettings.TotalErrorCount > 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(367450201 ^ 367408831), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(-1993175524 ^ -1993142280)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(unchecked(-916532281 + 1211006916) ^ 294501741), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(90328254 - -89201855) ^ 179497177)));
                            }
                            TottalCountStrColor = ProtectedStrings.Store.Get(unchecked(-(418358953)) ^ -418329855);
                            // An expired subscription gets fixed texts. Otherwise the description
                            // is formatted with the junk count and a size string from
                            // NativeWin32Calls.GetFormattedSize, for example 120 items and their
                            // total size.
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue =StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(20076156)) ^ -20100034));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(~409938977 ^ -409906750));
                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-1316032697 + -1992764043) ^ 986113740));
                                Description = string.Format(StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-916532281 + 1211006916) ^ 294441447)), LastScanSettings.JunkPrivCount, NativeWin32Calls.GetFormattedSize(LastScanSettings.JunkPrivSize));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        {
                            // Same singular/plural rule as DiskSpeedup, written as a conditional
                            // inside the Format call.
                            TottalCountStr = string.Format(ProtectedStrings.Store.Get(-1207399396 ^ -1207409926), LastScanSettings.TotalErrorCount.ToString(), LastScanSettings.TotalErrorCount > 1
                                    ? StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-1323103742 + 1308493593) ^ -14653147))
                                    : StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(1665894117)) ^ -1665855761)));
                            TottalCountStrColor = ProtectedStrings.Store.Get(-657452985 ^ -657423855);
                            FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(1634012046 ^ 1633983292));
                            Description = StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(1249484982 - 676987713) ^ 572450221));
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.DriverUpdater:
                        {
                            // Again the total error count, not the driver count, decides between
                            // singular and plural.
                            if (LastScanSettings.TotalErrorCount > 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(588360268 ^ 1928309960 ^ 1375660130), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(968504018 >> 4 ^ 60437473)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(1838746956 ^ 1838801834), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(-471516550 ^ -471553168)));
                            }
                            TottalCountStrColor = ProtectedStrings.Store.Get(1069239904 ^ 1600418238 ^ 1625271688);
                            // The description is the same whether or not the subscription has
                            // expired; only the button text differs.
                            Description = StringLoader.GetString(ProtectedStrings.Store.Get(-348419418 ^ -348513290));
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(20033430 ^ 20007468));
                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-1992668061 ^ -1992593795));
                            }
                        }
                        break;

                    // None is reached when TotalErrorCount is positive but all four category
                    // counts are zero; All is reached when two or more are positive. The singular
                    // form needs TotalErrorCount == 1; this method only runs for positive totals,
                    // so every larger value takes the plural branch.
                    case cEnumsAll.eFreeCleanSection.None:
                    case cEnumsAll.eFreeCleanSection.All:
                        {
                            if (LastScanSettings.TotalErrorCount == 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(71668496 ^ 1421187247 ^ 1357964633), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(1558230905 << 3 ^ -419157404)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(1548248760 ^ 1548257374), LastScanSettings.TotalErrorCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(-952702796)) ^ 952665748)));
                            }
                            TottalCountStrColor = ProtectedStrings.Store.Get(unchecked(-1323103742 + 1308493593) ^ -14580915);
                            FixAllIssue =StringLoader.GetString(ProtectedStrings.Store.Get(~1551738268 ^ -1551719173));
                            Description = StringLoader.GetString(ProtectedStrings.Store.Get(-348419418 ^ -348513446));
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.Security |
                         cEnumsAll.eFreeCleanSection.DiskSpeedup:
                    case cEnumsAll.eFreeCleanSection.Security |
                         cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup |
                         cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case cEnumsAll.eFreeCleanSection.Security |
                        cEnumsAll.eFreeCleanSection.DiskSpeedup |
                        cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        {
                        }
                        break;
                }

            }
            catch (System.Exception exc)
            {
                // Logged; properties already assigned before the failure keep their new values.
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(286724021 ^ 286694795), exc);
            }
        }
        /// <summary>
        /// Fills the view from the trial clean statistics when the last scan left no errors. It
        /// mirrors ShowScanResults but reads cStats, marks the window as a clean nag and never sets
        /// TottalCountStrColor.
        /// </summary>
        private void ShowCleanResults()
        {
            try
            {
                cTrialCleanStats cStats = null;
                // If GetTrialCleanStats returns null, the first member access throws and the catch
                // logs it.
                cStats = GlobalObjects.GENERAL_SETTINGS.GetTrialCleanStats();
                IsCleanCompleted = true;
                // Both flags are set before any statistic is read, so they stay true even if a
                // later step throws.
                IsCleanNag = true;
                
                DriverUpdateCount = cStats.CleanDriverUpdateCount;
                SecurityCount = cStats.CleanSecurityCount;
                JunkPrivacyCount = cStats.CleanJunkPrivacyCount;
                RegistryCount = cStats.CleanRegistryCount;
                IsShowDriverUpdater = DriverUpdateCount > 0;
                IsShowMalware = SecurityCount > 0;
                IsShowJunkPrivacy = JunkPrivacyCount > 0;
                IsShowRegistry = RegistryCount > 0;

                // Driver and junk labels use the singular form for counts up to 1. Registry always
                // uses one label here, unlike the scan path.
                DriverUpdateText = DriverUpdateCount > 1 ? StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(-629033753)) ^ 629102017)) : StringLoader.GetString(ProtectedStrings.Store.Get(-1731807342 ^ -1731745478));
                SecurityText = StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-646849268 - -1354530150) ^ 707774680));
                JunkPrivacyText = JunkPrivacyCount > 1 ? StringLoader.GetString(ProtectedStrings.Store.Get(1302670713 ^ 1302606359)) : StringLoader.GetString(ProtectedStrings.Store.Get(-1993175524 ^ -1993109202));
                RegistryText =StringLoader.GetString(ProtectedStrings.Store.Get(-916910999 ^ -916974645));
                TableHeader = StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-345657051 + -1531429836) ^ -1877187915));
                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(~2092526299 ^ -2092433452));

                switch (GetFreeCleanSection(IsShowDriverUpdater, IsShowMalware, IsShowJunkPrivacy, IsShowRegistry))
                {
                    case cEnumsAll.eFreeCleanSection.Security:
                        {

                            // Each case formats its own clean count; for example, a
                            // CleanSecurityCount of 4 produces the headline from 4 and the
                            // security label.
                            TottalCountStr = string.Format(ProtectedStrings.Store.Get(-916910999 ^ -916856177), cStats.CleanSecurityCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(-2115757375 ^ -2115663843)));
                            // Every case in this switch picks its button text and description by
                            // whether the subscription has expired.
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(1598144312 ^ 1598118530));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(629690385 ^ 629785355));

                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(2141541062 ^ 2141468726));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(-949269468 ^ -949297324));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.DiskSpeedup:
                        {
                            // Singular or plural is chosen by the junk count itself, not by a
                            // total.
                            if (cStats.CleanJunkPrivacyCount > 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(1825059993 ^ 1825102463), cStats.CleanJunkPrivacyCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(391602692 ^ 391569710)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(~-468235603 ^ 468212660), cStats.CleanJunkPrivacyCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-646849268 - -1354530150) ^ 707778726)));
                            }
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-564830737 ^ -564807595));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(1841781625 ^ -1808092488 ^ -100898119));
                            }
                            else
                            {

                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(~-1490770128 ^ 1490694719));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-332269865 + 1479196458) ^ 1146959317));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        {
                            // Uses the registry clean count for both the choice of form and the
                            // number shown.
                            if (cStats.CleanRegistryCount > 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(-348419418 ^ -348429248), cStats.CleanRegistryCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(unchecked(-(-517851197)) ^ 517779877)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(unchecked(-(20076156)) ^ -20101278), cStats.CleanRegistryCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(1099744582 >> 5 ^ 34414432)));
                            }
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-873524237 << 5 ^ 2112003034));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(1690646890 ^ 1690583530));
                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(367450201 ^ 367506089));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(988579493 << 4 ^ -1362554862));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.DriverUpdater:
                        {
                            // Same pattern with the driver update clean count.
                            if (cStats.CleanDriverUpdateCount > 1)
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(unchecked(-(418424767)) ^ -418400601), cStats.CleanDriverUpdateCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(858722969 ^ 858655809)));
                            }
                            else
                            {
                                TottalCountStr = string.Format(ProtectedStrings.Store.Get(unchecked(90328254 - -89201855) ^ 179537819), cStats.CleanDriverUpdateCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(1162681528 ^ 1162609168)));
                            }
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(1099744582 >> 5 ^ 34374544));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(1690646890 ^ 1690610384));
                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-2064819938 << 2 ^ 330567304));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(-1288523052 ^ -1288493318));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.None:
                    case cEnumsAll.eFreeCleanSection.All:
                        {
                            // None and All use CleanTotalCount as stored; it is not computed here
                            // from the four category counts.
                            TottalCountStr = string.Format(ProtectedStrings.Store.Get(2141541062 ^ 2141568032), cStats.CleanTotalCount.ToString(), StringLoader.GetString(ProtectedStrings.Store.Get(-1212814193 ^ -1212909543)));
                            if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired)
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(-101268441 ^ -101310051));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(391602692 ^ 391575230));
                            }
                            else
                            {
                                FixAllIssue = StringLoader.GetString(ProtectedStrings.Store.Get(1770885047 << 5 ^ 833657872));
                                Description = StringLoader.GetString(ProtectedStrings.Store.Get(-2064819938 << 2 ^ 330625388));
                            }
                        }
                        break;

                    case cEnumsAll.eFreeCleanSection.Security |
                         cEnumsAll.eFreeCleanSection.DiskSpeedup:
                    case cEnumsAll.eFreeCleanSection.Security |
                         cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case cEnumsAll.eFreeCleanSection.DiskSpeedup |
                         cEnumsAll.eFreeCleanSection.SystemSpeedup:
                    case cEnumsAll.eFreeCleanSection.Security |
                        cEnumsAll.eFreeCleanSection.DiskSpeedup |
                        cEnumsAll.eFreeCleanSection.SystemSpeedup:
                        {
                        }
                        break;
                }
                // Set only after the switch, so an exception above leaves the upgrade flag
                // unchanged.
                IsShowUpgradeNow = true;
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1521004816 ^ 1521034354), exc);
            }
        }        

        /// <summary>
        /// Maps the four visibility flags to one section. The checks run in a fixed order and each
        /// true flag overwrites e, but a second true flag turns the result into All. For example,
        /// only IsJunktrace gives DiskSpeedup, IsDriverUpdate with IsRegistry gives a count of 2
        /// and so All, and no true flag keeps None.
        /// </summary>
        private cEnumsAll.eFreeCleanSection GetFreeCleanSection(bool IsDriverUpdate, bool IsMalwate, bool IsJunktrace, bool IsRegistry)
        {
            cEnumsAll.eFreeCleanSection e = cEnumsAll.eFreeCleanSection.None;
            try
            {
                int tottalCount = 0;
                if (IsDriverUpdate)
                {
                    tottalCount += 1;
                    e = cEnumsAll.eFreeCleanSection.DriverUpdater;
                }
                if (IsMalwate)
                {
                    tottalCount += 1;
                    e = cEnumsAll.eFreeCleanSection.Security;
                }
                if (IsJunktrace)
                {
                    tottalCount += 1;
                    e = cEnumsAll.eFreeCleanSection.DiskSpeedup;
                }
                if (IsRegistry)
                {
                    tottalCount += 1;
                    e = cEnumsAll.eFreeCleanSection.SystemSpeedup;
                }

                if (tottalCount > 1)
                    e = cEnumsAll.eFreeCleanSection.All;
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(1099744582 >> 5 ^ 34468836), exc);
            }
            return e;
        }

        #endregion

        #region Private function

        /// <summary>
        /// Handler for the timer's CloseThis event. It resets the current timer and writes a log
        /// entry; it does not close a window itself. If the field is null when the event fires, the
        /// access throws and is logged.
        /// </summary>
        void CloseWindow()
        {
            try
            {
                m_objCountdownTimer.RestTimer();
                GlobalObjects.AppLogger.WriteLogVerbose(ProtectedStrings.Store.Get(~-99556602 ^ 99519199));
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(-1788059057 ^ -1787956217), exc);
            }
        }

        /// <summary>
        /// Handler for the timer's ShowTimer event. Each tick's text goes through the TimeLeft
        /// setter so the bound view refreshes.
        /// </summary>
        void UpdateTimeLeft(string sTimeLeft)
        {
            try
            {
                TimeLeft = sTimeLeft;
            }
            catch (System.Exception exc)
            {
                GlobalObjects.AppLogger.LogException(ProtectedStrings.Store.Get(~2092526299 ^ -2092498022), exc);
            }
        }

        #endregion

    }
}
