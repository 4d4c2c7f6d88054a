using System;

namespace JALVEMEX.ViewModel.NG
{
    /// <summary>
    /// The error a command raises when its parameter is not what it needs (the owning Window).
    /// </summary>
    public static class CommandParametersException
    {
        public const int Code = 1;
        public const string Description = "Invalid command parameter";
    }

    public static class cException
    {
        /// <summary>
        /// Raises the error; the callers' own catch logs it.
        /// </summary>
        public static void ThrowException(int nCode, string sDescription)
        {
            throw new ArgumentException(string.Format("{0}: {1}", nCode, sDescription));
        }
    }
}
