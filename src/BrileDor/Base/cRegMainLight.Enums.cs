namespace BrileDor.Base
{
    /// <summary>
    /// The enums nested in cRegMainLight (registry access and shell open). This part holds only
    /// the enums; the class itself must be declared "public partial class cRegMainLight".
    /// </summary>
    public partial class cRegMainLight
    {
        /// <summary>
        /// Registry roots. The HKEY_* members carry the predefined handle values of winreg.h.
        /// NONE marks a folder (not a registry) exclusion, and HKLM_Wow6432Node, which is no
        /// predefined handle, stands for HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node.
        /// </summary>
        public enum ROOT_KEY : uint
        {
            NONE = 0,
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003,
            HKEY_PERFORMANCE_DATA = 0x80000004,
            HKEY_CURRENT_CONFIG = 0x80000005,
            HKEY_DYN_DATA = 0x80000006,
            HKEY_CURRENT_USER_LOCAL_SETTINGS = 0x80000007,
            HKLM_Wow6432Node = 0x80000100
        }

        /// <summary>
        /// Show commands for ShellOpen (winuser.h SW_* values).
        /// </summary>
        public enum SHOW_COMMANDS
        {
            SW_SHOWNORMAL = 1
        }
    }
}
