namespace JALVEMEX.Properties
{
    /// <summary>
    /// Element names UtilsWindows leaves enabled when it blocks windows, and its log labels.
    /// </summary>
    public static class GUI_Elements_and_Messages
    {
        #region Element names

        public const string btnOk = "btnOk";
        public const string btnCancel = "btnCancel";
        public const string UserControl = "UserControl";
        public const string STACK_PANL_ACTIONS = "StackPanelActions";
        public const string MESSAGEALERT_FRMMAIN = "MessageAlert";

        #endregion

        #region Log labels

        public const string LOG_EXCEPTION_BlockOtherdWindows = "UtilsWindows.BlockOtherdWindows";
        public const string LOG_EXCEPTION_BlockOtherWindows = "UtilsWindows.BlockOtherWindows";
        public const string LOG_EXCEPTION_CloseOtherWindow = "UtilsWindows.CloseOtherWindow";
        public const string LOG_EXCEPTION_UnBlockOtherDownloadWindows = "UtilsWindows.UnBlockOtherDownloadWindows";
        public const string LOG_EXCEPTION_UnBlockOtherWindows = "UtilsWindows.UnBlockOtherWindows";
        public const string LOG_EXCEPTION_GoToMainWindow = "UtilsWindows.GoToMainWindow";
        public const string LOG_EXCEPTION_UnloadMainWindowViewModel = "UtilsWindows.UnloadMainWindowViewModel";
        public const string LOG_EXCEPTION_IsChildNoBlock = "UtilsWindows.IsChildNoBlock";

        #endregion
    }
}
