/*
 * Holds a retry count, starting at zero, and an optional text, starting as null, as plain get/set
 * values with no checks.
 */
namespace BrileDor.Settings
{
    public class RetrydownloadSettings
    {
        private int _iRetryTimes = 0;
        public int iRetryTimes
        {
            get { return _iRetryTimes; }
            set { _iRetryTimes = value; }
        }


        private string _retryText=null;
        public string retryText
        {
            get { return _retryText; }
            set { _retryText = value; }
        }
    }

}
