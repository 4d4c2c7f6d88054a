namespace BrileDor.Shields
{
    /// <summary>
    /// What the recycle bin monitor reports to the tray: the path just deleted and the bin's
    /// item count and total size in bytes after the deletion.
    /// </summary>
    public class cRecycleBinItem
    {
        public string sDeletedItem { get; set; }
        public long TotalItemCount { get; set; }
        public long TotalItemSize { get; set; }
    }

    /// <summary>
    /// What the application event log monitor reports to the tray for a crashed application:
    /// its name, its executable path and its icon as base64 text (empty when none was read).
    /// </summary>
    public class cApplicationEventLogDetail
    {
        public string sAppName { get; set; }
        public string sAppExePath { get; set; }
        public string sIconBase64 { get; set; }
    }
}
