using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using BrileDor.Base;

namespace BrileDor.Shields
{
    /// <summary>
    /// Watches one registry key (and its subkeys) with RegNotifyChangeKeyValue on a background
    /// thread and raises RegChanged after each change, until Stop.
    /// </summary>
    public class cRegistryMonitor
    {
        #region Win32

        private const int KEY_QUERY_VALUE = 0x0001;
        private const int KEY_NOTIFY = 0x0010;
        private const int KEY_WOW64_64KEY = 0x0100;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string lpSubKey, int ulOptions, int samDesired, out IntPtr phkResult);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, RegChangeNotifyFilter dwNotifyFilter, IntPtr hEvent, bool fAsynchronous);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegCloseKey(IntPtr hKey);

        #endregion

        #region Variables

        public event EventHandler RegChanged;

        private IntPtr hRegistryHive;
        private string sRegistrySubKey;
        private RegChangeNotifyFilter eRegFilter = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Attribute | RegChangeNotifyFilter.Value | RegChangeNotifyFilter.Security;
        private Thread oMonitorThread;
        private ManualResetEvent evtTerminate;

        /// <summary>
        /// Opens the key in the 64-bit registry view (KEY_WOW64_64KEY); otherwise in the view of
        /// this process.
        /// </summary>
        public bool Is64BitMonitor { get; set; }

        /// <summary>
        /// True between Start and Stop.
        /// </summary>
        public bool IsMonitoring
        {
            get { return oMonitorThread != null; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The RegistryHive values are the predefined HKEY handles (HKEY_CURRENT_USER = 0x80000001, ...).
        /// </summary>
        public cRegistryMonitor(RegistryHive eRegistryHive, string sSubKey)
        {
            hRegistryHive = new IntPtr((int)eRegistryHive);
            sRegistrySubKey = sSubKey;
        }

        #endregion

        #region Methods

        public void Start()
        {
            try
            {
                evtTerminate = new ManualResetEvent(false);
                oMonitorThread = new Thread(MonitorThread);
                oMonitorThread.IsBackground = true;
                oMonitorThread.Name = "cRegistryMonitor " + sRegistrySubKey;
                oMonitorThread.Start();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.Start", ex);
            }
        }

        public void Stop()
        {
            try
            {
                evtTerminate.Set();
                oMonitorThread.Join();
                evtTerminate.Close();
                oMonitorThread = null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.Stop", ex);
            }
        }

        /// <summary>
        /// Arms the notification, waits for either the change event or the stop event, raises
        /// RegChanged on a change and arms again.
        /// </summary>
        private void MonitorThread()
        {
            IntPtr hKey = IntPtr.Zero;
            try
            {
                int nResult = RegOpenKeyEx(hRegistryHive, sRegistrySubKey, 0, KEY_QUERY_VALUE | KEY_NOTIFY | (Is64BitMonitor ? KEY_WOW64_64KEY : 0), out hKey);
                if (nResult != 0)
                {
                    throw new Win32Exception(nResult);
                }

                using (AutoResetEvent evtNotify = new AutoResetEvent(false))
                {
                    WaitHandle[] oWaitHandles = new WaitHandle[] { evtNotify, evtTerminate };
                    while (!evtTerminate.WaitOne(0))
                    {
                        nResult = RegNotifyChangeKeyValue(hKey, true, eRegFilter, evtNotify.SafeWaitHandle.DangerousGetHandle(), true);
                        if (nResult != 0)
                        {
                            throw new Win32Exception(nResult);
                        }

                        if (WaitHandle.WaitAny(oWaitHandles) == 0)
                        {
                            if (RegChanged != null)
                            {
                                RegChanged(this, EventArgs.Empty);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cRegistryMonitor.MonitorThread", ex);
            }
            finally
            {
                if (hKey != IntPtr.Zero)
                {
                    RegCloseKey(hKey);
                }
            }
        }

        #endregion
    }
}
