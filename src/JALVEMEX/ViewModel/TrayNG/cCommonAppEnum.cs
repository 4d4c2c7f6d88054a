namespace JALVEMEX.ViewModel.TrayNG
{
    /// <summary>
    /// Enums shared by the tray notifiers.
    /// </summary>
    public class cCommonAppEnum
    {
        /// <summary>
        /// Log source tags passed to AppLogger.LogException.
        /// </summary>
        public enum eAppLogFlag
        {
            MAIN,
            NAG_DATA,
            NAG_TRAY,
            TRAY_NOTIFIER
        }
    }
}
