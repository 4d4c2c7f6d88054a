/*
 * LastBootTime captures the local time on entry and returns that value on every path. Its body
 * reads event-log records and a console choice and writes some sources to Trace, but none of that
 * changes the result. The Netapi32 import and STAT_WORKSTATION_0 describe the native
 * workstation-statistics call, whose StatisticsStartTime field records when the workstation
 * service began counting.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.InteropServices;
using BrileDor.Base;

using Forms = System.Windows.Forms;
namespace BrileDor.Shield
{
    public class cSystemStartTime
    {
        /// <summary>
        /// Returns a Win32 status code, 0 on success. At level 0 the network API allocates a
        /// STAT_WORKSTATION_0 buffer into bufPtr, and it must be released with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]

        static extern int NetStatisticsGet([MarshalAs(UnmanagedType.LPWStr)]
        string serverName, [MarshalAs(UnmanagedType.LPWStr)] string service,
        int level, int options, out IntPtr bufPtr);

        /// <summary>
        /// Sequential layout with the fields in native order and width: 13 Int64 counters followed
        /// by 27 Int32 counters. Reordering or resizing any field would misalign every later field
        /// when the buffer is marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct STAT_WORKSTATION_0
        {
            [MarshalAs(UnmanagedType.I8)]
            public Int64 StatisticsStartTime;
            public Int64 BytesReceived;
            public Int64 SmbsReceived;
            public Int64 PagingReadBytesRequested;
            public Int64 NonPagingReadBytesRequested;
            public Int64 CacheReadBytesRequested;
            public Int64 NetworkReadBytesRequested;
            public Int64 BytesTransmitted;
            public Int64 SmbsTransmitted;
            public Int64 PagingWriteBytesRequested;
            public Int64 NonPagingWriteBytesRequested;
            public Int64 CacheWriteBytesRequested;
            public Int64 NetworkWriteBytesRequested;
            public Int32 InitiallyFailedOperations;
            public Int32 FailedCompletionOperations;
            public Int32 ReadOperations;
            public Int32 RandomReadOperations;
            public Int32 ReadSmbs;
            public Int32 LargeReadSmbs;
            public Int32 SmallReadSmbs;
            public Int32 WriteOperations;
            public Int32 RandomWriteOperations;
            public Int32 WriteSmbs;
            public Int32 LargeWriteSmbs;
            public Int32 SmallWriteSmbs;
            public Int32 RawReadsDenied;
            public Int32 RawWritesDenied;
            public Int32 NetworkErrors;
            public Int32 Sessions;
            public Int32 FailedSessions;
            public Int32 Reconnects;
            public Int32 CoreConnects;
            public Int32 Lanman20Connects;
            public Int32 Lanman21Connects;
            public Int32 LanmanNtConnects;
            public Int32 ServerDisconnects;
            public Int32 HungSessions;
            public Int32 UseCount;
            public Int32 FailedUseCount;
            public Int32 CurrentCommands;
        }


        public cSystemStartTime()
        {
        }

        internal DateTime LastBootTime()
        {
            // The value returned on every path, including when the catch logs an exception.
            DateTime dtSystemStart = DateTime.Now;
            try
            {
                #region "TEST WHAT YOU WANT"
                EventLogSession session = new EventLogSession();
                foreach (string logName in session.GetLogNames().Where(X => X.ToLower() == "".ToLower()))
                {
                    Trace.WriteLine(logName);
                }

                string sQueryPath = "System";
                string sQuery = "*[EventData[Data[@Name='ParentProcessName'] and (Data='C:\\Windows\\System32\\services.exe')]]";
                // XPath query over the System log for events whose ParentProcessName data equals
                // services.exe under System32.
                EventLogReader EventReader = new EventLogReader(new EventLogQuery(sQueryPath, PathType.LogName, sQuery));

                // Reads and discards each matching record until ReadEvent returns null at the end
                // of the results.
                EventLogRecord erRecord = (EventLogRecord)EventReader.ReadEvent();
                while (erRecord != null)
                {
                    erRecord = (EventLogRecord)EventReader.ReadEvent();
                }

                EventLog myEventLog = new EventLog("System", ".");
                Console.WriteLine("\n\n....EVENT SOURCE2 MANAGEMENT....");
                Console.WriteLine("-------------------------------\n");
                Console.WriteLine("\t[1]VIEW SOURCE2 ");
                Console.WriteLine("\t[2]DELETE SOURCE2");
                Console.WriteLine("\t[3]EXIT");
                // Convert.ToInt32 throws FormatException on non-numeric input, which the catch
                // logs. A null line from a closed console converts to 0.
                int option = Convert.ToInt32(Console.ReadLine());
                switch (option)
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                }

                EventLogEntryCollection entries = myEventLog.Entries;
                // Walks the System log entries from the last index downward, writing each entry's
                // source to Trace.
                for (int iIndex = entries.Count - 1; iIndex > 0; iIndex--)
                {
                    Trace.WriteLine(entries[iIndex].Source);
                }

                #endregion
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemStartTime.LastBootTime", ex);
            }
            return dtSystemStart;
        }
    }
}
