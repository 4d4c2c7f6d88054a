using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using BrileDor.Base;

namespace BrileDor.NagBase
{
    /// <summary>
    /// Names the method that calls it, as "Type.Method", for the source tag of a log line
    /// (cNagBase holds one as theEngineObj).
    /// </summary>
    public class cCallerInfo
    {
        #region Caller name

        /// <summary>
        /// The declaring type and name of the calling method, e.g. "cNagBase.GetNagTimerTag".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string MethodName()
        {
            string sName = string.Empty;
            try
            {
                MethodBase oMethod = new StackFrame(1, false).GetMethod();
                if (oMethod != null)
                    sName = (oMethod.DeclaringType != null ? oMethod.DeclaringType.Name + "." : string.Empty) + oMethod.Name;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cCallerInfo.MethodName", ex);
            }
            return sName;
        }

        #endregion
    }
}
