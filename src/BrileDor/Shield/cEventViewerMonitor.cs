using System;
using System.Diagnostics;
using System.IO;
using BrileDor.Base;
using BrileDor.Shields;
using BrileDor.Utility;

namespace BrileDor.Shield
{
    /// <summary>
    /// Watches the Windows Application event log and raises ApplicationEventFound for each
    /// application crash written to it (source "Application Error", event 1000).
    /// </summary>
    public partial class cEventViewerMonitor
    {
        #region Variables

        public event delApplicationEventFound ApplicationEventFound;

        private const string sAppLogName = "Application";
        private const string sAppErrorSource = "Application Error";
        private const long nAppCrashEventId = 1000;

        private EventLog oAppEventLog;

        #endregion

        #region Methods

        internal void StartAppEventLog()
        {
            try
            {
                oAppEventLog = new EventLog(sAppLogName);
                oAppEventLog.EntryWritten += new EntryWrittenEventHandler(OnEntryWritten);
                oAppEventLog.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.StartAppEventLog", ex);
            }
        }

        internal void StopAppEventLog()
        {
            try
            {
                if (oAppEventLog != null)
                {
                    oAppEventLog.EnableRaisingEvents = false;
                    oAppEventLog.EntryWritten -= new EntryWrittenEventHandler(OnEntryWritten);
                    oAppEventLog.Dispose();
                    oAppEventLog = null;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.StopAppEventLog", ex);
            }
        }

        /// <summary>
        /// In a crash entry the first insertion string is the faulting application's name and the
        /// eleventh its full path (Windows Vista and later).
        /// </summary>
        private void OnEntryWritten(object sender, EntryWrittenEventArgs e)
        {
            try
            {
                EventLogEntry oEntry = e.Entry;
                if (oEntry.Source == sAppErrorSource && oEntry.InstanceId == nAppCrashEventId && ApplicationEventFound != null)
                {
                    string[] saData = oEntry.ReplacementStrings;
                    cApplicationEventLogDetail oDetail = new cApplicationEventLogDetail();
                    oDetail.sAppName = saData.Length > 0 ? saData[0] : string.Empty;
                    oDetail.sAppExePath = saData.Length > 10 ? saData[10] : string.Empty;
                    oDetail.sIconBase64 = string.Empty;
                    if (File.Exists(oDetail.sAppExePath))
                    {
                        System.Drawing.Icon oIcon = cIconExtractor.GetIconFromFile(oDetail.sAppExePath);
                        if (oIcon != null)
                        {
                            oDetail.sIconBase64 = cIconExtractor.CreateIconFromImage(oIcon.ToBitmap());
                        }
                    }
                    ApplicationEventFound(oDetail);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cEventViewerMonitor.OnEntryWritten", ex);
            }
        }

        #endregion
    }
}
