namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Hidden message strings of the cleaning and backup/restore screens; each field holds its own
    /// name.
    /// </summary>
    public static class Resources
    {
        public const string Message10041121 = "Message10041121";
        public const string Message10110118 = "Message10110118";
        public const string Message10377069 = "Message10377069";
        public const string Message10385826 = "Message10385826";
        public const string Message10733127 = "Message10733127";
        public const string Message10811024 = "Message10811024";
        public const string Message11661836 = "Message11661836";
        public const string Message12118978 = "Message12118978";
        public const string Message12148700 = "Message12148700";
        public const string Message14406859 = "Message14406859";
        public const string Message14795645 = "Message14795645";
        public const string Message14834537 = "Message14834537";
        public const string Message15233235 = "Message15233235";
        public const string Message16770868 = "Message16770868";
        public const string Message17423036 = "Message17423036";
        public const string Message17796473 = "Message17796473";
        public const string Message18668322 = "Message18668322";
        public const string Message19656812 = "Message19656812";
        public const string Message19954724 = "Message19954724";
        public const string Message20463051 = "Message20463051";
        public const string Message20478005 = "Message20478005";
        public const string Message27102151 = "Message27102151";
        public const string Message27243329 = "Message27243329";
        public const string Message28240428 = "Message28240428";
        public const string Message29057440 = "Message29057440";
        public const string Message30309123 = "Message30309123";
        public const string Message32215011 = "Message32215011";
        public const string Message39568109 = "Message39568109";
        public const string Message40924782 = "Message40924782";
        public const string Message40942942 = "Message40942942";
        public const string Message42552763 = "Message42552763";
    }

    /// <summary>
    /// ToLocaleString on the message strings: the text as it is.
    /// </summary>
    public static class ResourceExtensions
    {
        public static string ToLocaleString(this string sText)
        {
            return sText;
        }
    }
}
