/*
 * Wraps the static SystemEvents.SessionSwitch event and re-raises it as SystemEventFound, but only
 * for session unlocks. StartSystemMonitor and EndSystemMonitor must be paired, because the static
 * event keeps this instance reachable until it is unsubscribed.
 */
using Microsoft.Win32;

using System;
using BrileDor.Base;

namespace BrileDor.Shield
{
    public class cSystemMonitor
    {
        public delegate void delSystemEventFound(SessionSwitchReason oSessionSwitchReason);
        public event delSystemEventFound SystemEventFound;

        public cSystemMonitor() { }
        internal void StartSystemMonitor()
        {
            try
            {
                SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.StartSystemMonitor", ex);
            }
        }

        internal void EndSystemMonitor()
        {
            try
            {
                // A fresh delegate removes the earlier subscription because delegates with the
                // same target and method compare equal.
                SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.EndSystemMonitor", ex);
            }
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                // Lock, logon and every other switch reason are ignored.
                if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    if (SystemEventFound != null)
                    {
                        SystemEventFound(e.Reason);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSystemMonitor.EndSystemMonitor", ex);
            }
        }
    }
}
