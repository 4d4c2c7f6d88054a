using System.Diagnostics;

namespace BrileDor.Base
{
    /// <summary>
    /// Gives the name of the method that logs, for exception log labels.
    /// </summary>
    public static class FuncLog
    {
        /// <summary>
        /// Type and name of the calling method, e.g. "cActManager.SendReq".
        /// </summary>
        public static string Me
        {
            get
            {
                var oMethod = new StackFrame(1).GetMethod();
                return oMethod == null ? string.Empty : oMethod.DeclaringType?.Name + "." + oMethod.Name;
            }
        }
    }
}
