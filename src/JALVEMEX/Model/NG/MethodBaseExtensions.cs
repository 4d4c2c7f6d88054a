using System.Reflection;

namespace JALVEMEX.Model.NG
{
    public static class MethodBaseExtensions
    {
        /// <summary>
        /// "Namespace.Type.Method", the name a log entry is filed under.
        /// </summary>
        public static string GetFullMethodName(this MethodBase oMethod)
        {
            return oMethod.DeclaringType == null ? oMethod.Name : oMethod.DeclaringType.FullName + "." + oMethod.Name;
        }
    }
}
