namespace JALVEMEX.Model.UC
{
    /// <summary>
    /// Language keys of the settings screen (upper case, as StringLoader keeps them).
    /// </summary>
    public static class ELanguage
    {
        public const string UC_CHECKBOX_AUTOMATIC_UPDATE = "UC_CHECKBOX_AUTOMATIC_UPDATE";
        public const string UC_CHECKBOX_AUTO_LAUNCH = "UC_CHECKBOX_AUTO_LAUNCH";
        public const string UC_CHECKBOX_BROWSER_SECURITY = "UC_CHECKBOX_BROWSER_SECURITY";
        public const string UC_CHECKBOX_CLOSE_ON_EXIT = "UC_CHECKBOX_CLOSE_ON_EXIT";
        public const string UC_CHECKBOX_CUSTOM_SCAN = "UC_CHECKBOX_CUSTOM_SCAN";
        public const string UC_CHECKBOX_DATE_ENABLED = "UC_CHECKBOX_DATE_ENABLED";
        public const string UC_CHECKBOX_DEEP_SCAN = "UC_CHECKBOX_DEEP_SCAN";
        public const string UC_CHECKBOX_DETECT_INTERNET_SETTING = "UC_CHECKBOX_DETECT_INTERNET_SETTING";
        public const string UC_CHECKBOX_FILE_FOLDER_COOKIES = "UC_CHECKBOX_FILE_FOLDER_COOKIES";
        public const string UC_CHECKBOX_FILE_TYPE_HELPER = "UC_CHECKBOX_FILE_TYPE_HELPER";
        public const string UC_CHECKBOX_FRIDAY = "UC_CHECKBOX_FRIDAY";
        public const string UC_CHECKBOX_MONDAY = "UC_CHECKBOX_MONDAY";
        public const string UC_CHECKBOX_PROXY_SETTING = "UC_CHECKBOX_PROXY_SETTING";
        public const string UC_CHECKBOX_QUICK_SCAN = "UC_CHECKBOX_QUICK_SCAN";
        public const string UC_CHECKBOX_SATURDAY = "UC_CHECKBOX_SATURDAY";
        public const string UC_CHECKBOX_SCAN_COMPRESS_FILE = "UC_CHECKBOX_SCAN_COMPRESS_FILE";
        public const string UC_CHECKBOX_SELECT_SCHEDULE = "UC_CHECKBOX_SELECT_SCHEDULE";
        public const string UC_CHECKBOX_STARTUP_THREAT = "UC_CHECKBOX_STARTUP_THREAT";
        public const string UC_CHECKBOX_START_WINDOW = "UC_CHECKBOX_START_WINDOW";
        public const string UC_CHECKBOX_SUNDAY = "UC_CHECKBOX_SUNDAY";
        public const string UC_CHECKBOX_SYSTEM_MEMORY = "UC_CHECKBOX_SYSTEM_MEMORY";
        public const string UC_CHECKBOX_THURSDAY = "UC_CHECKBOX_THURSDAY";
        public const string UC_CHECKBOX_TIME_ENABLED = "UC_CHECKBOX_TIME_ENABLED";
        public const string UC_CHECKBOX_TUESDAY = "UC_CHECKBOX_TUESDAY";
        public const string UC_CHECKBOX_WEDNESDAY = "UC_CHECKBOX_WEDNESDAY";
        public const string UC_CHECKBOX_WINDOW_SETTING = "UC_CHECKBOX_WINDOW_SETTING";
        public const string UC_HYPERLINK_BROWSE = "UC_HYPERLINK_BROWSE";
        public const string UC_HYPERLINK_DELETE = "UC_HYPERLINK_DELETE";
        public const string UC_HYPERLINK_REMOVE = "UC_HYPERLINK_REMOVE";
        public const string UC_HYPERLINK_START_SCAN = "UC_HYPERLINK_START_SCAN";
        public const string UC_HYPERLINK_VIEW_LOG = "UC_HYPERLINK_VIEW_LOG";
        public const string UC_ReadioButton_DAILY = "UC_READIOBUTTON_DAILY";
        public const string UC_ReadioButton_RUN_ONCE = "UC_READIOBUTTON_RUN_ONCE";
        public const string UC_ReadioButton_WEEKLY = "UC_READIOBUTTON_WEEKLY";
        public const string UC_Readiobutton_NONE = "UC_READIOBUTTON_NONE";
        public const string UC_STATIC_APPLY = "UC_STATIC_APPLY";
        public const string UC_STATIC_AUTHENTICATION = "UC_STATIC_AUTHENTICATION";
        public const string UC_STATIC_CONFIGURE_YOUR = "UC_STATIC_CONFIGURE_YOUR";
        public const string UC_STATIC_CUSTOMIZE_YOUR = "UC_STATIC_CUSTOMIZE_YOUR";
        public const string UC_STATIC_GENERAL_SETTING = "UC_STATIC_GENERAL_SETTING";
        public const string UC_STATIC_INTERNET_SETTING = "UC_STATIC_INTERNET_SETTING";
        public const string UC_STATIC_ITEM_CLEANED = "UC_STATIC_ITEM_CLEANED";
        public const string UC_STATIC_ITEM_FOUND = "UC_STATIC_ITEM_FOUND";
        public const string UC_STATIC_LANGUAGE = "UC_STATIC_LANGUAGE";
        public const string UC_STATIC_LOG_SETTING = "UC_STATIC_LOG_SETTING";
        public const string UC_STATIC_NEXT_SCHEDULE = "UC_STATIC_NEXT_SCHEDULE";
        public const string UC_STATIC_NOT_SCHEDULE_SET = "UC_STATIC_NOT_SCHEDULE_SET";
        public const string UC_STATIC_PASSWORD = "UC_STATIC_PASSWORD";
        public const string UC_STATIC_PLEASE_SELECT = "UC_STATIC_PLEASE_SELECT";
        public const string UC_STATIC_PORT = "UC_STATIC_PORT";
        public const string UC_STATIC_PROXY = "UC_STATIC_PROXY";
        public const string UC_STATIC_REGISTRY_THREAT = "UC_STATIC_REGISTRY_THREAT";
        public const string UC_STATIC_SAVE = "UC_STATIC_SAVE";
        public const string UC_STATIC_SAVE_SCHEDULE = "UC_STATIC_SAVE_SCHEDULE";
        public const string UC_STATIC_SCAN_AREA_SETTING = "UC_STATIC_SCAN_AREA_SETTING";
        public const string UC_STATIC_SCAN_DATE = "UC_STATIC_SCAN_DATE";
        public const string UC_STATIC_SCAN_LOCATION = "UC_STATIC_SCAN_LOCATION";
        public const string UC_STATIC_SCAN_SETTING = "UC_STATIC_SCAN_SETTING";
        public const string UC_STATIC_SCHEDULE_SETTING = "UC_STATIC_SCHEDULE_SETTING";
        public const string UC_STATIC_SCHEDULE_TYPE = "UC_STATIC_SCHEDULE_TYPE";
        public const string UC_STATIC_SELECT_SCANTYPE = "UC_STATIC_SELECT_SCANTYPE";
        public const string UC_STATIC_SELECT_THE_DATE = "UC_STATIC_SELECT_THE_DATE";
        public const string UC_STATIC_SET_SEARCH_ENGINE = "UC_STATIC_SET_SEARCH_ENGINE";
        public const string UC_STATIC_STARTUP = "UC_STATIC_STARTUP";
        public const string UC_STATIC_UPDATE_NOW = "UC_STATIC_UPDATE_NOW";
        public const string UC_STATIC_UPDATE_SETTING = "UC_STATIC_UPDATE_SETTING";
        public const string UC_STATIC_USERNAME = "UC_STATIC_USERNAME";
    }
}
