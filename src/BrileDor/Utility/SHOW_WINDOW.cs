namespace BrileDor.Utility
{
    /// <summary>
    /// nCmdShow values for ShowWindowAsync (winuser.h SW_* values).
    /// </summary>
    public enum SHOW_WINDOW
    {
        SW_RESTORE = 9
    }
}
