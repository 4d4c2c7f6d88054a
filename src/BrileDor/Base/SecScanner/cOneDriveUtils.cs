using System;
using System.Collections.Generic;
using System.Linq;

namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Tells whether a path lies in one of the user's OneDrive folders (personal or business),
    /// as named by the OneDrive environment variables.
    /// </summary>
    public static class cOneDriveUtils
    {
        public static bool IsOneDriveFilePath(string sFilePath)
        {
            bool bIsOneDrive = false;
            try
            {
                List<string> lsOneDriveFolders = new List<string>
                {
                    Environment.GetEnvironmentVariable("OneDrive"),
                    Environment.GetEnvironmentVariable("OneDriveConsumer"),
                    Environment.GetEnvironmentVariable("OneDriveCommercial")
                };
                bIsOneDrive = lsOneDriveFolders.Any(sFolder => !string.IsNullOrEmpty(sFolder)
                    && (sFilePath.TrimEnd('\\') + "\\").ToLower().StartsWith(sFolder.TrimEnd('\\').ToLower() + "\\"));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cOneDriveUtils.IsOneDriveFilePath", ex);
            }
            return bIsOneDrive;
        }
    }
}
