namespace BrileDor.Base
{
    public partial class cEnumsAll
    {
        /// <summary>
        /// Language-table keys of the result and Finish screens (StringLoader.GetString reads them).
        /// </summary>
        public static class StringID_Result
        {
            public const string Restart_Required_Description = "Restart_Required_Description";
            public const string Summary_Driver_Update_Many = "Summary_Driver_Update_Many";
            public const string Summary_Driver_Update_One = "Summary_Driver_Update_One";
            public const string Summary_Security_Clean = "Summary_Security_Clean";
            public const string Summary_Privacy_Clean_Many = "Summary_Privacy_Clean_Many";
            public const string Summary_Privacy_Clean_One = "Summary_Privacy_Clean_One";
            public const string Summary_Registry_Clean = "Summary_Registry_Clean";
            public const string BUTTON_Cancel = "BUTTON_Cancel";
        }

        /// <summary>
        /// Language-table keys of the home screen.
        /// </summary>
        public static class StringID_Home
        {
            public const string BUTTON_Finish = "BUTTON_Finish";
        }
    }
}
