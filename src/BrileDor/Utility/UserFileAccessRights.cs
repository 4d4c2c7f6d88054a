using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using BrileDor.Base;

namespace BrileDor.Utility
{
    /// <summary>
    /// Whether the current Windows user may read and write a file, worked out from the file's
    /// access rules for the user and the user's groups. A deny rule wins over an allow rule.
    /// </summary>
    public class UserFileAccessRights
    {
        #region Fields

        private bool bAllowRead = false;
        private bool bAllowWrite = false;
        private bool bDenyRead = false;
        private bool bDenyWrite = false;

        #endregion

        #region Constructor

        public UserFileAccessRights(string sFilePath)
        {
            try
            {
                WindowsIdentity oUser = WindowsIdentity.GetCurrent();
                AuthorizationRuleCollection oRules = File.GetAccessControl(sFilePath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                foreach (FileSystemAccessRule oRule in oRules)
                {
                    if (!oRule.IdentityReference.Equals(oUser.User) && !oUser.Groups.Contains(oRule.IdentityReference))
                    {
                        continue;
                    }
                    bool bRead = (oRule.FileSystemRights & FileSystemRights.ReadData) == FileSystemRights.ReadData;
                    bool bWrite = (oRule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData;
                    if (oRule.AccessControlType == AccessControlType.Deny)
                    {
                        bDenyRead |= bRead;
                        bDenyWrite |= bWrite;
                    }
                    else
                    {
                        bAllowRead |= bRead;
                        bAllowWrite |= bWrite;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UserFileAccessRights", ex);
            }
        }

        #endregion

        #region Methods

        public bool canRead()
        {
            return bAllowRead && !bDenyRead;
        }

        public bool canWrite()
        {
            return bAllowWrite && !bDenyWrite;
        }

        #endregion
    }
}
