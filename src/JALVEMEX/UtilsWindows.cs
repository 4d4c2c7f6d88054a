/*
 * Manages the application's WPF windows and whether the controls inside them are enabled or
 * clickable. Each helper hands its work to cUIThread.UIThread with the application dispatcher. It
 * matches windows or controls by lower-cased Name, then closes, shows, hides, enables or switches
 * off hit testing on them, and most helpers log any exception through GlobalObjects.AppLogger
 * instead of throwing. The control-level helpers walk the visual tree through FindVisualChildren,
 * usually starting from App.oMainWindowReference, and skip controls whose names appear in the
 * IsChildNoBlock or IsChildNoDisable lists. GoToMainWindow is the shared way back to the main
 * window, and several close operations call it afterwards. WindowNative adds Win32 calls that
 * bring another process's window to the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Controls;
using BrileDor.Upgrader;
using JALVEMEX.Views.Dialogs;
using JALVEMEX.ViewModel.Dialogs;
using System.Windows.Media.Effects;
using System.Windows.Media;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.ViewModel.FRMS;
using BrileDor.Base;

namespace JALVEMEX
{
    /// <summary>
    /// Defines the <see cref="UtilsWindows" />
    /// </summary>
    internal static class UtilsWindows
    {
        #region METHODS

        /// <summary>
        /// The BlockOtherdWindows
        /// </summary>
        internal static void BlockOtherdWindows()
        {
            try
            {
                // Keeps open only the window whose name matches MESSAGEALERT_FRMMAIN and passes
                // false, so unlike the overload below it never goes on to show the main window.
                BlockOtherWindows(Properties.GUI_Elements_and_Messages.MESSAGEALERT_FRMMAIN, false);
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_BlockOtherdWindows, eException);
            }
        }

        /// <summary>
        /// The BlockOtherWindows
        /// </summary>
        /// <param name="ExceptIsEnabled">The ExceptIsEnabled<see cref="bool"/></param>
        internal static void BlockOtherWindows(bool ExceptIsEnabled = true)
        {
            try
            {
                // The bool argument binds to the isGoToMainWindow parameter of the string
                // overload, so ExceptIsEnabled decides whether the main window is shown
                // afterwards. The window that stays open is the one named after frmMain.
                BlockOtherWindows(Properties.ConfigurationManagement.ScriptName.frmMain.ToString(), ExceptIsEnabled);
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_BlockOtherWindows, eException);
            }
        }

        /// <summary>
        /// Closes every named window except the given one
        /// </summary>
        /// <param name="window">The window<see cref="string"/></param>
        /// <param name="isGoToMainWindow">The isGoToMainWindow<see cref="bool"/></param>
        internal static void BlockOtherWindows(string window = "MainWindowWindow", bool isGoToMainWindow = true)
        {
            try
            {
                // Names are compared with ToLower on both sides, so "FrmMain" and "frmmain" count
                // as the same window.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // ToList takes a fixed list first, so the loop is not walking
                    // Application.Current.Windows while each close removes a window from it.
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                    {
                        // Windows with a null or empty Name are never closed, so unnamed windows
                        // survive. Every named window whose name differs from the window argument
                        // is closed.
                        if (oWindow != null && !string.IsNullOrEmpty(oWindow.Name) && !oWindow.Name.ToLower().Equals(window.ToLower()))
                        {
                            // Each Close runs in its own dispatched delegate with its own
                            // try/catch, so a window that fails to close is logged and the
                            // remaining windows are still closed.
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                try
                                {
                                    oWindow.Close();
                                }
                                catch (Exception eException)
                                {
                                    GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_BlockOtherWindows, eException);
                                }
                            });
                        }
                    });
                });

                // The main window is brought back only when the caller asks for it and the
                // application is not minimized to the shell tray, so a tray-minimized app stays
                // hidden.
                if (isGoToMainWindow && !GlobalObjects.AppMinimizedToShellTray)
                {
                    GoToMainWindow();
                }
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_BlockOtherWindows, eException);
            }
        }

        /// <summary>
        /// The CloseOtherWindow
        /// </summary>
        /// <param name="window">The window<see cref="string"/></param>
        internal static void CloseOtherWindow(string window)
        {
            try
            {
                // Closes every window whose name equals the argument, ignoring case. An unnamed
                // window has an empty Name, which never equals a non-empty argument. A null
                // argument throws inside the delegate and is logged.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                    {
                        if (oWindow != null && oWindow.Name.ToLower().Equals(window.ToLower()))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                try
                                {
                                    oWindow.Close();
                                }
                                catch (Exception eException)
                                {
                                    GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_CloseOtherWindow, eException);
                                }
                            });
                        }
                    });
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_CloseOtherWindow, eException);
            }
        }

        /// <summary>
        /// Closes the download window
        /// </summary>
        internal static void CloseDownloadWindow()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                    {
                        // Matches only windows named after frmDownload, and closes every window
                        // that matches.
                        if (oWindow != null &&
                            oWindow.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.frmDownload.ToString().ToLower()))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                try
                                {
                                    oWindow.Close();
                                }
                                catch (Exception eException)
                                {
                                    GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_UnBlockOtherDownloadWindows, eException);
                                }
                            });
                        }
                    });
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_UnBlockOtherDownloadWindows, eException);
            }
        }

        /// <summary>
        /// Closes every window except the main window and the given one
        /// </summary>
        /// <param name="window">The window<see cref="string"/></param>
        internal static void CloseAllOtherWindows(string window)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    foreach (Window oWindow in Application.Current.Windows.OfType<Window>())
                    {
                        // Copies the loop variable into a local, so each dispatched delegate
                        // closes the window it was created for.
                        Window oCurrentWindow = oWindow;
                        // A window survives when its name matches frmMain or the argument,
                        // ignoring case, and every other window, unnamed ones included, is closed.
                        // Example: with frmMain, frmMsg and frmTimer open and window set to
                        // frmMsg, only frmTimer is closed.
                        if (oCurrentWindow != null &&
                            !oCurrentWindow.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.frmMain.ToString().ToLower()) &&
                            !oCurrentWindow.Name.ToLower().Equals(window.ToLower()))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                try
                                {
                                    oCurrentWindow.Close();
                                }
                                catch (Exception eException)
                                {
                                    GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_UnBlockOtherWindows, eException);
                                }
                            });
                        }
                    }
                });

                // Unlike BlockOtherWindows there is no flag here: the main window is shown again
                // whenever the app is not minimized to the shell tray.
                if (!GlobalObjects.AppMinimizedToShellTray)
                {
                    GoToMainWindow();
                }
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_UnBlockOtherWindows, eException);
            }
        }

        /// <summary>
        /// The CloseProcess
        /// </summary>
        /// <param name="sProccess">The sProccess<see cref="string"/></param>
        internal static void CloseProcess(string sProccess)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // sProccess is compared with window names, not process names. SingleOrDefault
                    // returns null when no window has the name and throws when two or more do; the
                    // outer catch logs that exception and nothing is closed.
                    Window windows = Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindow => oWindow.Name.ToLower() == sProccess.ToLower());
                    if (windows != null)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            try
                            {
                                windows.Close();
                            }
                            catch (Exception eException)
                            {
                                GlobalObjects.AppLogger.LogException("UtilsWindows.CloseProcess", eException);
                            }
                        });
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.CloseProcess", eException);
            }
        }

        /// <summary>
        /// Closes the download, message or timer window
        /// </summary>
        internal static void ActivateWindow()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Closes the one open window named after frmDownload, frmMsg or frmTimer;
                    // nothing is activated. If two of these windows are open at once,
                    // SingleOrDefault throws, the exception is logged and neither window is
                    // closed.
                    Window windows = Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindows => oWindows.Name.ToLower() == Properties.ConfigurationManagement.ScriptName.frmDownload.ToString().ToLower() || oWindows.Name.ToLower() == Properties.ConfigurationManagement.ScriptName.frmMsg.ToString().ToLower() || oWindows.Name.ToLower() == Properties.ConfigurationManagement.ScriptName.frmTimer.ToString().ToLower());
                    if (windows != null)
                    {
                        cUIThread.UIThread(Application.Current.Dispatcher, delegate
                        {
                            try
                            {
                                windows.Close();
                            }
                            catch (Exception eException)
                            {
                                GlobalObjects.AppLogger.LogException("UtilsWindows.ActivateWindow", eException);
                            }
                        });
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.ActivateWindow", eException);
            }
        }

        /// <summary>
        /// Checks whether a window with the given name is open
        /// </summary>
        /// <param name="window">The window<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        internal static bool IsWindowOpen(string window)
        {
            // Starts false, so a missing window and a failure both give false.
            bool isOpen = false;
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // SingleOrDefault throws if two windows share the name. That exception lands
                    // in the catch below and leaves the result false.
                    if (Application.Current.Windows.OfType<Window>().SingleOrDefault(oWindows => oWindows.Name.ToLower().Equals(window.ToLower())) != null)
                    {
                        isOpen = true;
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.IsWindowOpen", eException);
            }
            // The flag is written inside the delegate passed to cUIThread.UIThread and read here
            // after that call returns.
            return isOpen;
        }

        /// <summary>
        /// Checks whether any window other than the main window is open
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        internal static bool IsOtherWindowOpen()
        {
            bool isOpen = false;
            try
            {
                // Gives true as soon as any window's name differs from the main window's name.
                // Unnamed windows count, since an empty name differs from a non-empty one. The
                // loop only ever sets the flag to true. A null App.oMainWindowReference makes the
                // comparison throw, which is logged, and false is returned.
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    if (Application.Current.Windows != null)
                    {
                        Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                        {
                            if (oWindow != null && !oWindow.Name.ToLower().Equals(App.oMainWindowReference.Name.ToLower()))
                            {
                                isOpen = true;
                            }
                        });
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.IsOtherWindowOpen", eException);
            }
            return isOpen;
        }

        /// <summary>
        /// Shows and activates the main window
        /// </summary>
        internal static void GoToMainWindow()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Without a stored main window reference there is nothing to show, so the
                    // delegate simply returns.
                    if (App.oMainWindowReference == null)
                    {
                        return;
                    }
                    App.oMainWindowReference.ShowInTaskbar = true;
                    // The view model is unloaded before Show. A null DataContext cast to
                    // MainWindowViewModel gives null, and ?. skips the call. A DataContext of
                    // another type throws InvalidCastException, which is logged and also skips
                    // this Show.
                    try
                    {
                        ((MainWindowViewModel)App.oMainWindowReference.DataContext)?.UnloadMainWindowViewModel();
                        App.oMainWindowReference.Show();
                    }
                    catch (Exception eException)
                    {
                        GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_GoToMainWindow, eException);
                    }
                    // Setting Topmost true, calling Activate, then setting Topmost false brings
                    // the window in front of other applications' windows without leaving it pinned
                    // on top. A minimized window is also restored to Normal between these steps.
                    if (App.oMainWindowReference.WindowState == WindowState.Minimized)
                    {
                        App.oMainWindowReference.Topmost = true;
                        App.oMainWindowReference.Activate();
                        App.oMainWindowReference.WindowState = WindowState.Normal;
                        App.oMainWindowReference.Topmost = false;
                    }
                    else
                    {
                        // A window that is not minimized gets the same Topmost toggle to bring it
                        // forward, then Show is called once more.
                        App.oMainWindowReference.Topmost = true;
                        App.oMainWindowReference.Activate();
                        App.oMainWindowReference.Topmost = false;
                        App.oMainWindowReference.Show();
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_GoToMainWindow, eException);
            }
        }

        /// <summary>
        /// The GoToTaskTray
        /// </summary>
        internal static void GoToTaskTray()
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Hides the main window rather than minimizing it, after setting ShowInTaskbar
                    // to true. A null main window reference throws here and is only logged.
                    App.oMainWindowReference.ShowInTaskbar = true;
                    App.oMainWindowReference.Hide();
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.GoToTaskTray", eException);
            }
        }

        /// <summary>
        /// Returns to the main window and shows the scan result overview
        /// </summary>
        internal static void UnloadMainWindowViewModel()
        {
            // Here the try/catch sits inside the dispatched delegate, so an exception thrown by
            // cUIThread.UIThread itself is not caught.
            cUIThread.UIThread(Application.Current.Dispatcher, delegate
            {
                try
                {
                    // GoToMainWindow already unloads the main view model. After that the screen
                    // switches to the ScanResult main screen with the Overview child screen. This
                    // cast has no null check, so a null DataContext throws and is logged.
                    GoToMainWindow();
                    ((MainWindowViewModel)App.oMainWindowReference.DataContext).GoToChildScreen(BrileDor.Base.cEnumsAll.eMainScreen.ScanResult, JALVEMEX.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, null, false);
                }
                catch (Exception eException)
                {
                    GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_UnloadMainWindowViewModel, eException);
                }
            });
        }

        /// <summary>
        /// Returns to the main window and shows the message window
        /// </summary>
        internal static void UnloadOtherWindows2()
        {
            try
            {
                // GoToMainWindow runs first. Then every window named after FrmMsg that is still in
                // Application.Current.Windows is shown.
                GoToMainWindow();
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                    {
                        // Compares against ScriptName.FrmMsg, a different member from the frmMsg
                        // that ActivateWindow uses.
                        if (oWindow != null && oWindow.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmMsg.ToString().ToLower()))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                // Show makes a hidden window visible again; a window that was
                                // already closed is no longer in the collection and is not
                                // reopened.
                                oWindow.Show();
                            });
                        }
                    });
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.UnloadOtherWindows2", eException);
            }
        }

        /// <summary>
        /// Returns to the main window and shows the removal download window
        /// </summary>
        internal static void UnloadOtherWindows3()
        {
            try
            {
                // Same sequence as UnloadOtherWindows2, but for windows named after
                // FrmRemovalDownload.
                GoToMainWindow();
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    Application.Current.Windows.OfType<Window>().ToList().ForEach(delegate (Window oWindow)
                    {
                        if (oWindow != null && oWindow.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmRemovalDownload.ToString().ToLower()))
                        {
                            cUIThread.UIThread(Application.Current.Dispatcher, delegate
                            {
                                oWindow.Show();
                            });
                        }
                    });
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.UnloadOtherWindows3", eException);
            }
        }

        /// <summary>
        /// The ShowCloseOptionWindow
        /// </summary>
        /// <param name="oWindow">The oWindow<see cref="Window"/></param>
        internal static void ShowCloseOptionWindow(Window oWindow)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Hides both the given window and the main window. A null oWindow throws
                    // before the main window is touched; that exception is logged and the main
                    // window keeps its state.
                    oWindow.Hide();
                    App.oMainWindowReference.Hide();
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.ShowCloseOptionWindow", eException);
            }
        }

        /// <summary>
        /// The BlockOtherdWindowsCloseOption
        /// </summary>
        /// <param name="ExceptIsEnabled">The ExceptIsEnabled<see cref="bool"/></param>
        internal static void BlockOtherdWindowsCloseOption(bool ExceptIsEnabled = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // FindVisualChildren yields descendants only, so the main window itself is
                    // never enabled or disabled here.
                    foreach (Control element in FindVisualChildren<Control>(App.oMainWindowReference))
                    {
                        if (element != null)
                        {
                            // With true, every disabled control is enabled again, with no
                            // exemption list. With false, every control not in the
                            // IsChildNoDisable list is disabled. In WPF a disabled ancestor makes
                            // its descendants report disabled too, so an exempt control placed
                            // inside a disabled one still cannot be used.
                            if (ExceptIsEnabled)
                            {
                                if (!element.IsEnabled)
                                {
                                    element.IsEnabled = ExceptIsEnabled;
                                }
                            }
                            else
                            {
                                if (!IsChildNoDisable(element))
                                {
                                    element.IsEnabled = ExceptIsEnabled;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.BlockOtherdWindowsCloseOption", eException);
            }
        }

        /// <summary>
        /// The BlockMainToCloseOptionWindow
        /// </summary>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void BlockMainToCloseOptionWindow(bool IsEnabled = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    foreach (Control element in FindVisualChildren<Control>(App.oMainWindowReference))
                    {
                        // Controls named in IsChildNoBlock are left untouched in both directions,
                        // so this method never switches their hit testing off or back on.
                        if (element != null && !IsChildNoBlock(element))
                        {
                            // With true, hit testing comes back on every other control that has it
                            // off, not only the three control types that the false branch switches
                            // off.
                            if (IsEnabled)
                            {
                                if (!element.IsHitTestVisible)
                                {
                                    element.IsHitTestVisible = IsEnabled;
                                }
                            }
                            else if (!IsChildNoDisable(element))
                            {
                                // Switching off touches only Buttons, ComboBoxes and TabControls,
                                // so other controls keep taking clicks. IsHitTestVisible stops
                                // mouse hit testing but, unlike IsEnabled, does not give the
                                // control its disabled look or block keyboard input.
                                if (element is Button)
                                {
                                    element.IsHitTestVisible = IsEnabled;
                                }
                                else if (element is ComboBox)
                                {
                                    element.IsHitTestVisible = IsEnabled;
                                }
                                else if (element is TabControl)
                                {
                                    element.IsHitTestVisible = IsEnabled;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.BlockMainToCloseOptionWindow", eException);
            }
        }

        /// <summary>
        /// The IsChildNoBlock
        /// </summary>
        /// <param name="oWindows">The oWindows<see cref="Control"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool IsChildNoBlock(Control oWindows)
        {
            bool isNoBlock = false;
            try
            {
                if (oWindows != null)
                {
                    // A control is exempt when its name equals, ignoring case, one of these eight
                    // names. The list is the IsChildNoDisable list plus FrmTimer.
                    if (oWindows.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnCancel.ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.UserControl.ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnOk.ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmCloseOption.ToString().ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmChangeLogUC.ToString().ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmRemovalDownload.ToString().ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmTimer.ToString().ToLower()) ||
                         oWindows.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.OutlogFormUC.ToString().ToLower()))
                    {
                        isNoBlock = true;
                    }
                }
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException(Properties.GUI_Elements_and_Messages.LOG_EXCEPTION_IsChildNoBlock, eException);
            }
            // Returns false, meaning not exempt, when the control is null or when a comparison
            // throws, for example if one of the resource strings is null.
            return isNoBlock;
        }

        /// <summary>
        /// Checks whether the control must stay enabled
        /// </summary>
        /// <param name="oControl">The oControl<see cref="Control"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool IsChildNoDisable(Control oControl)
        {
            bool isNoDisable = false;
            try
            {
                if (oControl != null)
                {
                    // Seven names: the IsChildNoBlock list without FrmTimer. So
                    // BlockOtherdWindowsCloseOption can disable a control named FrmTimer, while
                    // BlockMainToCloseOptionWindow leaves its hit testing alone.
                    if (oControl.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnCancel.ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.UserControl.ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnOk.ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmCloseOption.ToString().ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmChangeLogUC.ToString().ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.FrmRemovalDownload.ToString().ToLower()) ||
                         oControl.Name.ToLower().Equals(Properties.ConfigurationManagement.ScriptName.OutlogFormUC.ToString().ToLower()))
                    {
                        isNoDisable = true;
                    }
                }
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.IsChildNoDisable", eException);
            }
            // As in IsChildNoBlock, null input or an exception gives false, so the control is
            // treated as not exempt.
            return isNoDisable;
        }

        /// <summary>
        /// The BlockAll
        /// </summary>
        /// <param name="oWindow">The oWindow<see cref="Window"/></param>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void BlockAll(Window oWindow, bool IsEnabled = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // No exemptions: every descendant Control of oWindow gets the same IsEnabled
                    // value. A null oWindow yields no children and changes nothing.
                    foreach (Control element in FindVisualChildren<Control>(oWindow))
                    {
                        if (element != null)
                        {
                            element.IsEnabled = IsEnabled;
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.BlockAll", eException);
            }
        }

        /// <summary>
        /// The BlockMainWindowTransitionFromCloseToMain
        /// </summary>
        /// <param name="oWindow">The oWindow<see cref="Window"/></param>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void BlockMainWindowTransitionFromCloseToMain(Window oWindow, bool IsEnabled = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // The first pass works on the main window's controls, and the second pass
                    // below works on oWindow's.
                    foreach (Control element in FindVisualChildren<Control>(App.oMainWindowReference))
                    {
                        if (element != null)
                        {
                            // When enabling, every disabled control is switched back on, including
                            // controls this method never disabled.
                            if (IsEnabled)
                            {
                                if (!element.IsEnabled)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                            }
                            else
                            {
                                // When disabling, only Buttons and ComboBoxes are switched off,
                                // and only if their names are not btnCancel, btnOk, UserControl or
                                // STACK_PANL_ACTIONS (compared ignoring case).
                                if (!element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnCancel.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnOk.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.UserControl.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.STACK_PANL_ACTIONS.ToLower()))
                                {
                                    if (element is Button)
                                    {
                                        element.IsEnabled = IsEnabled;
                                    }
                                    else if (element is ComboBox)
                                    {
                                        element.IsEnabled = IsEnabled;
                                    }
                                }
                            }
                        }
                    }

                    // In the second pass, enabling restores every disabled control, while
                    // disabling affects only Buttons and exempts no names. A null oWindow yields
                    // nothing, so only the main window pass takes effect.
                    foreach (Control element in FindVisualChildren<Control>(oWindow))
                    {
                        if (element != null)
                        {
                            if (IsEnabled)
                            {
                                if (!element.IsEnabled)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                            }
                            else if (element is Button)
                            {
                                element.IsEnabled = IsEnabled;
                            }
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.BlockMainWindowTransitionFromCloseToMain", eException);
            }
        }

        /// <summary>
        /// Collapses or shows a named control of the main window
        /// </summary>
        /// <param name="oWindow">The oWindow<see cref="Window"/></param>
        /// <param name="controlName">The controlName<see cref="string"/></param>
        /// <param name="isCollapsed">The isCollapsed<see cref="bool"/></param>
        internal static void HideControl(Window oWindow, string controlName, bool isCollapsed = true)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    foreach (Control element in FindVisualChildren<Control>(App.oMainWindowReference))
                    {
                        // This name comparison is exact and case-sensitive, unlike the ToLower
                        // checks elsewhere, and it searches the main window's tree.
                        if (element != null && element.Name == controlName)
                        {
                            element.Visibility = isCollapsed ? Visibility.Collapsed : Visibility.Visible;
                            // Leaves the delegate at the first match in depth-first order, so only
                            // one control changes even if several share the name.
                            return;
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.HideControl", eException);
            }
        }

        /// <summary>
        /// The BlockAll
        /// </summary>
        /// <param name="UIElementSender">The UIElementSender<see cref="object"/></param>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void BlockAll(object UIElementSender, bool IsEnabled = false)
        {
            // There is no try/catch, so exceptions reach the caller. Senders that are not
            // UIElements are ignored. Arguments typed as Window or UserControl pick those
            // overloads instead, so this one runs for arguments typed as object or any other type.
            if (UIElementSender != null && UIElementSender is UIElement)
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Works on every UIElement, so panels and other non-Control elements also lose
                    // or regain hit testing. The sender itself is not changed.
                    foreach (UIElement element in FindVisualChildren<UIElement>((UIElement)UIElementSender))
                    {
                        if (element != null)
                        {
                            element.IsHitTestVisible = IsEnabled;
                        }

                    }
                });
            }
        }

        /// <summary>
        /// The KillProcess
        /// </summary>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void KillProcess(bool IsEnabled = false)
        {
            cUIThread.UIThread(Application.Current.Dispatcher, delegate
            {
                // Changes no process. It toggles hit testing on Grids in the main window whose
                // names exactly match, case-sensitive, btnCancel, FrmCloseOption, btnOk,
                // FrmChangeLogUC or OutlogFormUC. There is no try/catch, so errors reach the
                // caller.
                foreach (Grid element in FindVisualChildren<Grid>(App.oMainWindowReference))
                {
                    if (element != null)
                    {
                        if (element.Name == Properties.GUI_Elements_and_Messages.btnCancel ||
                             element.Name == Properties.ConfigurationManagement.ScriptName.FrmCloseOption.ToString() ||
                             element.Name == Properties.GUI_Elements_and_Messages.btnOk ||
                             element.Name == Properties.ConfigurationManagement.ScriptName.FrmChangeLogUC.ToString() ||
                             element.Name == Properties.ConfigurationManagement.ScriptName.OutlogFormUC.ToString())
                        {
                            element.IsHitTestVisible = IsEnabled;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The BlockAll
        /// </summary>
        /// <param name="userControl">The userControl<see cref="UserControl"/></param>
        /// <param name="IsEnabled">The IsEnabled<see cref="bool"/></param>
        internal static void BlockAll(UserControl userControl, bool IsEnabled = false)
        {
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Same two-pass logic as BlockMainWindowTransitionFromCloseToMain, with the
                    // UserControl taking the place of the second window.
                    foreach (Control element in FindVisualChildren<Control>(App.oMainWindowReference))
                    {
                        if (element != null)
                        {
                            if (IsEnabled)
                            {
                                if (!element.IsEnabled)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                            }
                            else if (!element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnCancel.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.btnOk.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.UserControl.ToLower()) &&
                                 !element.Name.ToLower().Equals(Properties.GUI_Elements_and_Messages.STACK_PANL_ACTIONS.ToLower()))
                            {
                                if (element is Button)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                                else if (element is ComboBox)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                            }
                        }
                    }

                    // A null userControl yields no children, so only the main window pass takes
                    // effect.
                    foreach (Control element in FindVisualChildren<Control>(userControl))
                    {
                        if (element != null)
                        {
                            if (IsEnabled)
                            {
                                if (!element.IsEnabled)
                                {
                                    element.IsEnabled = IsEnabled;
                                }
                            }
                            else if (element is Button)
                            {
                                element.IsEnabled = IsEnabled;
                            }
                        }
                    }
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.BlockAll", eException);
            }
        }

        /// <summary>
        /// Enumerates all visual children of the given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj">The depObj<see cref="DependencyObject"/></param>
        /// <returns>The <see cref="IEnumerable{T}"/></returns>
        internal static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null root yields an empty sequence instead of throwing.
            if (depObj != null)
            {
                // A lazy depth-first, pre-order walk: each child is yielded before its own
                // descendants, and the root is never yielded. The iterator runs while the caller
                // enumerates, and VisualTreeHelper must run on the thread that owns the elements.
                // Every caller in this class enumerates inside a dispatched delegate.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // Children of other types are not yielded but are still searched. Example: for
                    // window → Grid → Button with T as Control, the Grid is skipped because it is
                    // a Panel, and the Button is returned.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursion goes as deep as the tree. Each descendant is passed back up
                    // through one nested iterator per level.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the upgrader dialog over a blurred main window
        /// </summary>
        /// <param name="upgradeManager">The upgradeManager<see cref="UpgradeManager"/></param>
        internal static void ShowUpgraderDialog(UpgradeManager upgradeManager)
        {
            try
            {
                // A null manager shows no dialog and leaves the main window unblurred.
                if (upgradeManager == null)
                {
                    return;
                }
                cUIThread.UIThread(Application.Current.Dispatcher, delegate
                {
                    // Blurs Application.Current.MainWindow while the dialog is open. The manager
                    // is then handed to the dialog's UpgraderViewModel before the dialog is shown,
                    // and that cast assumes the DataContext is of that type.
                    Application.Current.MainWindow.Effect = new BlurEffect();
                    UpgraderDialog upgraderDialog = new UpgraderDialog();
                    ((UpgraderViewModel)upgraderDialog.DataContext).SetUpgradeManager(upgradeManager);
                    // ShowDialog blocks until the dialog closes, so the blur is removed only after
                    // that.
                    upgraderDialog.ShowDialog();
                    Application.Current.MainWindow.Effect = null;
                });
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.ShowUpgraderDialog", eException);
            }
        }

        /// <summary>
        /// Finds the window whose data context is the given view model
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="viewModel">The viewModel</param>
        /// <returns>The <see cref="Window"/></returns>
        public static Window GetWindow<T>(T viewModel)
        {
            try
            {
                // object.Equals accepts null on either side, so a null viewModel matches a window
                // whose DataContext is null. First throws InvalidOperationException when no window
                // matches; that is logged and null is returned, so callers must check for null.
                return Application.Current.Windows.OfType<Window>().Where(window => Equals(window.DataContext, viewModel)).First();
            }
            catch (Exception eException)
            {
                GlobalObjects.AppLogger.LogException("UtilsWindows.GetWindow " + viewModel.ToString(), eException);
                return null;
            }
        }

        /// <summary>
        /// Defines the <see cref="WindowNative" />
        /// </summary>
        public class WindowNative
        {
            #region FIELDS

            /// <summary>
            /// Win32 SetWindowPos flag: keep the window's current size.
            /// </summary>
            private const int SWP_NOSIZE = 1;

            /// <summary>
            /// Win32 SetWindowPos flag: keep the window's current position.
            /// </summary>
            private const int SWP_NOMOVE = 2;

            /// <summary>
            /// Win32 SetWindowPos flag: do not activate the window.
            /// </summary>
            private const int SWP_NOACTIVATE = 16;

            /// <summary>
            /// Win32 SetWindowPos flag: show the window.
            /// </summary>
            private const int SWP_SHOWWINDOW = 64;

            #endregion FIELDS

            #region METHODS

            /// <summary>
            /// The FindWindow
            /// </summary>
            /// <param name="p0">The p0<see cref="String"/></param>
            /// <param name="p1">The p1<see cref="String"/></param>
            /// <returns>The <see cref="int"/></returns>
            [DllImport("user32.dll", EntryPoint = "FindWindow")]
            private static extern int FindWindow(string p0, string p1);

            /// <summary>
            /// The SetWindowPos
            /// </summary>
            /// <param name="p0">The p0<see cref="IntPtr"/></param>
            /// <param name="p1">The p1<see cref="int"/></param>
            /// <param name="p2">The p2<see cref="int"/></param>
            /// <param name="p3">The p3<see cref="int"/></param>
            /// <param name="p4">The p4<see cref="int"/></param>
            /// <param name="p5">The p5<see cref="int"/></param>
            /// <param name="p6">The p6<see cref="int"/></param>
            /// <returns>The <see cref="IntPtr"/></returns>
            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            public static extern IntPtr SetWindowPos(IntPtr p0, int p1, int p2, int p3, int p4, int p5, int p6);

            /// <summary>
            /// Shows the main window of the first process with the given name
            /// </summary>
            /// <param name="sProccess">The sProccess<see cref="string"/></param>
            public static void ShowProcessWindow(string sProccess)
            {
                // GetProcessesByName takes the name without the ".exe" extension and returns an
                // empty array when nothing matches, in which case nothing happens. If several
                // processes match, only the first is used.
                Process[] p = Process.GetProcessesByName(sProccess);
                if (p.Length != 0)
                {
                    var window = p[0];
                    // FindWindow with a null class looks up a top-level window by the first
                    // process's main window title, and the int handle it returns is wrapped in an
                    // IntPtr. An insert-after value of 0 places the window at the top of the
                    // z-order. The flags 1|2|16|64 = 83 keep its size and position, skip
                    // activation and show it. If no window has that title, FindWindow returns 0
                    // and SetWindowPos receives a null handle.
                    SetWindowPos(new IntPtr(FindWindow(null, window.MainWindowTitle.ToString())), 0, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_SHOWWINDOW);
                }
            }

            #endregion METHODS
        }

        #endregion METHODS
    }
}
