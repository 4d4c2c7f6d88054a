namespace JALVEMEX.Properties
{
    /// <summary>
    /// Window and control names UtilsWindows compares (through ToString) when it blocks or closes
    /// windows.
    /// </summary>
    public static class ConfigurationManagement
    {
        public enum ScriptName
        {
            frmMain,
            frmDownload,
            frmMsg,
            frmTimer,
            FrmMsg,
            FrmTimer,
            FrmRemovalDownload,
            FrmCloseOption,
            FrmChangeLogUC,
            OutlogFormUC
        }
    }
}
