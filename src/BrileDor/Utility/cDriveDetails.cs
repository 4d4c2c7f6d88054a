/*
 * A serializable record of drive values, six strings and one double, each behind a plain get/set
 * property that neither checks nor converts what it is given.
 */
using System;

namespace BrileDor.Utility
{
    [Serializable]
    public class cDriveDetails
    {
        string _caption;
        string _fileSystem;
        /// <summary>
        /// Sizes are strings, so their unit and formatting are whatever the setter supplied, and
        /// nothing here relates Total_Size to Free_Space or checks that one fits within the other.
        /// </summary>
        string _totalSize;
        string _freeSpace;
        string _volumeName;
        string _driverImage;
        /// <summary>
        /// Defaults to 0 and accepts any double, including negative values or NaN, because no range
        /// is enforced here.
        /// </summary>
        double _progressValue;
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        public string File_System
        {
            get { return _fileSystem; }
            set { _fileSystem = value; }
        }
        public string Total_Size
        {
            get { return _totalSize; }
            set { _totalSize = value; }
        }
        public string Free_Space
        {
            get { return _freeSpace; }
            set { _freeSpace = value; }
        }
        public string Volume_Name
        {
            get { return _volumeName; }
            set { _volumeName = value; }
        }
        public string DriverImage
        {
            get { return _driverImage; }
            set { _driverImage = value; }
        }
        public double ProgressValue
        {
            get { return _progressValue; }
            set { _progressValue = value; }
        }
    }
}
