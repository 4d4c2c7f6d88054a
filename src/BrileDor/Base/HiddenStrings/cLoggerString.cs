namespace JALVEMEX.ViewModel.FRMS
{
    /// <summary>
    /// Hidden log-label lookup: gives the label id back.
    /// </summary>
    public static class cLoggerString
    {
        public static string GetString(string sId)
        {
            return sId;
        }
    }
}
