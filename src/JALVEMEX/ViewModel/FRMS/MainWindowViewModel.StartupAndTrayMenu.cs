/*
 * Startup and tray behaviour for the main window's view model. It builds the language list and
 * picks the current language, and it writes a country description from the machine's country code.
 * It also visits a silent-install URL once, guarded by a registry flag, can pause startup for a
 * registry-set number of minutes, and runs the system-tray icon with its menu handlers. Every
 * method with a body wraps its work in try/catch and logs through GlobalObjects.AppLogger, so
 * failures are recorded rather than thrown to callers. InitTrayIcon must run before
 * ShowMainWindow, which writes to _trayIcon, and AppBarMenu_CloseApp_Click sets _trayIcon to null
 * before shutdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;  // This is referenced for Managing Logs
using BrileDor.Utility;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Net;
using System.Threading;
using System.Globalization;
using System.Windows.Controls;
using Microsoft.Win32;
using JALVEMEX.UIClasses;
using System.Drawing;

namespace JALVEMEX.ViewModel.FRMS
{
    public partial class MainWindowViewModel : cBaseWindowModel
    {
        /// <summary>
        /// Appends four fixed entries to the global language list, then picks CurrentLanguage. It
        /// first tries an exact, case-sensitive match of the saved LangAbv against ShortNameAbv
        /// (for example "Français"), then falls back to the system language. The list is not
        /// cleared first, so a second call adds duplicates, and FirstOrDefault still returns the
        /// earliest match. Being static, it works only on GlobalObjects state.
        /// </summary>
        static void InitLanguageSettings()
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Add(new LanguageSettings { eLangId = cEnumsAll.LangId.English, HasVoiceOver = true, IniFileName = "Eng_UK.ini", FullName = "English (UK)", ShortNameAbv = "English", Name = "English (UK)", sLangIconPath = "pack://application:,,,/Resources;component/Images/eng.png", sCulture_Name = "en-GB" });
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Add(new LanguageSettings { eLangId = cEnumsAll.LangId.German_Standard, HasVoiceOver = true, IniFileName = "German_Standard.ini", FullName = "German Standard", ShortNameAbv = "German", Name = "Deutsche (Standard)", sLangIconPath = "pack://application:,,,/Resources;component/Images/de.png", sCulture_Name = "de-DE" });
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Add(new LanguageSettings { eLangId = cEnumsAll.LangId.Japanese, HasVoiceOver = true, IniFileName = "Japanese.ini", FullName = "Japanese", ShortNameAbv = "Japanese", Name = "Japanese (日本語)", sLangIconPath = "pack://application:,,,/Resources;component/Images/ja.png", sCulture_Name = "ja-JP" });
                GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.Add(new LanguageSettings { eLangId = cEnumsAll.LangId.French_Standard, HasVoiceOver = true, IniFileName = "French_Standard.ini", FullName = "French Standard", ShortNameAbv = "Français", Name = "Français Standard", sLangIconPath = "pack://application:,,,/Resources;component/Images/fr.png", sCulture_Name = "fr-FR" });

                // if already set
                if (!string.IsNullOrEmpty(GlobalObjects.GENERAL_SETTINGS.LangAbv))
                {
                    // A saved LangAbv that matches no ShortNameAbv sets CurrentLanguage to null
                    // here, which passes the choice to the system-language fallback below.
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.FirstOrDefault(l => l.ShortNameAbv == GlobalObjects.GENERAL_SETTINGS.LangAbv);
                }

                // if not found via lang in general settings, use system default language
                if (GlobalObjects.GENERAL_SETTINGS.CurrentLanguage == null)
                {
                    // This matches the FullName against the English name of the system culture's
                    // language. If nothing matches, CurrentLanguage stays null.
                    string sSysLangName = System.Globalization.CultureInfo.GetCultureInfo(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName).EnglishName;
                    // Example: on a de-DE machine the two-letter name is "de", its EnglishName is
                    // "German", and "German Standard" starts with it. On an es-ES machine
                    // "Spanish" matches none of the four FullName values.
                    GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.FirstOrDefault(l => l.FullName.StartsWith(sSysLangName, StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: InitLanguageSettings", Ex);
            }
        }


        /// <summary>
        /// Builds GlobalObjects.sCountryNames from the machine's country code. The code is first
        /// looked up in a local list holding a single "_Force" test entry, and otherwise turned
        /// into a native region name by GetCountryName. Entries with the detected code are then
        /// removed and the remaining codes are listed in parentheses. Example: code "DE" finds no
        /// local entry, GetCountryName gives "Deutschland", nothing is removed, and the text reads
        /// "This Computer's Country: Deutschland (_Force)". Code "_Force" gives its test name
        /// followed by empty parentheses.
        /// </summary>
        void DetectRegionAndLoadStrings()
        {
            List<CountrySettings> lsCountrySettings = null;
            try
            {
                lsCountrySettings = new List<CountrySettings>
                {
                   new CountrySettings { sCoutnryCode = "_Force", sCountryName = "_Force Test Country NativeName" }
                };
                string sCountryCode = GlobalObjects.GetCountryCode(true);

                string sCurRegion = "";
                CountrySettings CurCountrySetting = null;
                // The inner try means a failed lookup leaves sCurRegion empty, so the defaults
                // below still produce a string.
                try
                {
                    CurCountrySetting = lsCountrySettings.Where(c => c.sCoutnryCode == sCountryCode).FirstOrDefault();
                    if (CurCountrySetting != null)
                        sCurRegion = CurCountrySetting.sCountryName;
                    else
                        sCurRegion = GetCountryName(sCountryCode);
                }
                catch (Exception Ex)
                {
                    GlobalObjects.AppLogger.LogException("MainWindowViewModel :: DetectRegionAndLoadStrings :: CountrySettings", Ex);
                }
                finally
                { CurCountrySetting = null; }


                // The "US" default is applied only after the name lookup, so an empty code is
                // looked up as empty. If that lookup finds no name, the region text becomes ".Net
                // UnKnown", and since no entry has code "US" the list stays "(_Force)".
                if (string.IsNullOrEmpty(sCountryCode))
                    sCountryCode = "US";

                if (string.IsNullOrEmpty(sCurRegion))
                    sCurRegion = ".Net UnKnown";




                // Remove Existing
                lsCountrySettings.RemoveAll(c => c.sCoutnryCode == sCountryCode);

                GlobalObjects.sCountryNames = string.Format("This Computer's Country: {0} ({1})", sCurRegion, string.Join(", ", lsCountrySettings.Select(c => c.sCoutnryCode).ToArray()));
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: DetectRegionAndLoadStrings", Ex);
            }
            finally
            { lsCountrySettings = null; }
        }

        /// <summary>
        /// Scans every specific culture, builds a RegionInfo from each, and returns the NativeName
        /// of the first one whose two- or three-letter ISO region code equals sCountryCode. The
        /// comparison is exact and case-sensitive: "DE" or "DEU" finds Germany, while "de" finds
        /// nothing. Several cultures share one region, and the first in enumeration order wins.
        /// Returns an empty string when nothing matches or the scan throws.
        /// </summary>
        string GetCountryName(string sCountryCode)
        {
            string sRetVal = "";
            try
            {
                RegionInfo region = CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(ri => new RegionInfo(ri.Name)).FirstOrDefault(ri => (string.Equals(ri.TwoLetterISORegionName, sCountryCode) || string.Equals(ri.ThreeLetterISORegionName, sCountryCode)));
                if (region != null)
                    sRetVal = region.NativeName;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: GetCountryName", ex);
            }
            return sRetVal;
        }



        /// <summary>
        /// Visits the silent-install URL only while the install flag reads 0. It runs only when the
        /// stored URL is non-empty and the flag is 0, which is also the default when the value is
        /// absent. Afterwards it writes 1 as a DWORD, so later starts skip it. The flag is written
        /// once navigation has been started, not once it completes. If BuildUrl or the navigation
        /// call throws, the flag stays 0 and the next start tries again.
        /// </summary>
        void TrackInstallForSilent()
        {
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("TrackInstallForSilent :: Start");
                int iDoneSilentInstall = GlobalObjects.GetCommonRegValue<int>("HasTotalSecurityInstalled", 0);    // Silent Install Reg Value
                string sURLForSilent = GlobalObjects.GetCommonRegValue<string>("TotalSecurityLinkForSilent", "");    // Silent Install Reg Value
                GlobalObjects.AppLogger.WriteLogVerbose("TrackInstallForSilent :: sURLForSilent: " + sURLForSilent);

                if (!string.IsNullOrEmpty(sURLForSilent) && iDoneSilentInstall == 0)
                {
                    sURLForSilent = GlobalObjects.BuildUrl(sURLForSilent, false, null, "silent", "", false, "");

                    // When IsHideAfterInstallPage is true the page loads through
                    // NavigateToLinkSilently's WebBrowser path; otherwise OpenUrl opens it.
                    if (GlobalObjects.IsHideAfterInstallPage())
                    {
                        // Navigate silently in a hidden browser
                        NavigateToLinkSilently(sURLForSilent, true);
                    }
                    else
                    {
                        // Regular Silent OEM Install (Open Link and Keep the App Running)
                        UIGlobalObjects.OpenUrl(sURLForSilent, false);
                    }

                    // Mark as Done for Reference Later
                    GlobalObjects.SetCommonRegValue<int>("HasTotalSecurityInstalled", 1, RegistryValueKind.DWord);

                }


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: TrackInstallForSilent", ex);
            }
        }


        /// <summary>
        /// With bWait true, the URL is loaded in a WinForms WebBrowser that is never shown, and
        /// script error dialogs are suppressed. Navigate returns at once and the page loads
        /// asynchronously. With bWait false, a thread-pool work item sends a plain HTTP request and
        /// closes the response without reading it. The catch below covers only queuing that work,
        /// not the request itself.
        /// </summary>
        void NavigateToLinkSilently(string sURLForSilent, bool bWait = true)
        {
            try
            {
                if (bWait == true)
                {
                    System.Windows.Forms.WebBrowser webBrowserForClose = new System.Windows.Forms.WebBrowser();
                    webBrowserForClose.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(BrowserForClose_DocumentCompleted);      // Bind Event to Handler
                    webBrowserForClose.ScriptErrorsSuppressed = true;      // Suppress the Script Error JS Dialog
                    webBrowserForClose.Navigate(sURLForSilent);
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(newTracking =>
                    {
                        HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(sURLForSilent);
                        ((HttpWebResponse)hwr.GetResponse()).Close();
                    });

                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: NavigateToLinkSilently :: {0}", sURLForSilent), ex);
            }
        }

        private void BrowserForClose_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Blocks the calling thread for the number of minutes in the NotifyWaitForMins registry
        /// value; zero, negative or absent values skip the wait. Example: 5 minutes gives 5 × 1000
        /// × 60 = 300000 ms. Values above 35791 minutes no longer fit the int product.
        /// </summary>
        void SetDelay()
        {
            try
            {
                int iWaitForMins = GlobalObjects.GetCommonRegValue<int>("NotifyWaitForMins", 0);    // Notify Delay
                if (iWaitForMins > 0)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("MainWindowViewModel :: NotifyWaitForMins: {0}", iWaitForMins);
                    Thread.Sleep(iWaitForMins * 1000 * 60);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: SetDelay", ex);
            }
        }


        /// <summary>
        /// Clears the silent-start flag, restores the tray tooltip, marks the app as no longer in
        /// the tray and shows the main window. _trayIcon must exist at this point. Before
        /// InitTrayIcon, or after the close handler nulls it, the tooltip line throws, the
        /// exception is logged and ShowMainApp is not reached.
        /// </summary>
        public void ShowMainWindow()
        {
            try
            {
                if (GlobalObjects.SILENT_APP)
                {
                    GlobalObjects.SILENT_APP = false;
                }
                // Start Main Window
                _trayIcon.Text = GlobalObjects.GetProductNameDesc();
                GlobalObjects.AppMinimizedToShellTray = false;
                App.AppWindow.ShowMainApp();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: ShowMainWindow", ex);
            }
        }


        /// <summary>
        /// Handles a close request from the tray. Returns true when the app is busy and closing was
        /// refused; in that case the window is restored and a busy dialog is shown. Returns false
        /// when the close went ahead or an exception was logged. The taskbar refresh runs on both
        /// branches but is skipped if an earlier step throws.
        /// </summary>
        public bool TaskBarMenuCloseWindows()
        {
            bool bRetVal = false;
            try
            {
                if (GlobalObjects.IsAppBusy())
                {
                    // First Restore Window
                    App.AppWindow.WinState_Restore();
                    JALVEMEX.ViewModel.Dialogs.cDialogNotifier.InformDialog(StringLoader.GetString("DialogAppBusyMessageTitle"),
                                                                        StringLoader.GetString("DialogAppBusyMessage"),
                                                                       JALVEMEX.ViewModel.Dialogs.MessageDialogType.OK);
                    bRetVal = true;
                }
                else
                {
                    // Close is dispatched onto the UI thread so the window's closing handlers run
                    // there; OnCloseWindow is then called from this method.
                    JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () => Application.Current.MainWindow.Close());    // Trigger Close Event
                    OnCloseWindow();
                }

                // Always do Cleanup
                NativeWin32Calls.RefreshTaskbarArea();      // Used inorder to Refresh the Taskbar Hidden Icons

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MainWindowViewModel :: TaskBarMenuCloseWindows", ex);
            }



            return bRetVal;
        }



        /// <summary>
        /// Event fired any time a message is received from another instance of the application.
        /// 
        /// This is the watcher event, that gets triggered when multiple instances (or calls) are made to the instance manager.
        /// </summary>
        /// <param name="lsParams">The parameters sent by the remote instance to this instance.</param>
        public void InstaneManager_MessageReceived(List<string> lsParams)
        {
            // Any message from another instance brings the main window forward on the UI thread.
            // The finally block empties GlobalObjects.CURARGS_LIST whether or not that succeeds.
            try
            {
                // Pass Message Received from other Instances and pass back the Parameters
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () => App.AppWindow.ShowMainApp());
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: InstaneManager_MessageReceived"), ex);
            }
            finally
            {
                if (GlobalObjects.CURARGS_LIST != null)
                    GlobalObjects.CURARGS_LIST.Clear();
            }
        }

        /// <summary>
        /// Covers three cases. An empty sParam checks whether the command-line parameters contain
        /// "resultswin". "sysnotifyclick" returns true without consulting the command line. Any
        /// other value returns false, and an exception while reading parameters is logged and also
        /// gives false.
        /// </summary>
        bool CommandParam_Exists(string sParam="")
        {
            bool bFoundParam = false;
            try
            {
                if (string.IsNullOrEmpty(sParam))
                {
                    if (GlobalObjects.GetCommandLineParams().Contains("resultswin"))
                        bFoundParam = true;
                }
                else if (sParam == "sysnotifyclick")
                {
                    // App Bar Clicked Param Text passed via notification center when clicking the App Msg
                    bFoundParam = true;
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: CommandParam_Exists"), ex);
            }
            return bFoundParam;
        }


        #region WPF Toolkit UI

        /// <summary>
        /// Creates the tray NotifyIcon with a 16×16 icon taken from the application resource and
        /// wires the balloon-click, double-click and mouse-click handlers. It then calls
        /// Create_ShellTrayIconWithDelay(true), which shows the icon and hides the main window. The
        /// three taskbar refreshes run before the icon is created.
        /// </summary>
        void InitTrayIcon()
        {
            try
            {
                // Refresh to get rid of Duplicate Icons being shown. If hidden in the Taskbar Overflow.
                for (int iCnt = 0; iCnt < 3; iCnt++)
                    NativeWin32Calls.RefreshTaskbarArea();      // Used in order to refresh all system tray icons if there are more than 2 duplicated (hidden) icons registered


                // Add the Notify Icon Tray
                _trayIcon = new System.Windows.Forms.NotifyIcon();
                _trayIcon.Icon = new System.Drawing.Icon(Properties.Resources.application, new System.Drawing.Size(16, 16));
                _trayIcon.BalloonTipClicked += new EventHandler(TrayIconClickHandler);
                _trayIcon.DoubleClick += new EventHandler(TrayIconDoubleClickHandler);
                _trayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(TrayIconMouseClickHandler);

                Create_ShellTrayIconWithDelay(true);

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: InitTrayIcon"), ex);
            }
        }



        /// <summary>
        /// Does its work on the UI thread through the dispatcher. It makes the tray icon visible,
        /// and when bMinimized is true also has NativeWin32Calls set this executable's tray icon to
        /// shown. It then flags the app as minimized to the tray and hides the main window. The
        /// inner try logs failures raised while the delegate runs; the outer one logs failures from
        /// dispatching it.
        /// </summary>
        void Create_ShellTrayIconWithDelay(bool bMinimized)
        {
            try
            {
                JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    try
                    {
                        // Show the Icon when a Notification Should Happen
                        _trayIcon.Visible = true;

                        // Show the icon to user
                        if (bMinimized)
                            NativeWin32Calls.SetSysTrayIconState(GlobalObjects.GetExeName(), NativeWin32Calls.ICON_Show);

                        GlobalObjects.AppMinimizedToShellTray = true;
                        App.AppWindow.WinState_Hide();  // Hide Main Window
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: Create_ShellTrayIconWithDelay :: delegate"), ex);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: Create_ShellTrayIconWithDelay"), ex);
            }
        }


        void MenuSeparator_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                System.Drawing.Graphics graphics = e.Graphics;
                graphics.DrawLine(System.Drawing.Pens.DarkGray, new System.Drawing.Point(0, 0), new System.Drawing.Point(0));
                graphics.DrawLine(System.Drawing.Pens.White, new System.Drawing.Point(0, 1), new System.Drawing.Point(1));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: MenuSeparator_Paint"), ex);
            }
        }


        /// <summary>
        /// Unlike the other menu handlers, Open does not check IsAppBusy, so it brings the window
        /// back even during work.
        /// </summary>
        void AppBarMenu_Open_Click(object sender, EventArgs e)
        {
            try
            {
                App.AppWindow.WinState_Show();
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_Open_Click"), ex);
            }

        }

        /// <summary>
        /// Shows the window and routes to the Scan screen only when the app is idle; while busy the
        /// click does nothing and shows no dialog.
        /// </summary>
        void AppBarMenu_QuickScan_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    MsgEvents_HandlerEvent(cEnumsAll.eMainScreen.Scan);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_QuickScan_Click"), ex);
            }

        }

        /// <summary>
        /// Same idle guard as QuickScan, routing to the ToolBox screen.
        /// </summary>
        private void AppBarMenu_ToolBox_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    MsgEvents_HandlerEvent(cEnumsAll.eMainScreen.ToolBox);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_ToolBox_Click"), ex);
            }

        }

        /// <summary>
        /// Same idle guard, routing to the BackupRestore screen.
        /// </summary>
        void AppBarMenu_BackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    MsgEvents_HandlerEvent(cEnumsAll.eMainScreen.BackupRestore);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_BackupRestore_Click"), ex);
            }
        }

        /// <summary>
        /// Marks the "settings" app bar as shown between showing the window and switching to the
        /// Settings screen.
        /// </summary>
        void AppBarMenu_Settings_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    App.AppWindow.App_Bar_Shown("settings", true);        // Since this is a user desired action, show it if notifications are disabled
                    MsgEvents_HandlerEvent(cEnumsAll.eMainScreen.Settings);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_Settings_Click"), ex);
            }
        }

        /// <summary>
        /// Instead of MsgEvents_HandlerEvent, schedule scan opens through ShowScheduleSettings,
        /// after marking the "schedulescan" app bar as shown.
        /// </summary>
        void AppBarMenu_ScheduleScanClick(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    App.AppWindow.App_Bar_Shown("schedulescan", true);
                    ShowScheduleSettings();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_ScheduleScanClick"), ex);
            }
        }

        /// <summary>
        /// Same idle guard, routing to the StartupManager screen.
        /// </summary>
        void AppBarMenu_StartupManager_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    MsgEvents_HandlerEvent(cEnumsAll.eMainScreen.StartupManager);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_StartupManager_Click"), ex);
            }
        }

        /// <summary>
        /// When idle, drops the tray icon reference and shuts the application down on the UI
        /// thread. When busy, it brings the window back and shows the busy dialog instead. Once
        /// _trayIcon is null, ShowMainWindow can no longer set the tooltip.
        /// </summary>
        void AppBarMenu_CloseApp_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalObjects.IsAppBusy())
                {
                    // Delete the SysTray Icon
                    _trayIcon = null;

                    JALVEMEX.ViewModel.Utils.cUIThread.UIThread(Application.Current.Dispatcher, () => Application.Current.Shutdown());

                }
                else
                {
                    App.AppWindow.WinState_Show();
                    ShowMainWindow();
                    JALVEMEX.ViewModel.Dialogs.cDialogNotifier.InformDialog(StringLoader.GetString("DialogAppBusyMessageTitle"),
                                                                    StringLoader.GetString("DialogAppBusyMessage"),
                                                                   JALVEMEX.ViewModel.Dialogs.MessageDialogType.OK);
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("MainWindowViewModel :: AppBarMenu_CloseApp_Click"), ex);
            }
        }

        #endregion


    }
}
