using System;
using System.Drawing;

namespace JALVEMEX.Properties
{
    /// <summary>
    /// Resources of the UI: no binary files ship, so the tray and menu icons are the system's
    /// application icon, and the startup item picture and the menu font are blank; the last-scan
    /// texts of the PPI nag.
    /// </summary>
    public static class Resources
    {
        #region Icons and images

        /// <summary>Application icon (tray icon and menu).</summary>
        public static Icon application { get { return (Icon)SystemIcons.Application.Clone(); } }

        /// <summary>Tray icon, state 1.</summary>
        public static Icon _1 { get { return (Icon)SystemIcons.Application.Clone(); } }

        /// <summary>Tray icon, state 2.</summary>
        public static Icon _2 { get { return (Icon)SystemIcons.Application.Clone(); } }

        /// <summary>Tray icon, state 3.</summary>
        public static Icon _3 { get { return (Icon)SystemIcons.Application.Clone(); } }

        /// <summary>Picture of a startup item without an icon of its own.</summary>
        public static Bitmap startup_default { get { return new Bitmap(16, 16); } }

        /// <summary>Menu font data; no font ships, so it is empty.</summary>
        public static byte[] TSC { get { return new byte[0]; } }

        #endregion

        #region Texts

        /// <summary>Last scan status: {0} items, {1} kind of items.</summary>
        public const string LAST_SCAN_STATUS_TEXT = "{0} {1} found in the last scan";
        public const string LAST_SCAN_STATUS_TEXT_COLOR = "Black";
        public const string LAST_SCAN_ITEMS_COUNT_STATUS_BRUSH = "Red";

        #endregion
    }
}
