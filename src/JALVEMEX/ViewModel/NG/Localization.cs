namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// Dialog texts and log labels of the driver restore window.
    /// </summary>
    public static class Localization
    {
        #region Dialog texts

        public const string Restore_AskToRestorePopupCaption = "Restore drivers";
        public const string Restore_AskToRestorePopupMsg = "Do you want to restore the selected drivers?";
        public const string Restore_NoDriverMsgCaption = "Restore drivers";
        public const string Restore_NoDriverErrMsg = "Please select at least one driver to restore.";
        public const string Restore_PendingRestoreMsgCaption = "Restore drivers";
        public const string Restore_PendingRestoreErrMsg = "A driver restore is still pending. Please restart your computer first.";
        public const string RestoreDriver_CancelMsgCaption = "Restore drivers";
        public const string RestoreDriver_CancelMsg = "Do you want to cancel the driver restore?";

        #endregion

        #region Log labels

        public const string RestoreDriver_LoadRestoreSettings_Fail = "RestoreDriver: LoadRestoreSettings failed";
        public const string RestoreDriver_WindowClose_CurrentPaneNull = "RestoreDriver: WindowClose, current pane is null";
        public const string RestoreDriver_WindowClose_Fail = "RestoreDriver: WindowClose failed";
        public const string DeleteBackup_Click_Fail = "DeleteBackup_Click failed";
        public const string RestoreBackup_SelectionChanged_Fail = "RestoreBackup_SelectionChanged failed";
        public const string RestoreCategory_SelectionChanged_Fail = "RestoreCategory_SelectionChanged failed";
        public const string RestoreDriver_SelectionChanged_Fail = "RestoreDriver_SelectionChanged failed";
        public const string Restore_PostPlatformSoftware_Fail = "Restore: PostPlatformSoftware failed";
        public const string Restore_PostBackupDriver_Fail = "Restore: PostBackupDriver failed";
        public const string ContRestore_Click_Fail = "ContRestore_Click failed";
        public const string ContBackup_Click_Fail = "ContBackup_Click failed";
        public const string RestoreDriver_CancelRestart = "RestoreDriver: CancelRestart";
        public const string RestoreDriver_RestartNow = "RestoreDriver: RestartNow";
        public const string RestoreDriver_InitializeBackgroundWorker_Fail = "RestoreDriver: InitializeBackgroundWorker failed";
        public const string RestoreDriver_DisposeBackGroundWorker_Fail = "RestoreDriver: DisposeBackGroundWorker failed";
        public const string RestoreDriver_CancellationPending_Fail = "RestoreDriver: CancellationPending failed";
        public const string RestoreDriver_RunWorkerCompleted_Fail = "RestoreDriver: RunWorkerCompleted failed";
        public const string RestoreDriver_ProgressChanged_Fail = "RestoreDriver: ProgressChanged failed";
        public const string RestoreDriver_RestoreComplete_Fail = "RestoreDriver: RestoreComplete failed";
        public const string RestoreDriver_restartTimer_Tick = "RestoreDriver: restartTimer_Tick";
        public const string RestoreDriver_StartRestartTimer_Fail = "RestoreDriver: StartRestartTimer failed";
        public const string RestoreDriver_RestartNow_Fail = "RestoreDriver: RestartNow failed";
        public const string RestoreDriver_CancelRestartTimer_Fail = "RestoreDriver: CancelRestartTimer failed";

        #endregion
    }
}
