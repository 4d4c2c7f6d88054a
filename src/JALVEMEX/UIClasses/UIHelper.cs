using System;
using Microsoft.Win32;
using BrileDor.Base;

namespace JALVEMEX.UIClasses
{
    /// <summary>
    /// Steps of the start that the command-line modes ask for: the trial window, the tutorial flag
    /// and the smart-care setting shown with the tutorial.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Shows the trial upgrade window (the launch with the trial-window argument).
        /// </summary>
        internal static void ActivateUnikeyTrialWindow()
        {
            try
            {
                UIGlobalObjects.oNotificationManager.ShowPopup(cNotificationManager.ePopupType.CenterNotifierUpgrade);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UIHelper.ActivateUnikeyTrialWindow", ex);
            }
        }

        /// <summary>
        /// Stores whether the tutorial is still to be shown; LoadApplication reads it back at start.
        /// </summary>
        internal static void SetAppTutorialStatus(bool bShowTutorial)
        {
            try
            {
                GlobalObjects.IsShowTotorial = bShowTutorial;
                GlobalObjects.SetCommonRegValue<int>(cRegConstants.SHOW_TOTORIAL, Convert.ToInt32(bShowTutorial), RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UIHelper.SetAppTutorialStatus", ex);
            }
        }

        /// <summary>
        /// Turns smart care (the real-time monitoring) on and saves the general settings, before
        /// the tutorial presents it.
        /// </summary>
        internal static void SetSmartCareValues()
        {
            try
            {
                GlobalObjects.GENERAL_SETTINGS.SystemCare = true;
                GlobalObjects.GENERAL_SETTINGS.SetGeneralSettings();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UIHelper.SetSmartCareValues", ex);
            }
        }
    }
}
