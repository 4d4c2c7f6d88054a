/*
 * Holds one language's display, font, voice-over and culture settings, and works out the
 * language's position in the global GENERAL_SETTINGS language list on demand, so the value is
 * never stored.
 */
namespace BrileDor.Base
{
    public class LanguageSettings
    {
        public string ShortNameAbv { get; set; }
        public string HTMLFlag { get; set; }
        public string FullName { get; set; }
        public string IniFileName { get; set; }
        public string Name { get; set; }
        public string FontName { get; set; }
        public int ReducedFontSize { get; set; }
        public int CharSet { get; set; }
        public cEnumsAll.LangId eLangId { get; set; }
        public bool IsSizeChangeRequired { get; set; }
        public bool HasVoiceOver { get; set; }
        public string VoiceOverFile { get; set; }
        public string sLangIconPath { get; set; }
        public string sCulture_Name { get; set; }

        /// <summary>
        /// The language's one-based place in GENERAL_SETTINGS.LsLanguageSettings (0 when it is not there).
        /// </summary>
        public int LangID
        {
            // IndexOf returns -1 for a missing entry, which becomes 0 here, and the first entry
            // gives 1. The lookup runs on every read, so reordering the list changes the value
            // this property returns.
            get { return GlobalObjects.GENERAL_SETTINGS.LsLanguageSettings.IndexOf(this) + 1; }
        }
    }
}
