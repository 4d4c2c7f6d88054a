using System;
using System.IO;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Name of the program files folder that cHelper puts into a formatted install path
    /// ("C:\{0}\..."): for bX64 the folder of 32-bit programs on a 64-bit Windows ("Program Files (x86)"),
    /// otherwise the native one ("Program Files").
    /// </summary>
    public static class OSFolderHelper
    {
        public static string GetOSFolderName(bool bX64)
        {
            string sFolderName = string.Empty;
            try
            {
                sFolderName = Path.GetFileName(Environment.GetFolderPath(bX64 ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("OSFolderHelper.GetOSFolderName", ex);
            }
            return sFolderName;
        }
    }
}
