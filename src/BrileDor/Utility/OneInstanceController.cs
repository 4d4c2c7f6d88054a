using System;

using System.Windows.Forms;
using System.Threading;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Uses a named mutex to detect a second copy and forwards its start data to the one already
    /// running.
    /// </summary>
    public static class OneInstanceController
    {
        //Unique Id for a application.
        static string appId = string.Format(@"garriVex_JALVEMEX_OnlyOneInstanceIsAllowed");

        //Mutex variable
        static Mutex mtex = null;

        /// <summary>
        /// This function checks whether any other 
        /// application instance is running
        /// </summary>
        /// <returns></returns>
        public static bool isAppInstanceRunning()
        {
            bool result = false;
            try
            {
                string appIdentifier = appId;
                // result is true only if this call created the mutex, meaning no other copy holds
                // the name.
                mtex = new Mutex(false, appIdentifier, out result);

                //Mutex variable must be freed here
                mtex.Close();
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException(".isAppInstanceRunning", exc);
                MessageBox.Show(exc.ToString());
            }

            //If the calling application is the only instance
            //the name will be available for capture, and the 
            //result should be false
            return !result;
        }

        /// <summary>
        /// This function assigns AppId to Mutex.
        /// The thread can't continue if AppId is visible in System.
        /// </summary>
        /// <returns></returns>
        public static bool StartInstance()
        {
            bool result = false;
            string appIdentifier = appId;
            // Takes ownership at once; the mutex stays referenced in mtex so it lives as long as
            // this instance runs.
            mtex = new Mutex(true, appIdentifier, out result);
            
            return result;
        }

        /// <summary>
        /// If another instance is already running, the start data is
        /// stored and the running instance is asked to show itself
        /// </summary>
        public static void ShowFirstInstance(String args)
        {
            try
            {
                if (isAppInstanceRunning())
                {
                    // The start data goes into the registry first so it is already there when the
                    // running copy handles the message.
                    GlobalObjects.SetUserRegValue(AppConstants.CONST_STARTDATA_STRING, args, Microsoft.Win32.RegistryValueKind.String);
                    // 0xFFFF is HWND_BROADCAST, so every top-level window gets the message; the
                    // running copy must recognise it.
                    NativeWin32Calls.PostMessage((IntPtr)0xFFFF, NativeWin32Calls.WM_MAININSTANCESHOW, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception exc)
            {
                GlobalObjects.AppLogger.LogException("", exc);
            }
        }

        /// <summary>
        /// This function frees Mutex
        /// </summary>
        public static void Stop() 
        {
            // Must be called on the thread that called StartInstance and only after it returned
            // true, or ReleaseMutex throws.
            mtex.ReleaseMutex();
        }
    }
}
