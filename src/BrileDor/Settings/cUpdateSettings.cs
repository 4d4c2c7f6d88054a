/*
 * Holds update and connection settings: an auto-update switch, proxy use, authentication and
 * browser-settings detection flags, the proxy address, port, user name and password, and a retry
 * count. The values are plain stored fields with no validation. The only computed member is the
 * maximum download attempt count, which is derived from the retry count.
 */
using System;
using System.Xml.Serialization;

namespace BrileDor.Settings
{
    [Serializable]
    public class cUpdateSettings
    {
        private bool _AutoUpdate;
        public bool AutoUpdate
        {
            get { return _AutoUpdate; }
            set { _AutoUpdate = value; }
        }

        private bool _UseProxy;
        public bool UseProxy
        {
            get { return _UseProxy; }
            set { _UseProxy = value; }
        }

        private bool _UseAuthenication;
        public bool UseAuthenication
        {
            get { return _UseAuthenication; }
            set { _UseAuthenication = value; }
        }

        private bool _AutoDetectIESettings;
        public bool AutoDetectIESettings
        {
            get { return _AutoDetectIESettings; }
            set { _AutoDetectIESettings = value; }
        }

        private string _IPAddress;
        public string IPAddress
        {
            get { return _IPAddress; }
            set { _IPAddress = value; }
        }

        private int _Port;
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        private string _UserName;
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _Passoword;
        public string Passoword
        {
            get { return _Passoword; }
            set { _Passoword = value; }
        }
       

        public int m_FailedRetry;
        public int FailedRetry
        {
            get { return m_FailedRetry; }
            set { m_FailedRetry = value; }
        }

        /// <summary>
        /// Adds three to FailedRetry, so 0 gives 3 and 2 gives 5. There is no upper bound, and a
        /// very large FailedRetry wraps around in an unchecked context.
        /// </summary>
        public int MaxRetryDownload
        {
            get
            {
                return FailedRetry + 3;
            }
        }
    }
}
