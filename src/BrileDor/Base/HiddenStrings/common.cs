namespace BrileDor.Base
{
    /// <summary>
    /// Hidden-string lookup of the cleaners (cCleanerBase): gives the string id back as text.
    /// </summary>
    public static class common
    {
        public static string GetQuiteString(int nId)
        {
            return nId.ToString();
        }
    }
}
