/*
 * Static helpers shared by the WPF views. They shorten display text and open purchase, support and
 * information web pages through Process.Start, using URLs that GlobalObjects.BuildUrl decorates.
 * They also read typed app settings, map threat and nag enums onto UI enums, compute window
 * positions from the screen work area, and force a reboot. Two static events let nag windows ask
 * the main application to show a screen or start a scan; ShowAppFromNags and StartScanFromNag
 * raise them only when a handler is subscribed. BuyNow picks a purchase plan from the activation
 * flow, then either calls OpenBuyNowPage, which gets its code from GetDiscountCode, or switches
 * the main window to the overview with a purchase nag. Most helpers catch and log their own
 * exceptions through GlobalObjects.AppLogger, so callers get a default or unchanged value instead
 * of an exception.
 */
namespace JALVEMEX.UIClasses
{
    using JOVeF9ieGdOoZdieyk5M;
    using Microsoft.Win32.TaskScheduler;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using JALVEMEX;
    using JALVEMEX.ViewModel;
    using JALVEMEX.ViewModel.FRMS;
    using JALVEMEX.ViewModel.Utils;
    using BrileDor.Base;
    using BrileDor.NagBase;
    using BrileDor.Settings;
    using BrileDor.Utility;

    public static class UIGlobalObjects
    {
        /// <summary>
        /// Backing field for eShowAppFromNags; it stays null until the first handler subscribes,
        /// and ShowAppFromNags checks for that null.
        /// </summary>
        private static UIGlobalObjects.delShowAppFromNags showAppFromNagsHandler;
        private static UIGlobalObjects.delStartScanFromNag startScanFromNagHandler;

        /// <summary>
        /// The add and remove accessors update the backing field without a lock: they snapshot the
        /// field, build a new invocation list, and swap it in only if the field still holds the
        /// snapshot, so two threads subscribing at once cannot overwrite each other.
        /// </summary>
        public static event UIGlobalObjects.delShowAppFromNags eShowAppFromNags
        {
            add
            {
                UIGlobalObjects.delShowAppFromNags current = showAppFromNagsHandler;
                UIGlobalObjects.delShowAppFromNags previous;
                do
                {
                    previous = current;
                    UIGlobalObjects.delShowAppFromNags combined = (UIGlobalObjects.delShowAppFromNags)Delegate.Combine(previous, value);
                    // CompareExchange returns whatever was in the field; if that equals the
                    // snapshot, the swap happened and the loop ends, otherwise the loop retries
                    // with the newer list it got back.
                    current = Interlocked.CompareExchange<UIGlobalObjects.delShowAppFromNags>(ref showAppFromNagsHandler, combined, previous);
                }
                while ((object)current != (object)previous);
            }
            // Same retry loop with Delegate.Remove; removing a handler that was never added leaves
            // the list unchanged, and removing the last handler sets the field back to null.
            remove
            {
                UIGlobalObjects.delShowAppFromNags current = showAppFromNagsHandler;
                UIGlobalObjects.delShowAppFromNags previous;
                do
                {
                    previous = current;
                    UIGlobalObjects.delShowAppFromNags combined = (UIGlobalObjects.delShowAppFromNags)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<UIGlobalObjects.delShowAppFromNags>(ref showAppFromNagsHandler, combined, previous);
                }
                while ((object)current != (object)previous);
            }
        }

        /// <summary>
        /// Same lock-free add and remove pattern as eShowAppFromNags, applied to the scan request
        /// raised by StartScanFromNag.
        /// </summary>
        public static event UIGlobalObjects.delStartScanFromNag eStartScanFromNag
        {
            add
            {
                UIGlobalObjects.delStartScanFromNag current = startScanFromNagHandler;
                UIGlobalObjects.delStartScanFromNag previous;
                do
                {
                    previous = current;
                    UIGlobalObjects.delStartScanFromNag combined = (UIGlobalObjects.delStartScanFromNag)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<UIGlobalObjects.delStartScanFromNag>(ref startScanFromNagHandler, combined, previous);
                }
                while ((object)current != (object)previous);
            }
            remove
            {
                UIGlobalObjects.delStartScanFromNag current = startScanFromNagHandler;
                UIGlobalObjects.delStartScanFromNag previous;
                do
                {
                    previous = current;
                    UIGlobalObjects.delStartScanFromNag combined = (UIGlobalObjects.delStartScanFromNag)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<UIGlobalObjects.delStartScanFromNag>(ref startScanFromNagHandler, combined, previous);
                }
                while ((object)current != (object)previous);
            }
        }

        /// <summary>
        /// Shortens only strings longer than 71 characters; null, empty or shorter text is returned
        /// unchanged. When a marker string fetched from UMPiTFmHVBI is missing or lies past index
        /// 71, the method keeps the first 35 and last 25 characters around a joiner. Otherwise it
        /// cuts the text at the marker and appends a suffix.
        /// </summary>
        internal static string ShortenText(string text)
        {
            try
            {
                if (!string.IsNullOrEmpty(text) && text.Length > 71)
                {
                    int separatorIndex = text.IndexOf(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2142556813 ^ 2142520515));
                    // A marker found at exactly index 71 still counts as close enough, so the text
                    // is cut there rather than split into head and tail.
                    if (separatorIndex > 71 || separatorIndex == -1)
                    {
                        int tailLength = 25;
                        string tail = text.Substring(text.Length - tailLength);
                        // Example: a 100-character string with no marker becomes characters 0 to
                        // 34, the joiner, then characters 75 to 99, keeping 60 original
                        // characters.
                        text = text.Substring(0, 35) + nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(627117515 - 1062562646 ^ -435616047) + tail;
                    }
                    else
                    {
                        // The marker itself and everything after it are dropped before the suffix
                        // is added; for example, a marker at index 20 leaves the first 20
                        // characters plus the suffix.
                        text = text.Substring(0, separatorIndex) + nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-418424767 ^ -418513691);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the text is returned as it stood when the exception was thrown, so
                // callers always get a string back.
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1370993802 ^ 1370820644), ex);
            }
            return text;
        }

        /// <summary>
        /// Variant of ShortenText with a caller-chosen limit. The same two cases apply, but the
        /// head is maxLength / 2 characters and the tail is maxLength / 2 - 10 characters.
        /// </summary>
        internal static string ShortenText(string text, int maxLength)
        {
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    int limit = maxLength;
                    if (text.Length > limit)
                    {
                        int separatorIndex = text.IndexOf(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1056470614 ^ 1056497688));
                        // The test is strictly greater than, so a marker sitting exactly at
                        // maxLength still selects the cut-at-marker branch.
                        if (separatorIndex > limit || separatorIndex == -1)
                        {
                            // Example: maxLength 80 gives a 40-character head and a 30-character
                            // tail. For a maxLength below 20 the tail length goes negative,
                            // Substring throws, and the catch returns the text unshortened.
                            int tailLength = limit / 2 - 10;
                            string tail = text.Substring(text.Length - tailLength);
                            text = text.Substring(0, limit / 2) + nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2111888068) + tail;
                        }
                        else
                        {
                            text = text.Substring(0, separatorIndex) + nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2091185427 - 1245675710 ^ 845664497);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(626333697 ^ 626506983), ex);
            }
            return text;
        }

        /// <summary>
        /// Opens the purchase page in a browser. The renew URL is used when the stored license is
        /// expired and the buy URL otherwise. The discount code, the lower-cased content type, the
        /// source and the plan's numeric value are all passed to BuildUrl.
        /// </summary>
        internal static void OpenBuyNowPage(string source = "", BrileDor.NagBase.cAPPDiscount discount = null, JALVEMEX.ViewModel.eUtmContentType contentType = JALVEMEX.ViewModel.eUtmContentType.Unknown, JALVEMEX.ViewModel.AppPurchasePlan purchasePlan = JALVEMEX.ViewModel.AppPurchasePlan.None)
        {
            try
            {
                string discountCode = GetDiscountCode(discount);
                // Only the launch method differs between the two branches; both build the URL the
                // same way.
                if (GlobalObjects.oSSLTLSUtils.IsTLS12Enabled())
                {
                    string url = GlobalObjects.BuildUrl(GlobalObjects.LicManager.regDetails.IsExprired ? GlobalObjects.GetURLRenewNow() : GlobalObjects.GetURLBuyNow(), true, discountCode, contentType.ToString().ToLower(), source, false, ((int)purchasePlan).ToString());
                    // With TLS 1.2 enabled, the URL is passed as an argument to the executable
                    // that GetInternetExplorerExe names, instead of going to the default handler.
                    Process.Start(GlobalObjects.GetInternetExplorerExe(), url);
                }
                else
                {
                    // Process.Start with a bare URL hands it to the shell, which opens whatever
                    // program is registered for the link.
                    Process.Start(GlobalObjects.BuildUrl(GlobalObjects.LicManager.regDetails.IsExprired ? GlobalObjects.GetURLRenewNow() : GlobalObjects.GetURLBuyNow(), true, discountCode, contentType.ToString().ToLower(), source, false, ((int)purchasePlan).ToString()));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1372644214 ^ -1372735048), ex);
            }
        }

        /// <summary>
        /// Entry point for purchase buttons. A null discount falls back to App.oAPPDiscount. A plan
        /// chosen by the caller goes straight to OpenBuyNowPage, while a plan of None lets
        /// GlobalObjects.AppActivationFlow decide what happens.
        /// </summary>
        internal static void BuyNow(string source = "", BrileDor.NagBase.cAPPDiscount discount = null, JALVEMEX.ViewModel.eUtmContentType contentType = JALVEMEX.ViewModel.eUtmContentType.Unknown, JALVEMEX.ViewModel.AppPurchasePlan purchasePlan = JALVEMEX.ViewModel.AppPurchasePlan.None)
        {
            try
            {
                if (discount == null)
                {
                    discount = App.oAPPDiscount;
                }
                if (purchasePlan == JALVEMEX.ViewModel.AppPurchasePlan.None)
                {
                    // In the two price-plan flows no browser opens; the user is taken to the
                    // in-app overview with a purchase nag instead.
                    switch (GlobalObjects.AppActivationFlow)
                    {
                        case cEnumsAll.eActivationFlow.None:
                            {
                                // With no activation flow, the buy page opens for the Premium
                                // plan.
                                purchasePlan = JALVEMEX.ViewModel.AppPurchasePlan.Premium;
                                OpenBuyNowPage("", discount, contentType, purchasePlan);
                                return;
                            }
                        case cEnumsAll.eActivationFlow.PricePlan:
                            {
                                purchasePlan = JALVEMEX.ViewModel.AppPurchasePlan.PremiumPlus;
                                // The main window is brought forward before its DataContext is
                                // read. If that DataContext is not a MainWindowViewModel, the
                                // as-cast yields null, the call throws, and the exception is
                                // logged below.
                                UtilsWindows.GoToMainWindow();
                                (((FrameworkElement)App.oMainWindowReference).DataContext as MainWindowViewModel).MainScreenOpener(cEnumsAll.eMainScreen.OverviewWithPurchaseNag,JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                                return;
                            }
                        case cEnumsAll.eActivationFlow.PricePlanWithFree:
                            {
                                purchasePlan = JALVEMEX.ViewModel.AppPurchasePlan.Premium;
                                UtilsWindows.GoToMainWindow();
                                (((FrameworkElement)App.oMainWindowReference).DataContext as MainWindowViewModel).MainScreenOpener(cEnumsAll.eMainScreen.OverviewWithPurchaseNag, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview);
                                return;
                            }
                        default:
                            {
                                // Any other flow value opens the buy page with the plan still
                                // None.
                                OpenBuyNowPage("", discount, contentType, purchasePlan);
                                return;
                            }
                    }
                }
                // Reached only when the caller supplied a plan, so the activation flow is not
                // consulted at all.
                OpenBuyNowPage("", discount, contentType, purchasePlan);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1069239904 ^ 1600418238 ^ 1625135790), ex);
            }
        }

        internal static void OpenSupportPage()
        {
            try
            {
                // Information pages pass false as BuildUrl's second argument and no discount,
                // unlike the buy pages, which pass true and a code.
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetURLSupport(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-873524237 << 5 ^ 2111992906), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797505545), ex);
            }
        }

        internal static void OpenWebsite()
        {
            try
            {
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetURLWeb(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1433142554 ^ 1433145136), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1433142554 ^ 1433313532), ex);
            }
        }

        internal static void OpenRecommendedBuyNowPage(string source = "", BrileDor.NagBase.cAPPDiscount discount = null, JALVEMEX.ViewModel.eUtmContentType contentType = JALVEMEX.ViewModel.eUtmContentType.Unknown)
        {
            try
            {
                string discountCode = GetDiscountCode(discount);
                if (GlobalObjects.oSSLTLSUtils.IsTLS12Enabled())
                {
                    string url = GlobalObjects.BuildUrl(GlobalObjects.GetRecommendedBuyNow(), true, discountCode, contentType.ToString().ToLower(), source, false, "");
                    Process.Start(GlobalObjects.GetInternetExplorerExe(), url);
                }
                else
                {
                    Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetRecommendedBuyNow(), true, discountCode, contentType.ToString().ToLower(), source, false, ""));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362441104), ex);
            }
        }

        internal static void OpenManualDriverInstallPage()
        {
            try
            {
                // Same BuildUrl pattern as the support and website pages, with its own content
                // label fetched from UMPiTFmHVBI.
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetManualDriverInstallURL(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564832315), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1946981726 ^ -1947087680), ex);
            }
        }

        internal static void PlaySound(string FilePath)
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(367450201 ^ 367296237), new object[0]);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(517851197 ^ 517959407), ex);
            }
        }

        internal static void OpenLicenseAgreementPage()
        {
            try
            {
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetLicenseAggrementURL(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(527458904 + 585039250 ^ 1112495552), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1841781625 ^ -1808092488 ^ -100708567), ex);
            }
        }

        /// <summary>
        /// With buildUrl false, the string is started as given, so it must be a complete URL or a
        /// path that Process.Start can open.
        /// </summary>
        internal static void OpenUrl(string url, bool buildUrl = false)
        {
            try
            {
                if (buildUrl)
                {
                    Process.Start(GlobalObjects.BuildUrl(url, false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1829033350 ^ 1829035948), "", false, ""));
                }
                else
                {
                    Process.Start(url);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-797597089 ^ -797506237), ex);
            }
        }

        internal static void OpenMoneyBackPage(string source = "", JALVEMEX.ViewModel.eDiscount discount = JALVEMEX.ViewModel.eDiscount.Unknown, JALVEMEX.ViewModel.eUtmContentType contentType = JALVEMEX.ViewModel.eUtmContentType.Unknown)
        {
            try
            {
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetMoneyBackURL(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1988698024 ^ 1988695426), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1598144312 ^ 1598232694), ex);
            }
        }

        internal static void OpenCheckMarkSealPage()
        {
            try
            {
                // The only page helper here that starts its URL without passing it through
                // BuildUrl first.
                Process.Start(GlobalObjects.GetCheckMarkSealURL());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(627117515 - 1062562646 ^ -435616263), ex);
            }
        }

        internal static void OpenUninstallInstructionPage()
        {
            try
            {
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetUninstallInstructionUrl(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1681861111 >> 5 ^ 52556645), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1634012046 ^ 1634184284), ex);
            }
        }

        internal static void OpenPrivacyPolicyPage()
        {
            try
            {
                Process.Start(GlobalObjects.BuildUrl(GlobalObjects.GetPrivacyPolicyURL(), false, null, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(2119296919 ^ 2119298493), "", false, ""));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1370993802 ^ 1370823852), ex);
            }
        }

        /// <summary>
        /// Returns default(T) when the key is absent or its value cannot be converted; for example,
        /// GetAppSetting&lt;int&gt; on the value "abc" gives 0 after the FormatException is logged.
        /// </summary>
        internal static T GetAppSetting<T>(string key)
        {
            T value = default(T);
            try
            {
                // Enumerable.Contains on AllKeys uses ordinal string equality, so the key must
                // match the configured key's case exactly.
                if (ConfigurationManager.AppSettings.AllKeys.Contains<string>(key))
                {
                     // Convert.ChangeType parses with the current thread culture, which matters
                     // for settings that hold decimal numbers.
                     value = (T)Convert.ChangeType(ConfigurationManager.AppSettings[key], typeof(T));
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(633201251 ^ 633293327), ex);
            }
            return value;
        }

        /// <summary>
        /// Folds the engine's five threat levels into two UI levels: Severe and Critical become
        /// High, and every other value, including numbers with no named member, becomes Moderate.
        /// The method never returns Low or None.
        /// </summary>
        internal static JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel GetMalwareThreatLevel(int threatLevel)
        {
            JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate;
            try
            {
                // Casting an int to an enum never fails, so unexpected numbers reach the default
                // case instead of throwing.
                switch ((cEnumsAll.eThreatLevel)threatLevel)
                {
                    case cEnumsAll.eThreatLevel.Low:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate;
                            break;
                        }
                    case cEnumsAll.eThreatLevel.Moderate:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate;
                            break;
                        }
                    case cEnumsAll.eThreatLevel.Substantial:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate;
                            break;
                        }
                    case cEnumsAll.eThreatLevel.Severe:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.High;
                            break;
                        }
                    case cEnumsAll.eThreatLevel.Critical:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.High;
                            break;
                        }
                    default:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1965344832 ^ -1965449366), ex);
            }
            return level;
        }

        /// <summary>
        /// Maps each UI threat level onto the scan-completed level of the same name; NoImpact comes
        /// back only for values outside the four listed cases.
        /// </summary>
        internal static JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel GetScanCompletedLevel(JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel threatLevel)
        {
            JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel level = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.NoImpact;
            try
            {
                switch (threatLevel)
                {
                    case JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.None:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.None;
                            break;
                        }
                    case JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Low:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.Low;
                            break;
                        }
                    case JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.Moderate:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.Moderate;
                            break;
                        }
                    case JALVEMEX.ViewModel.Utils.cUIEnum.eMalwareThreatLevel.High:
                        {
                            level = JALVEMEX.ViewModel.Utils.cUIEnum.eScanCompletedlevel.High;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1558230905 << 3 ^ -418966748), ex);
            }
            return level;
        }

        internal static void OpenOneTimeFreeKeyPage()
        {
            try
            {
                // The URL template's first placeholder gets the CRC-64 of the machine's MAC
                // address as a decimal string, and the second gets the fixed value 166. A template
                // with placeholders beyond {1} throws a FormatException, which is logged.
                Process.Start(string.Format(GlobalObjects.GetOneTimeFreeKeyURL(), ControlExtensions.GetCrcInt64(NativeWin32Calls.GetMACAddress()).ToString(), 166.ToString()));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608524178), ex);
            }
        }

        /// <summary>
        /// Returns the right edge of the desktop work area, the x position just past the screen's
        /// usable right side; dWidth is returned only if reading SystemParameters fails.
        /// </summary>
        public static double GetFromSize(double dWidth)
        {
            double size = dWidth;
            try
            {
                size = SystemParameters.WorkArea.BottomRight.X;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1022260287 ^ -1022156111), e);
            }
            return size;
        }

        public static double GetToSize(double dWidth)
        {
            double size = dWidth;
            try
            {
                // Example: a work area whose right edge is at 1920 and a width of 400 give 1520,
                // placing a window of that width flush against the right edge.
                size = SystemParameters.WorkArea.BottomRight.X - dWidth;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111553541), e);
            }
            return size;
        }

        public static double GetLeftSize(double dWidth)
        {
            double size = dWidth;
            try
            {
                // Same calculation as GetToSize, so both return the same x position for the same
                // width.
                size = SystemParameters.WorkArea.BottomRight.X - dWidth;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~-1866330524 ^ 1866422355), e);
            }
            return size;
        }

        public static double GetTopSize(double dHeight)
        {
            double size = dHeight;
            try
            {
                // Example: a work area whose bottom edge is at 1040 and a height of 300 give 740,
                // placing the window flush against the bottom above the taskbar area.
                size = SystemParameters.WorkArea.BottomRight.Y - dHeight;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(858722969 ^ 858635119), e);
            }
            return size;
        }

        /// <summary>
        /// Lets a nag window ask the main application to show a screen, with an optional input
        /// object passed through untouched; nothing happens when no handler is subscribed.
        /// </summary>
        public static void ShowAppFromNags(BrileDor.Base.cEnumsAll.eMainScreen oMainScreen, object oInput = null)
        {
            try
            {
                if (UIGlobalObjects.showAppFromNagsHandler != null)
                {
                    // If one subscriber throws, the subscribers after it in the invocation list do
                    // not run; the exception is logged and the call returns normally.
                    UIGlobalObjects.showAppFromNagsHandler(oMainScreen, oInput);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1162681528 ^ 1162851994), ex);
            }
        }

        /// <summary>
        /// Raises the scan request with the nag object; exceptions from subscribers are logged here
        /// and do not reach the caller.
        /// </summary>
        public static void StartScanFromNag(object oNag)
        {
            try
            {
                if (UIGlobalObjects.startScanFromNagHandler != null)
                {
                    UIGlobalObjects.startScanFromNagHandler(oNag);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-656057135 ^ 1919794388 ^ -1433777565), ex);
            }
        }

        public static BrileDor.Base.cEnumsAll.eAppScanSection GetAppSectionFromSmartNag(BrileDor.Base.cEnumsAll.eSmartAppNag oSmartAppNag)
        {
            BrileDor.Base.cEnumsAll.eAppScanSection appScanSection = BrileDor.Base.cEnumsAll.eAppScanSection.None;
            try
            {
                switch (oSmartAppNag)
                {
                    // Low system-drive space and junk/privacy nags both lead to the same
                    // junk/privacy scan section.
                    case cEnumsAll.eSmartAppNag.SystemDriveSpace:
                    case cEnumsAll.eSmartAppNag.JunkPrivacy:
                        {
                            appScanSection = cEnumsAll.eAppScanSection.JunkPrivacy;
                            break;
                        }
                    case cEnumsAll.eSmartAppNag.OutdatedDriver:
                        {
                            appScanSection = cEnumsAll.eAppScanSection.DriverUpdater;
                            break;
                        }
                    case cEnumsAll.eSmartAppNag.Malware:
                        {
                            appScanSection = cEnumsAll.eAppScanSection.Malware;
                            break;
                        }
                    case cEnumsAll.eSmartAppNag.InvalidRegistry:
                        {
                            appScanSection = cEnumsAll.eAppScanSection.InvalidRegistry;
                            break;
                        }
                    // Nag kinds without a section mapping return None, and callers need to handle
                    // that value.
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception excep)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(899669098 ^ 899512006), excep);
            }
            return appScanSection;
        }

        /// <summary>
        /// Builds the code that goes into the purchase URL. A non-empty coupon wins; otherwise a
        /// nonzero discount value is formatted into a pattern string, and zero gives an empty
        /// string. A null discount argument applies the same rules to App.oAPPDiscount.
        /// </summary>
        private static string GetDiscountCode(BrileDor.NagBase.cAPPDiscount discount)
        {
            string discountCode = "";
            try
            {
                if (discount != null)
                {
                    if (string.IsNullOrEmpty(discount.AppDiscountCoupon))
                    {
                        // Example: a discount with an empty coupon and a discount value of 30
                        // yields the fetched pattern formatted with 30; a value of 0 yields an
                        // empty string, so no code is sent.
                        discountCode = (int)discount.AppDiscount != 0 ? string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-916910999 ^ -916740243), Convert.ToInt32(discount.AppDiscount)) : "";
                    }
                    else
                    {
                        discountCode = discount.AppDiscountCoupon;
                    }
                }
                else if (string.IsNullOrEmpty(App.oAPPDiscount.AppDiscountCoupon))
                {
                    // If App.oAPPDiscount itself is null, the property access throws, the
                    // exception is logged, and an empty code is returned.
                    discountCode = (int)App.oAPPDiscount.AppDiscount != 0 ? string.Format(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~2040938231 ^ -2040829428), Convert.ToInt32(App.oAPPDiscount.AppDiscount)) : "";
                }
                else
                {
                    discountCode = App.oAPPDiscount.AppDiscountCoupon;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1866141210 ^ -1866048772), ex);
            }
            return discountCode;
        }

        /// <summary>
        /// Reboots the machine immediately. Unless called from a driver restore, it first replaces
        /// the logon schedule with a logon-triggered task that runs this executable with a fetched
        /// argument, so the application starts again at the next sign-in.
        /// </summary>
        public static void ForceRebootSystem(bool IsFromDriverRestore = false)
        {
            try
            {
                try
                {
                    GlobalObjects.AppLogger.WriteLogVerbose(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640873964), new object[0]);
                    if (IsFromDriverRestore)
                    {
                        GlobalObjects.AppLogger.WriteLogVerbose(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-643000487 << 6 ^ 1797750228), new object[0]);
                    }
                    else
                    {
                        // The existing logon schedule is deleted before the reboot schedule is
                        // registered, so only the reboot task is left under the logon trigger.
                        GlobalObjects.oTaskScheduler.DeleteSchedule(GlobalObjects.GetLogonScheduleName(), true);
                        // The task is registered before the reboot request, because once Shutdown
                        // succeeds nothing after it in this method can be relied on to run.
                        GlobalObjects.oTaskScheduler.SetSchedule(new cTaskScheduleSettngs
                        {
                            ScheduleName = GlobalObjects.GetLogonRebbotScheduleName(),
                            FileName = GlobalObjects.GetExecutablePath(),
                            Args = nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(20033430 ^ 20155556),
                            oScheduleType = TaskTriggerType.Logon
                        });
                    }
                    // Both paths, with or without the scheduled task, end in a forced reboot
                    // through oHelper.
                    GlobalObjects.oHelper.Shutdown(cEnumsAll.eShutDownType.ForcedReboot);
                }
                catch (Exception excep)
                {
                    GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1640961154 ^ 1640873824), excep);
                    // If scheduling or the helper's reboot throws, a separate process is started
                    // with two fetched strings as a second way to restart; if that also fails, the
                    // outer catch logs it.
                    Process.Start(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-327423474 << 4 ^ -943977288), nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1554250450 ^ -814536462 ^ -1814921652));
                }
            }
            catch (Exception excep)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(844041626 ^ 843948316), excep);
            }
        }

        #region Small helpers the callers name

        /// <summary>
        /// The first nLength characters of sText.
        /// </summary>
        internal static string Left(string sText, int nLength) => (sText != null && sText.Length > nLength) ? sText.Substring(0, nLength) : sText;

        /// <summary>
        /// Disables the control that started a long request (and shows the wait cursor) until the
        /// request ends; bIsEnabled true gives it back.
        /// </summary>
        internal static void SetBusyState(UIElement oSource, bool bIsEnabled)
        {
            try
            {
                // The work is marshalled to the application's dispatcher because a WPF element's
                // properties and the mouse cursor override may only be set from the UI thread.
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    if (oSource != null)
                    {
                        oSource.IsEnabled = bIsEnabled;
                    }
                    // The cursor override is global, not tied to oSource, and calls are not
                    // counted: after two busy calls, a single call with bIsEnabled true clears the
                    // wait cursor.
                    System.Windows.Input.Mouse.OverrideCursor = bIsEnabled ? null : System.Windows.Input.Cursors.Wait;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UIGlobalObjects.SetBusyState", ex);
            }
        }

        /// <summary>
        /// Clears the record of where the user came from to buy or activate, once the activation has
        /// been answered.
        /// </summary>
        internal static void LogClear()
        {
            GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.None;
        }

        #endregion

        /// <summary>
        /// Runs once, before any static member of the class is first used; if either constructor
        /// throws, the exception is logged and the field it would have filled stays null.
        /// </summary>
        static UIGlobalObjects()
        {
            try
            {
                LicMWeb = new LCMWeb();
                oNotificationManager = new cNotificationManager();
            }
            catch (Exception excep)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(988579493 << 4 ^ -1362440648), excep);
            }
        }

        /// <summary>
        /// Shared instances created by the static constructor and exposed as writable public
        /// fields, so any code can replace them.
        /// </summary>
        public static cNotificationManager oNotificationManager;
        public static LCMWeb LicMWeb;

        /// <summary>
        /// Signature every eShowAppFromNags handler must match: the target main screen plus an
        /// optional input object.
        /// </summary>
        public delegate void delShowAppFromNags(BrileDor.Base.cEnumsAll.eMainScreen oMainScreen, object oInput);

        /// <summary>
        /// Signature for eStartScanFromNag handlers; the nag object is passed untyped, and handlers
        /// must cast it themselves.
        /// </summary>
        public delegate void delStartScanFromNag(object oNag);
    }
}
