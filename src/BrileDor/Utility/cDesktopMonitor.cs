/*
 * A serializable record of four string values, each behind a plain get/set property with no
 * validation or conversion, so any value, including null, is stored and returned unchanged.
 */
using System;

namespace BrileDor.Utility
{
    [Serializable]
    public class cDesktopMonitor
    {
        string _name;
        /// <summary>
        /// Height and width are held as text, not numbers, so a caller must parse them before
        /// comparing or doing arithmetic.
        /// </summary>
        string _screenHeight;
        string _screenWidth;
        string _status;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Screen_Height
        {
            get { return _screenHeight; }
            set { _screenHeight = value; }
        }
        public string Screen_Width
        {
            get { return _screenWidth; }
            set { _screenWidth = value; }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
