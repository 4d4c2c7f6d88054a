using System;

namespace BrileDor.Shields
{
    /// <summary>
    ///  applcation crash event details model
    /// </summary>
    public class cAppEventDetails
    {
        /// <summary>
        /// <para>Gets or sets the application name.</para>
        /// </summary>
        private string _sAppName;
        /// <summary>
        /// Name of the application that crashed.
        /// </summary>
        public string sAppName
        {
            get { return _sAppName; }
            set { _sAppName = value; }
        }

        /// <summary>
        /// <para>Gets or sets the date and time the application crashed.</para>
        /// </summary>
        private DateTime _dtCrashTime;
        /// <summary>
        /// Time of the crash as recorded in the event.
        /// </summary>
        public DateTime dtCrashTime
        {
            get { return _dtCrashTime; }
            set { _dtCrashTime = value; }
        }
    }
}
