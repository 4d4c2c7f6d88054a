/*
 * Forces a full garbage collection and waits for pending finalizers to run. FlushMemory also asks
 * NT-family Windows to trim the process working set, while Flush only collects. Both methods catch
 * any exception and write it to Trace instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace BrileDor.Utility
{
    public class MemoryManagement
    {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

        public static void FlushMemory()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();

                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Passing -1 for both sizes asks Windows to remove as many pages as possible
                    // from the working set; the pages are brought back in when they are next used.
                    SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
                }
            }
            catch(Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
            }
        }
        public static void Flush()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
            }
        }
    }
}
