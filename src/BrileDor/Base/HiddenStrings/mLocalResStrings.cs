namespace BrileDor.Base.SecScanner
{
    /// <summary>
    /// Hidden-string lookup: gives the resource id back.
    /// </summary>
    public static class mLocalResStrings
    {
        public static string GetResourceInString(string sId)
        {
            return sId;
        }
    }
}
