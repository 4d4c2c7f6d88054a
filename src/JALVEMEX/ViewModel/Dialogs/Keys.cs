namespace JALVEMEX.ViewModel.Dialogs
{
    /// <summary>
    /// Language keys and bound property names of the upgrader dialog.
    /// </summary>
    public static class Keys
    {
        #region Language keys

        public const string DIALOG_UPDATE_TITLE = "DIALOG_UPDATE_TITLE";
        public const string DIALOG_REMOVE_CANCEL = "DIALOG_REMOVE_CANCEL";
        public const string DIALOG_DOWNLOAD_UPDATE_PROGRESS_TEXT = "DIALOG_DOWNLOAD_UPDATE_PROGRESS_TEXT";
        public const string ABORT_UPGRADE_DOWNLOAD = "ABORT_UPGRADE_DOWNLOAD";
        public const string ABORT_UPGRADE_DOWNLOAD_CONFIRM = "ABORT_UPGRADE_DOWNLOAD_CONFIRM";
        public const string DOWNLOAD_UPDATE_FAILED = "DOWNLOAD_UPDATE_FAILED";
        public const string DOWNLOAD_UPDATE_FAILED_F = "DOWNLOAD_UPDATE_FAILED_F";
        public const string DOWNLOAD_UPDATE_FAILED_M = "DOWNLOAD_UPDATE_FAILED_M";
        public const string DOWNLOAD_UPDATE_PARTIAL = "DOWNLOAD_UPDATE_PARTIAL";
        public const string DOWNLOAD_UPDATE_PARTIAL_F = "DOWNLOAD_UPDATE_PARTIAL_F";
        public const string DOWNLOAD_UPDATE_PARTIAL_M = "DOWNLOAD_UPDATE_PARTIAL_M";

        #endregion

        #region Main window

        /// <summary>Reason passed to the main window when it is shown after an update.</summary>
        public const string MAIN_WINDOW_SHOW_NOTIFY = "MAIN_WINDOW_SHOW_NOTIFY";

        #endregion

        #region Property names

        public const string _Title = "Title";
        public const string _DownloadName = "DownloadName";
        public const string _DownloadPercentage = "DownloadPercentage";
        public const string _Cancel = "Cancel";
        public const string _IsIndeterminate = "bIsIndeterminate";
        public const string _MinProgressValue = "MinProgressValue";
        public const string _MaxProgressValue = "MaxProgressValue";
        public const string _ProgressValue = "ProgressValue";

        #endregion
    }
}
