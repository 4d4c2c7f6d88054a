using System;

namespace BrileDor.Settings
{
    /// <summary>
    /// Driver update options. GeneralSettings stores the whole object as a binary registry value
    /// (ObjectToByteArray under JALVEMEXConstants.DriverSettingsRegSubKey), so it is
    /// [Serializable] and renaming a field breaks settings already saved.
    /// </summary>
    [Serializable]
    public class cDriverSetting
    {
        private bool bIsCreateFullDriverBackup;
        public bool IsCreateFullDriverBackup
        {
            get { return bIsCreateFullDriverBackup; }
            set { bIsCreateFullDriverBackup = value; }
        }

        private bool bIsCreateSystemRestore;
        public bool IsCreateSystemRestore
        {
            get { return bIsCreateSystemRestore; }
            set { bIsCreateSystemRestore = value; }
        }

        private bool bIsAccelerateDownloadSpeed;
        public bool IsAccelerateDownloadSpeed
        {
            get { return bIsAccelerateDownloadSpeed; }
            set { bIsAccelerateDownloadSpeed = value; }
        }

        private string sDriverDownloadFolder;
        public string DriverDownloadFolder
        {
            get { return sDriverDownloadFolder; }
            set { sDriverDownloadFolder = value; }
        }

        private string sDriverBackupFolder;
        public string DriverBackupFolder
        {
            get { return sDriverBackupFolder; }
            set { sDriverBackupFolder = value; }
        }
    }
}
