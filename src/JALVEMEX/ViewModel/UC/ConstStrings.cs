namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Log label and language key of the Finish screen.
    /// </summary>
    public static class ConstStrings
    {
        public const string CONST_ViewMOdel_Name = "FinishViewModel";

        /// <summary>Language key of the application display name.</summary>
        public const string CONST_ApplicationDisplayName = "APPLICATIONDISPLAYNAME";
    }
}
