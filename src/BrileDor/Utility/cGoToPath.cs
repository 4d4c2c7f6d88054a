/*
 * Opens either the registry editor at a given key or the shell at a path's folder. For registry
 * paths, any running regedit is killed first, and the editor starts only if
 * cRegMainLight.SetJumpKey returns true. Every exception is logged and swallowed.
 */
using System;
using System.IO;
using BrileDor.Base;

namespace BrileDor.Utility
{
    public class cGoToPath
    {

        public cGoToPath()
        {

        }

        public void GoToPath(string sPath, bool IsReg, bool IsReg32Bit = false)
        {
            try
            {
                if (IsReg)
                {
                    GlobalObjects.oHelper.KillProcess("regedit");
                    if (cRegMainLight.SetJumpKey(sPath))
                    {
                        if (IsReg32Bit)
                        {
                            // The 32-bit editor is started from the folder resolved through
                            // CSIDL_SYSTEMX86 rather than through the shell.
                            string sRegPath =
                                Path.Combine(
                                    NativeWin32Calls.GetShFolderPath(cEnumsAll.CSIDL.CSIDL_SYSTEMX86),
                                    @"regedit.exe");

                            GlobalObjects.oHelper.RunProcess(sRegPath, string.Empty, false, true, false);
                        }
                        else
                        {
                            cRegMainLight.ShellOpen("regedit",
                                                    cRegMainLight.SHOW_COMMANDS.SW_SHOWNORMAL);
                        }
                    }
                }
                else
                {
                    // Throws for a path that does not exist; the catch below only logs it.
                    FileAttributes oAttrib = File.GetAttributes(sPath);
                    string sActualFilePath = sPath;
                    if (oAttrib.HasFlag(FileAttributes.Directory))
                    {
                        sActualFilePath = sPath;
                    }
                    else
                    {
                        // A file path opens its containing folder, e.g. C:\logs\a.txt opens
                        // C:\logs.
                        sActualFilePath = Path.GetDirectoryName(sPath);
                    }

                    cRegMainLight.ShellOpen(sActualFilePath,
                                            cRegMainLight.SHOW_COMMANDS.SW_SHOWNORMAL);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error while going to the Path Location", ex);
            }
        }
    }
}
