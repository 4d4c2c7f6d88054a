namespace BrileDor.Upgrader
{
    /// <summary>
    /// Log source tags used by the upgrader; each tag is its own field name as text.
    /// </summary>
    internal static class computil_h
    {
        #region Tags

        public const string utilexceptheader = "utilexceptheader";

        #endregion
    }
}
