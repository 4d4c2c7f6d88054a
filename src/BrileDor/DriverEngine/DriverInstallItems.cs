using System;
using System.IO;
using BrileDor.Base;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine
{
    #region OutdatedDriverInformation

    /// <summary>
    /// One driver picked for update by the DPInst install path (DriverClassLibrary.UpdateDrivers): the
    /// driver, the folder its package is downloaded to under the driver download folder of the
    /// settings, and whether it was downloaded and installed. The package folder is
    /// "download folder\name (id)", as the DPInst XML and the manual update window name it;
    /// the extract folder is the package folder with "_Extract" appended, so cutting the extract
    /// path at its last "_" gives the package folder back for clean-up.
    /// </summary>
    public class OutdatedDriverInformation
    {
        #region Private variables
        private int nDriverId;
        private DriverInformation oDriverInfo;
        private string sStoragePath;
        private bool bDownloaded;
        private bool bInstalled;
        #endregion

        public OutdatedDriverInformation(int nDriverId, DriverInformation oDriverInfo)
        {
            try
            {
                this.nDriverId = nDriverId;
                this.oDriverInfo = oDriverInfo;
                sStoragePath = Path.Combine(GlobalObjects.GENERAL_SETTINGS.oDriverSetting.DriverDownloadFolder,
                    DriverClassLibrary.DriverFolderName(oDriverInfo.DriverName, nDriverId.ToString()));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OutdatedDriverInformation", ex);
            }
        }

        #region Properties

        public string DriverKey
        {
            get { return oDriverInfo.DriverKey; }
        }

        public string Md5
        {
            get { return oDriverInfo.Md5; }
        }

        #endregion

        #region Methods

        public DriverInformation GetDriverInfo()
        {
            return oDriverInfo;
        }

        public string GetStoragePath()
        {
            return sStoragePath;
        }

        public void SetStoragePath(string sPath)
        {
            sStoragePath = sPath;
        }

        /// <summary>
        /// The package's file name as the server names it in the download URL; the driver id with
        /// ".zip" when the URL carries no file name.
        /// </summary>
        public string GetFileName()
        {
            string sFileName = string.Empty;
            try
            {
                Uri oUri;
                if (Uri.TryCreate(oDriverInfo.Url, UriKind.Absolute, out oUri))
                    sFileName = Path.GetFileName(oUri.LocalPath);
                if (string.IsNullOrEmpty(sFileName))
                    sFileName = nDriverId.ToString() + ".zip";
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OutdatedDriverInformation.GetFileName", ex);
            }
            return sFileName;
        }

        public string GetExtractPath()
        {
            return sStoragePath + "_Extract";
        }

        public bool IsDownloaded()
        {
            return bDownloaded;
        }

        public void SetDownloaded(bool bValue)
        {
            bDownloaded = bValue;
        }

        public void SetInstalled(bool bValue)
        {
            bInstalled = bValue;
        }

        public bool IsInstalled()
        {
            return bInstalled;
        }

        #endregion
    }

    #endregion

    #region InstallCard

    /// <summary>
    /// One driver picked for download and install by InstallSelectedDrivers
    /// (DriverClassLibrary.InstallSelectedDrivers): the driver, its package folder under the given download path
    /// ("download path\name (id)", as the DPInst XML names it), and whether it was
    /// downloaded and installed. The package is extracted to "package folder\Extract", so the
    /// extract path cut at its last "\" is the package folder removed after the install.
    /// </summary>
    public class InstallCard
    {
        #region Private variables
        private string sDownloadFolder;
        private bool bDownloaded;
        private bool bInstalled;
        #endregion

        public InstallCard(DriverInformation oDriver, string sDownloadPath)
        {
            try
            {
                ThisDriver = oDriver;
                sDownloadFolder = Path.Combine(sDownloadPath,
                    DriverClassLibrary.DriverFolderName(oDriver.DriverName, oDriver.DriverId.ToString()));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InstallCard", ex);
            }
        }

        #region Properties

        public DriverInformation ThisDriver { get; set; }

        #endregion

        #region Methods

        public string GetDownloadFolder()
        {
            return sDownloadFolder;
        }

        public void SetDownloadFolder(string sFolder)
        {
            sDownloadFolder = sFolder;
        }

        /// <summary>
        /// The package's file name as the server names it in the download URL; the driver id with
        /// ".zip" when the URL carries no file name.
        /// </summary>
        public string GetFileName()
        {
            string sFileName = string.Empty;
            try
            {
                Uri oUri;
                if (Uri.TryCreate(ThisDriver.Url, UriKind.Absolute, out oUri))
                    sFileName = Path.GetFileName(oUri.LocalPath);
                if (string.IsNullOrEmpty(sFileName))
                    sFileName = ThisDriver.DriverId.ToString() + ".zip";
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("InstallCard.GetFileName", ex);
            }
            return sFileName;
        }

        public string GetExtractPath()
        {
            return Path.Combine(sDownloadFolder, "Extract");
        }

        /// <summary>
        /// True once downloaded in this run, or when the package is already in its folder (an
        /// install-only run builds its cards anew).
        /// </summary>
        public bool IsDownloaded()
        {
            return bDownloaded || File.Exists(Path.Combine(sDownloadFolder, GetFileName()));
        }

        public void SetDownloaded(bool bValue)
        {
            bDownloaded = bValue;
        }

        public bool IsInstalled()
        {
            return bInstalled;
        }

        public void SetInstalled(bool bValue)
        {
            bInstalled = bValue;
        }

        #endregion
    }

    #endregion

    #region SelectedBackupDriver

    /// <summary>
    /// A backed-up driver chosen for restore, with its restore state: InstallStatus 0 = still to
    /// install, 1 = installed, 2 = failed.
    /// </summary>
    public class SelectedBackupDriver
    {
        public DriverInformation BackupDriver { get; set; }
        public int InstallStatus { get; set; }

        public DriverInformation SelectedBackUpDriver()
        {
            return BackupDriver;
        }
    }

    #endregion
}
