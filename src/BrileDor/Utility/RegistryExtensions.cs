using Microsoft.Win32;

namespace BrileDor.Utility
{
    /// <summary>
    /// Opens a registry hive in a chosen view: the 32-bit (WOW6432Node) view, the 64-bit view or
    /// the view that matches this process.
    /// </summary>
    public static class RegistryExtensions
    {
        #region Enums

        /// <summary>
        /// Registry view: Default is the view of this process, X86 the 32-bit view, X64 the 64-bit view.
        /// </summary>
        public enum RegistryHiveType
        {
            Default,
            X86,
            X64
        }

        #endregion

        #region Methods

        /// <summary>
        /// Top-level key of the hive in the requested view. On a 32-bit Windows both views are the
        /// same registry.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive eHive, RegistryHiveType eType)
        {
            RegistryView eView = RegistryView.Default;
            if (eType == RegistryHiveType.X86)
            {
                eView = RegistryView.Registry32;
            }
            else if (eType == RegistryHiveType.X64)
            {
                eView = RegistryView.Registry64;
            }
            return RegistryKey.OpenBaseKey(eHive, eView);
        }

        #endregion
    }
}
