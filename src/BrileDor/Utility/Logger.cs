using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Short-hand logging of the driver view models: writes a message line to the program log
    /// (GlobalObjects.AppLogger).
    /// </summary>
    public static class Logger
    {
        public static void L(string sMessage)
        {
            Log(sMessage);
        }

        public static void Log(string sMessage)
        {
            GlobalObjects.AppLogger.Log(sMessage);
        }
    }
}
