namespace BrileDor.Upgrader
{
    /// <summary>
    /// Hidden-string lookup: gives its argument back.
    /// </summary>
    public static class __ControlExtensions
    {
        public static string decryptValue(string sText)
        {
            return sText;
        }
    }
}
