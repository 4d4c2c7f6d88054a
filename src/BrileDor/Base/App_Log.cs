using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace BrileDor.Base
{
    /// <summary>
    /// The program's log writer, held by GlobalObjects.AppLogger. Every line goes to one text file,
    /// by default GlobalObjects.GetErrorLogPath(); SetLogPath points it at another file (the driver
    /// install log) and back. WriteToFile saves a whole text to any file. A failing write is
    /// swallowed, because the logger is itself called from catch blocks.
    /// </summary>
    public class App_Log
    {
        #region Fields

        private static readonly object oLogLock = new object();

        private string sLogPath = null;

        #endregion

        #region Log path

        /// <summary>
        /// Sends the following log lines to sPath. Null or empty goes back to the error log.
        /// </summary>
        public void SetLogPath(string sPath)
        {
            sLogPath = sPath;
        }

        private string GetLogPath()
        {
            return string.IsNullOrEmpty(sLogPath) ? GlobalObjects.GetErrorLogPath() : sLogPath;
        }

        #endregion

        #region Log lines

        /// <summary>
        /// Writes the source tag and the whole exception (type, message, stack trace).
        /// </summary>
        public void LogException(string sSource, Exception ex)
        {
            WriteLine("ERROR", sSource + " : " + (ex != null ? ex.ToString() : ""));
        }

        /// <summary>
        /// Same, with the failing method as source tag (type name and method name).
        /// </summary>
        public void LogException(MethodBase oMethod, Exception ex)
        {
            LogException(oMethod != null ? oMethod.DeclaringType?.Name + "." + oMethod.Name : "", ex);
        }

        /// <summary>
        /// Same, with an enum value (a log flag) as source tag.
        /// </summary>
        public void LogException(Enum eSource, Exception ex)
        {
            LogException(eSource != null ? eSource.ToString() : "", ex);
        }

        /// <summary>
        /// Writes a message. With arguments, sMessage is a format string as for string.Format; a
        /// message whose placeholders do not fit the arguments is written unformatted.
        /// </summary>
        public void WriteLogVerbose(string sMessage, params object[] oArgs)
        {
            string sLine = sMessage;
            if (oArgs != null && oArgs.Length > 0)
            {
                try
                {
                    sLine = string.Format(sMessage, oArgs);
                }
                catch (FormatException)
                {
                    sLine = sMessage + " " + string.Join(" ", oArgs);
                }
            }
            WriteLine("INFO", sLine);
        }

        public void WriteLog(string sMessage)
        {
            WriteLine("INFO", sMessage);
        }

        public void Log(string sMessage)
        {
            WriteLine("INFO", sMessage);
        }

        private void WriteLine(string sLevel, string sMessage)
        {
            try
            {
                string sLine = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}{4}",
                                             DateTime.Now, Thread.CurrentThread.ManagedThreadId, sLevel, sMessage, Environment.NewLine);
                lock (oLogLock)
                {
                    string sPath = GetLogPath();
                    Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                    File.AppendAllText(sPath, sLine);
                }
            }
            catch (Exception)
            {
                // Nowhere left to report a failing log write.
            }
        }

        #endregion

        #region Files

        /// <summary>
        /// Writes sText to sFilePath, appended when bAppend is true, otherwise replacing the file.
        /// The folder is created when missing. Used to save downloaded pages and install summaries.
        /// </summary>
        public void WriteToFile(string sText, string sFilePath, bool bAppend)
        {
            try
            {
                lock (oLogLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(sFilePath));
                    if (bAppend)
                    {
                        File.AppendAllText(sFilePath, sText);
                    }
                    else
                    {
                        File.WriteAllText(sFilePath, sText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException("App_Log.WriteToFile " + sFilePath, ex);
            }
        }

        #endregion
    }
}
