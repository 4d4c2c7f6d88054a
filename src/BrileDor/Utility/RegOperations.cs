namespace BrileDor.Utility
{
    /// <summary>
    /// Registry view options as the Windows registry API names them (KEY_WOW64_* access flags).
    /// </summary>
    public static class RegOperations
    {
        #region Enums

        public enum eRegWow64Options
        {
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        #endregion
    }
}
