/*
 * Holds shared lookup data for the UI: device class identifier strings, colour strings, and
 * clean-percentage strings. It also offers three static lookups: two take the same identifier
 * string and return an icon glyph name and a font family key, and one maps an eSubTypes value to
 * an icon name. ToSolidColorBrush turns the colour strings into WPF brushes and falls back to
 * black when parsing fails. The methods keep no state between calls and can be called in any
 * order. Each lookup starts from a default name and overwrites it only when a case matches, so
 * unknown input never throws.
 */
using System;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows.Media;
using JALVEMEX.ViewModel;

using BrileDor;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.Utils
{   
    /// <summary>
    /// Every member is static or const, so an instance carries no data and callers use the type
    /// name directly.
    /// </summary>
    public class cUIConverters
    {    
        
        /// <summary>
        /// The lookups compare these with a C# string switch, which is exact and case-sensitive. An
        /// input in upper case, or one without the surrounding braces, matches no case and gets
        /// each method's default.
        /// </summary>
        public const string AUDIO_INPUT_OUTPUT_GUID = "{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}";
        public const string CD_DVD_DRIVE_GUID = "{4d36e965-e325-11ce-bfc1-08002be10318}";
        public const string COMPUTER_GUID = "{4d36e966-e325-11ce-bfc1-08002be10318}";
        public const string DISK_GUID = "{4d36e967-e325-11ce-bfc1-08002be10318}";
        public const string DISPLAY_ADAPTER_GUID = "{4d36e968-e325-11ce-bfc1-08002be10318}";
        public const string FIRMWARE_GUID = "{f2e7dd72-6468-4e36-b6f1-6488f42c1b52}";
        public const string HUMAN_INTERFACE_GUID = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
        public const string IDE_ATA_CONTROLLER_GUID = "{4d36e96a-e325-11ce-bfc1-08002be10318}";
        public const string KEYBOARD_GUID = "{4d36e96b-e325-11ce-bfc1-08002be10318}";
        public const string MOUSE_POINTING_DEVICES_GUID = "{4d36e96f-e325-11ce-bfc1-08002be10318}";
        public const string MONITORS_GUID = "{4d36e96e-e325-11ce-bfc1-08002be10318}";
        public const string NETWORK_ADAPTERS_GUID = "{4d36e972-e325-11ce-bfc1-08002be10318}";
        public const string PORTABLE_DEVICES_GUID = "{eec5ad98-8080-425f-922a-dabf3de3f69a}";
        public const string COM_PORT_GUID = "{4d36e978-e325-11ce-bfc1-08002be10318}";
        /// <summary>
        /// All three printer identifiers give the same results: the icon "Printer" and the hardware
        /// font key. Any of them can be passed.
        /// </summary>
        public const string PRINTER_GUID1 = "{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}";
        public const string PRINTER_GUID2 = "{4d36e979-e325-11ce-bfc1-08002be10318}";
        public const string PRINTER_GUID3 = "{c30ecea0-11ef-4ef9-b02e-6af81e6e65c0}";
        public const string PROCESSOR_GUID = "{50127dc3-0f36-415e-a6cc-4cb3be910b65}";
        public const string SOFTWARE_DEVICES_GUID = "{62f9c741-b25a-46ce-b54c-9bccce08b6f2}";
        public const string SOUND_VIDEO_CONTROLLER_GUID = "{4d36e96c-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_CONTROLLER_GUID = "{4d36e97b-e325-11ce-bfc1-08002be10318}";
        public const string STORAGE_VOLUME_GUID = "{71a27cdd-812a-11d0-bec7-08002be2092f}";
        public const string STORAGE_VOLUME_SHADOW_COPY_GUID = "{533c5b84-ec70-11d2-9505-00c04f79deaf}";
        public const string SYSTEM_DEVICES_GUID = "{4d36e97d-e325-11ce-bfc1-08002be10318}";
        public const string USB_GUID = "{36fc9e60-c465-11cf-8056-444553540000}";
        public const string SENSOR_GUID = "{5175d334-c371-4806-b3ba-71fd53c9258d}";
  
        /// <summary>
        /// These are parsed at run time by ToSolidColorBrush, so a malformed value shows up as
        /// black rather than as an error. Hex values use the #RRGGBB form.
        /// </summary>
        public const string ERRORIMG_COLOR = "#ff4c58";
        public const string SAFEIMG_COLOR = "#0DF4A9";
        public const string ERROR_MODERATE_IMG_COLOR = "#ffa44c";
        public const string NOTSTARTEDTXT1_COLOR = "Gray";
        public const string ERRORTXT1_COLOR = "#ff4c58";
        public const string SAFETXT1_COLOR = "#0DF4A9";
        /// <summary>
        /// This is the same colour as SAFETXT1_COLOR, written as bytes: 0x0D is 13, 0xF4 is 244 and
        /// 0xA9 is 169. It is a static field rather than a const, so it can be reassigned while
        /// running, and it does not follow edits to the string constant.
        /// </summary>
        public static System.Windows.Media.Color SAFETXT1_COL_COLOR = System.Windows.Media.Color.FromRgb(13,244,169);
        public const string SAFETXT2_COLOR = "#0DF4A9";
        public const string SAFETXT_GRAY_COLOR = "#596375";
        public const string EXCEPTION_COLOR = "Red";
        /// <summary>
        /// The red, green and blue parts of this value are all 0x8E, which is 142, so it renders as
        /// a neutral grey whatever the name says.
        /// </summary>
        public const string COLOR_BLUE = "#8E8E8E";
        public const string COLOR_GRAY = "#596375";
        /// <summary>
        /// COLOR_GREEN holds the same value as AppItemCleanColor. COLOR_ORANGE and
        /// COLOR_SCAN_ORANGE share a value too, so changing only one of a pair makes them differ.
        /// </summary>
        public const string COLOR_GREEN   = "#1BC163";
        public const string COLOR_ORANGE = "#FB7000";
        public const string COLOR_LIGHTBLACK = "#666666";
        public const string COLOR_RED = "#FF5252";
        public const string COLOR_SCAN_ORANGE = "#FB7000";

        //clean percentage
        public const string NoneScanCleanPercentage = "0";
        /// <summary>
        /// These percentages are strings, not numbers, so any arithmetic or comparison on them
        /// needs parsing first. Trial and registered scans currently hold the same value.
        /// </summary>
        public const string TrialScanCleanPercentage = "89";
        public const string RegisterScanCleanPercentage = "89";

        //APST
        public const string APSTAppNoItemColor = "#FFC223";
        public const string AppNoItemColor = "#A4ADD9";                //Grey
        public const string AppItemFoundColor = "#FFC223";             //Orange
        public const string AppSecurityFoundColor = "#FF3838";             //Red
        public const string AppItemCleanColor="#1BC163";               //Green


        /// <summary>
        /// Builds a new BrushConverter on each call and parses the given string with it. The result
        /// is a brush the caller can bind or assign directly.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush ToSolidColorBrush(string hex_code)
        {
            // The catch takes any exception from parsing, so the method never throws for bad
            // colour text.
            try
            {          
                // BrushConverter also accepts named colours such as "Gray" and "Red", so both the
                // hex constants and the named ones in this class convert; the cast holds because a
                // colour string always yields a SolidColorBrush.
                return (System.Windows.Media.SolidColorBrush)
                           new System.Windows.Media.BrushConverter()
                               .ConvertFromString(hex_code);
            }
            catch (Exception)
            {
                // For example, ToSolidColorBrush("#GG0000") fails to parse because G is not a hex
                // digit, and the caller gets a black brush with no error reported.
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            } 
                   
        }

        //Get Category Icons
        public static string GetCategoryIconString(string strClassGuid)
        {            
            // This default is returned for any string that matches no case, including null: a null
            // switch value equals none of the constant labels, so the variable is left unchanged.
            string strCatIcon = "Recommend";                       
            
            // Several identifiers share one glyph name. "Hardware" covers firmware, human
            // interface, IDE/ATA, keyboard, portable, COM port, processor, software, storage
            // controller, shadow copy and system devices.
            switch (strClassGuid)
            {
                case AUDIO_INPUT_OUTPUT_GUID:
                    strCatIcon = "Volume";
                    break;
                // The sensor identifier gets the same "Volume" glyph as audio input/output and the
                // sound/video controller.
                case SENSOR_GUID:
                    strCatIcon = "Volume";
                    break;
                case CD_DVD_DRIVE_GUID:                    
                    strCatIcon = "CD";
                    break;
                case COMPUTER_GUID:
                    strCatIcon = "Computer";
                    break;
                // The disk identifier maps to "Harddrive", while the storage volume identifier
                // further down maps to "Folder".
                case DISK_GUID:
                    strCatIcon = "Harddrive";
                    break;
                case DISPLAY_ADAPTER_GUID:
                    strCatIcon = "Display";
                    break;
                case FIRMWARE_GUID:
                    strCatIcon = "Hardware";
                    break;
                case HUMAN_INTERFACE_GUID:
                    strCatIcon = "Hardware";
                    break;
                case IDE_ATA_CONTROLLER_GUID:
                    strCatIcon = "Hardware";
                    break;
                case KEYBOARD_GUID:
                    strCatIcon = "Hardware";
                    break;
                case MOUSE_POINTING_DEVICES_GUID:
                    strCatIcon = "Mouse";
                    break;                
                case MONITORS_GUID:
                    strCatIcon = "Display";
                    break;
                case NETWORK_ADAPTERS_GUID:
                    strCatIcon = "Network";
                    break;
                case PORTABLE_DEVICES_GUID:
                    strCatIcon = "Hardware";
                    break;
                case COM_PORT_GUID:
                    strCatIcon = "Hardware";
                    break;
                case PRINTER_GUID1:
                    strCatIcon = "Printer";
                    break;
                case PRINTER_GUID2:
                    strCatIcon = "Printer";
                    break;
                case PRINTER_GUID3:
                    strCatIcon = "Printer";
                    break;
                case PROCESSOR_GUID:
                    strCatIcon = "Hardware";
                    break;
                case SOFTWARE_DEVICES_GUID:
                    strCatIcon = "Hardware";
                    break;
                case SOUND_VIDEO_CONTROLLER_GUID:
                    strCatIcon = "Volume";
                    break;
                case STORAGE_CONTROLLER_GUID:
                    strCatIcon = "Hardware";
                    break;
                case STORAGE_VOLUME_GUID:
                    strCatIcon = "Folder";
                    break;
                case STORAGE_VOLUME_SHADOW_COPY_GUID:
                    strCatIcon = "Hardware";
                    break;
                case SYSTEM_DEVICES_GUID:
                    strCatIcon = "Hardware";
                    break;
                case USB_GUID:
                    strCatIcon = "USB";
                    break;
            }

            // The glyph name is only looked up by the caller. It has to exist in whichever font
            // GetCategoryIconFont returns for the same identifier.
            return strCatIcon;
        }

        //Get Category Fonts
        public static string GetCategoryIconFont(string strClassGuid)
        {           
            // Unmatched or null identifiers fall back to this application font key, which pairs
            // with the "Recommend" default from GetCategoryIconString.
            string strCatIconFont = "JALVEMEX_Application_Fonts";

            // Most cases return the hardware font. The portable devices, software devices and
            // sound/video controller cases set the same value as the default, so they currently
            // change nothing. Removing them would not alter any result.
            switch (strClassGuid)
            {
                case AUDIO_INPUT_OUTPUT_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case SENSOR_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case CD_DVD_DRIVE_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case COMPUTER_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break; 
                case DISK_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case DISPLAY_ADAPTER_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case FIRMWARE_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case HUMAN_INTERFACE_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case IDE_ATA_CONTROLLER_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case KEYBOARD_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case MOUSE_POINTING_DEVICES_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case MONITORS_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case NETWORK_ADAPTERS_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                // Portable devices use the glyph name "Hardware" with the application font, while
                // the other "Hardware" identifiers use the hardware font. The glyph must therefore
                // resolve in both fonts.
                case PORTABLE_DEVICES_GUID:
                    strCatIconFont = "JALVEMEX_Application_Fonts";
                    break;
                case COM_PORT_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case PRINTER_GUID1:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case PRINTER_GUID2:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case PRINTER_GUID3:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case PROCESSOR_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case SOFTWARE_DEVICES_GUID:
                    strCatIconFont = "JALVEMEX_Application_Fonts";
                    break;
                // Worked pair: SOUND_VIDEO_CONTROLLER_GUID gives "Volume" in the application font,
                // while AUDIO_INPUT_OUTPUT_GUID gives "Volume" in the hardware font. Edits to
                // either switch need checking against the other so that every glyph name still
                // exists in its paired font.
                case SOUND_VIDEO_CONTROLLER_GUID:
                    strCatIconFont = "JALVEMEX_Application_Fonts";
                    break;
                case STORAGE_CONTROLLER_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case STORAGE_VOLUME_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case STORAGE_VOLUME_SHADOW_COPY_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case SYSTEM_DEVICES_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
                case USB_GUID:
                    strCatIconFont = "JALVEMEX_Hardware_Fonts";
                    break;
            }

            return strCatIconFont;
        }

        //Get Icon String From SubTypes
        public static string GetCategoryIconFromSubCategory(eSubTypes oSubTypes)
        {
            // "Search" is returned for eSubTypes.None and for any value with no case. That
            // includes an integer cast to eSubTypes outside the declared members.
            string strCatIcon = "Search";

            switch (oSubTypes)
            {
               // Some icon names carry the JALVEMEX_ prefix and others do not; they are looked up
               // as given, so names must match the font glyph keys exactly.
               case eSubTypes.Control:
                    strCatIcon = "JALVEMEX_Control_Panel";
                    break;
                case eSubTypes.Font:
                    strCatIcon = "Font";
                break;
                case eSubTypes.Help:
                    strCatIcon = "Help";
                break;
                case eSubTypes.Shared:
                    strCatIcon = "Shared";                    
                break;
                case eSubTypes.DeepScan:
                    strCatIcon = "Deep";
                break;
                case eSubTypes.CurrentUser:
                    strCatIcon = "JALVEMEX_Current_User"; 
                break;
                case eSubTypes.FileType_SoftwarePath:
                    strCatIcon = "File_Types";  
                break;
                case eSubTypes.Startup:
                    strCatIcon = "Startup_Application";  
                break;
                case eSubTypes.StartMenu_Shortcuts:
                    strCatIcon = "StartMenu_Shortcuts";  
                break;
                case eSubTypes.SoundStart:
                    strCatIcon = "Sound_Vol";
                break;
                case eSubTypes.Sec_File_Folders:
                    strCatIcon = "Folder";  
                break;
                case eSubTypes.Sec_Startup:
                    strCatIcon = "Start_Application";  
                break;
                case eSubTypes.Sec_Softwares:
                    strCatIcon = "Softwares";
                break; 
                case eSubTypes.Sec_Registry:
                    strCatIcon = "Registry";  
                break;
                case eSubTypes.Sec_IE:
                    strCatIcon = "Sec_Internet_Explorer";  
                break;
                case eSubTypes.Sec_FF:
                    strCatIcon = "Sec_FireFox";  
                break;
                // Sec_GC and Disk_CGTrace both yield "Clean_Chrome".
                case eSubTypes.Sec_GC:
                    strCatIcon = "Clean_Chrome";
                break;
                case eSubTypes.Disk_IETrace:
                    strCatIcon = "Internet_Explorer"; 
                break;
                case eSubTypes.Disk_FFTrace:
                    strCatIcon = "Fire_fox";  
                break;
                case eSubTypes.Disk_CGTrace:
                    strCatIcon = "Clean_Chrome"; 
                break;
                // Disk_System shares the "Deep" glyph with DeepScan.
                case eSubTypes.Disk_System:
                    strCatIcon = "Deep";  
                break;
                // Five subtypes map to "Temp_Folders": this one, Disk_IE_Temp_Trace, Memory_Dumps,
                // Install_Driver_Packages and Software_Redundant_GCFile.
                case eSubTypes.Disk_TempFiles:
                    strCatIcon = "Temp_Folders";  
                break;
                case eSubTypes.Disk_WPFFont:
                    strCatIcon = "JALVEMEX_WPF_Font";
                break;
                // Thumbnail cache entries reuse the "Folder" glyph given to Sec_File_Folders.
                case eSubTypes.Disk_ThumbCache:
                    strCatIcon = "Folder";
                break;
                case eSubTypes.Web_AddonIE:
                    strCatIcon = "Internet_Explorer_Addon";
                break;
                case eSubTypes.Web_AddonFF:
                    strCatIcon = "Fire_fox_Addon";
                break;
                case eSubTypes.Web_AddonGC:
                    strCatIcon = "Chrome_Addon";
                break;
                case eSubTypes.Driver_Updater:
                    strCatIcon = "Driver_Updater";
                break;
                case eSubTypes.Disk_IE_Temp_Trace:
                    strCatIcon = "Temp_Folders";
                break;
                case eSubTypes.Memory_Dumps:
                    strCatIcon = "Temp_Folders";
                break;
                case eSubTypes.Install_Driver_Packages:
                    strCatIcon = "Temp_Folders";
                break;
                case eSubTypes.Delivery_Optimization_Files:
                   strCatIcon = "Delivery_Optimization";
                break;
                case eSubTypes.Software_Redundant_GCFile:
                  strCatIcon = "Temp_Folders"; 
                break;
                case eSubTypes.Driver_Scan:
                    strCatIcon = "Driver_Scan";
                    break;
                // None is listed only to break out, so it keeps the "Search" default like any
                // unlisted value.
                case eSubTypes.None:
                    break;
            }

            // Unlike the identifier lookups, this method returns no font key. The caller must pick
            // the font that holds these glyph names.
            return strCatIcon;
        }          
    }
}
