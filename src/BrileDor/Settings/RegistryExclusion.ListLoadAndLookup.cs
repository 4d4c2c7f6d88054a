/*
 * Builds, loads and saves the registry exclusion list, and answers whether a matching entry
 * already exists in it. GetExclusionList reads the list from a serialized binary file. When that
 * read fails, it assembles a default list from the per-category builder methods and writes it
 * back; when it succeeds, it splits the items into per-category lists held on the instance. The
 * removal overloads reload through GetExclusionList, drop matching manual items and save the whole
 * list again. AddToExcllist searches the per-category lists that a successful load fills.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows;
using BrileDor.Base;
using BrileDor.Utility;
namespace BrileDor.Settings
{
    public partial class RegistryExclusion
    {
        /// <summary>
        /// Default Shared entries: four HKEY_LOCAL_MACHINE keys under ZoneMap EscDomains, each
        /// matched by ValueNameContains on the same value name. Keys and value names are lowercased
        /// here because AddToExcllist lowercases its inputs and then compares with ==, IndexOf and
        /// StartsWith, which are case-sensitive as called.
        /// </summary>
        private List<ExclusionItem> GetShareddllExclusionList()
        {
            List<ExclusionItem> lstNotbCLSID = new List<ExclusionItem>
            {
                new ExclusionItem
                    {
                        Category = eSubTypes.Shared,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                        RegKey = (@"SOFTWARE\MICROSOFT\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains\microsoft.com\live\preview\inhome\video\external").ToLower(),
                        ValueName = "{EF03062B-CA18-4546-82EA-CF0E2FB817DB}".ToLower(),
                        ExclusionType = eExclusionType.ValueNameContains
                    },

                    new ExclusionItem
                    {
                        Category = eSubTypes.Shared,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                        RegKey = (@"SOFTWARE\MICROSOFT\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains\live.com\www\prelaunch\inhome\video\external").ToLower(),
                        ValueName = "{EF03062B-CA18-4546-82EA-CF0E2FB817DB}".ToLower(),
                        ExclusionType = eExclusionType.ValueNameContains
                    },

                    new ExclusionItem
                    {
                        Category = eSubTypes.Shared,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                        RegKey = (@"SOFTWARE\MICROSOFT\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains\microsoft.com\banners\inhome\video\external").ToLower(),
                        ValueName = "{EF03062B-CA18-4546-82EA-CF0E2FB817DB}".ToLower(),
                            ExclusionType = eExclusionType.ValueNameContains
                    },
                    
                    new ExclusionItem
                    {
                        Category = eSubTypes.Shared ,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                        RegKey = (@"SOFTWARE\MICROSOFT\Windows\CurrentVersion\Internet Settings\ZoneMap\EscDomains\microsoft.com\campus\inhome\video\external").ToLower(),
                        ValueName = "{EF03062B-CA18-4546-82EA-CF0E2FB817DB}".ToLower(),
                        ExclusionType = eExclusionType.ValueNameContains
                    },
                    
            };

            return lstNotbCLSID;
        }
        
        /// <summary>
        /// Default Uninstall entries: one KeyExact rule and one rule that looks only at value data.
        /// </summary>
        private List<ExclusionItem> GetUninstallExclusionList()
        {
            // The second item has no RegKey or ValueName, since OnlyValueDataContains checks data
            // alone. Any value whose lowercased data contains the program files path, for example
            // c:\program files (x86) on 64-bit Windows, matches. When ProgramFiles(x86) is unset,
            // GetEnvironmentVariable returns null and the ?? falls back to the ProgramFiles
            // folder.
            List<ExclusionItem> lstNotbCLSID = new List<ExclusionItem>
            {
                new ExclusionItem
                    {
                        Category = eSubTypes.Uninstall,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                        RegKey = (@"SOFTWARE\Classes\Applications\APPWIZ.CPL\Shell\Uninstall\command" ).ToLower(),
                        ExclusionType = eExclusionType.KeyExact 
                    },

                    new ExclusionItem
                    {
                        Category = eSubTypes.Uninstall,
                        RegHive = cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE ,
                        ValueData= (Environment.GetEnvironmentVariable("ProgramFiles(x86)") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)).ToLower(),
                        ExclusionType = eExclusionType.OnlyValueDataContains 
                    }
            };

            return lstNotbCLSID;
        }

        /// <summary>
        /// Returns a new, empty list on each call; nothing in this file calls it.
        /// </summary>
        private List<ExclusionItem> GetEmptyExclusionList()
        {
            List<ExclusionItem> lstNotbCLSID = new List<ExclusionItem>
            {

            };

            return lstNotbCLSID;
        }

        /// <summary>
        /// Returns the full exclusion list, either loaded from disk or rebuilt from defaults and
        /// saved.
        /// </summary>
        public List<ExclusionItem> GetExclusionList()
        {
            List<ExclusionItem> lstNotbCLSID = null;
            // DeserializeBinData fills the list through ref and returns false when the file at
            // GetExlcusionListPath cannot be read into it; that false result is what triggers the
            // default path.
            if (!GlobalObjects.SERIALIZE_DATA.DeserializeBinData(ref lstNotbCLSID, GlobalObjects.GetExlcusionListPath()))
            {
                // The AddRange order sets the item order in the saved file. Defaults are built
                // only when the file can't be read, so edits to the builder methods do not reach a
                // list that is already saved.
                lstNotbCLSID = new List<ExclusionItem>();
                lstNotbCLSID.AddRange(GetShareddllExclusionList());
                lstNotbCLSID.AddRange(GetDeepScanExclusionList());
                lstNotbCLSID.AddRange(GetControlExclusionList());
                lstNotbCLSID.AddRange(GetCurrentUserExclusionList());
                lstNotbCLSID.AddRange(GetFileTypeExclusionList());
                lstNotbCLSID.AddRange(GetUninstallExclusionList());

                GlobalObjects.SERIALIZE_DATA.SerializeBinData(lstNotbCLSID, GlobalObjects.GetExlcusionListPath());
            }
            else
            {
                // Each item goes into the list for its Category. ManualExclusionList is chosen by
                // the isManual flag instead, so a manual item with a listed Category sits in both
                // lists.
                ControlExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.Control).ToList();
                CurrentUserExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.CurrentUser).ToList();
                DeepScanExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.DeepScan).ToList();
                FileTypeExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.FileType_SoftwarePath).ToList();
                ShareddllExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.Shared).ToList();
                UninstallExclusionList = lstNotbCLSID.Where(x => x.Category == eSubTypes.Uninstall).ToList();
                ManualExclusionList = lstNotbCLSID.Where(x => x.isManual == true).ToList();
            }
            // The same list object is returned on both paths and callers may change it; the
            // removal overloads remove items from it and then save it.
            return lstNotbCLSID;
        }

        /// <summary>
        /// Removes one manual entry by its display string and saves the list, returning false only
        /// when an exception was caught and logged.
        /// </summary>
        public bool RemoveItemfromExlcusion(string sItem)
        {
            bool bRetVal = false;
            List<ExclusionItem> lstNotbCLSID = null;
            try
            {
                lstNotbCLSID = this.GetExclusionList();
                // Only items with isManual set and Category None can match, so default entries are
                // never removed here. The comparison runs both sides through ToLowerOrDefault, so
                // "HKLM\Foo" and "hklm\foo" match. RemoveAll drops every duplicate, not just the
                // first.
                lstNotbCLSID.RemoveAll(
                    x =>
                    x.isManual == true && x.Category == eSubTypes.None &&
                    x.GetString.ToLowerOrDefault() == sItem.ToLowerOrDefault());
                // The whole list is rewritten, default entries included.
                GlobalObjects.SERIALIZE_DATA.SerializeBinData(lstNotbCLSID, GlobalObjects.GetExlcusionListPath());
                // True even when no item matched.
                bRetVal = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveItemfromExlcusion", ex);
            }
            finally
            {
                lstNotbCLSID = null;
            }
            return bRetVal;
        }
        /// <summary>
        /// Same rule as the single-item overload, but the list is loaded and saved once for all
        /// items.
        /// </summary>
        public bool RemoveItemfromExlcusion(List<string> lstItem)
        {
            bool bRetVal = false;
            List<ExclusionItem> lstNotbCLSID = null;
            try
            {
                lstNotbCLSID = this.GetExclusionList();
                foreach (string sItem in lstItem)
                {
                    lstNotbCLSID.RemoveAll(
                   x =>
                   x.isManual == true && x.Category == eSubTypes.None &&
                   x.GetString.ToLowerOrDefault() == sItem.ToLowerOrDefault());
                }

                GlobalObjects.SERIALIZE_DATA.SerializeBinData(lstNotbCLSID, GlobalObjects.GetExlcusionListPath());
                bRetVal = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RemoveItemfromExlcusion", ex);
            }
            finally
            {
                lstNotbCLSID = null;
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns true when the per-category list picked by Category already holds an item that
        /// matches under exType. The method itself adds nothing to any list.
        /// </summary>
        internal bool AddToExcllist(eSubTypes Category, eExclusionType exType, cRegMainLight.ROOT_KEY key, string sRegKey, string sValueName = "",
            string sValueData = "")
        {
            bool bexist = false;
            // The lambda writes its result into the captured bexist. It runs only after the
            // lowercasing below, so it compares against the lowercased sRegKey, sValueName and
            // sValueData.
            Action<List<ExclusionItem>> addtolst = lst =>
                {
                    switch (exType)
                    {
                        case eExclusionType.KeyExact:
                            bexist = lst.FirstOrDefault(x => x.ExclusionType == exType && x.RegHive == key && x.RegKey == sRegKey) != null;
                            break;
                        case eExclusionType.KeyContains:
                            // The stored key must be a prefix of the given key: a stored
                            // software\foo matches software\foo\bar, but a stored software\foo\bar
                            // does not match software\foo.
                            bexist = lst.FirstOrDefault(x => x.ExclusionType == exType && x.RegHive == key && sRegKey.StartsWith(x.RegKey)) != null;
                            break;
                        case eExclusionType.ValueNameExact:
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && x.RegHive == key && x.RegKey == sRegKey && x.ValueName == sValueName) != null;
                            break;
                        case eExclusionType.ValueNameContains:
                            // Key and hive must match exactly, and the stored value name must
                            // occur anywhere inside the given name.
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && x.RegHive == key && x.RegKey == sRegKey && sValueName.IndexOf(x.ValueName) > -1) != null;
                            break;

                        case eExclusionType.ValueDataExact:
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && x.RegHive == key && x.RegKey == sRegKey && x.ValueName == sValueName && x.ValueData == sValueData) != null;
                            break;
                        case eExclusionType.ValueDataContains:
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && x.RegHive == key && x.RegKey == sRegKey && x.ValueName == sValueName && sValueData.IndexOf(x.ValueData) > -1) != null;
                            break;

                        case eExclusionType.OnlyValueDataExtact:
                            // Both OnlyValueData rules ignore hive, key and value name.
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && sValueData == x.ValueData) != null;
                            break;
                        case eExclusionType.OnlyValueDataContains:
                            bexist = lst.FirstOrDefault(
                                x => x.ExclusionType == exType && sValueData.IndexOf(x.ValueData) > -1) != null;
                            break;
                        // Unlisted exclusion types leave bexist false.
                        default:
                            break;
                    }
                };
            // Callers must pass non-null strings, since ToLower is called on each. The defaults of
            // "" let key-only checks omit name and data.
            sRegKey = sRegKey.ToLower();
            sValueName = sValueName.ToLower();
            sValueData = sValueData.ToLower();

            switch (Category)
            {
                // Category None means a manual entry, so the manual list is searched.
                case eSubTypes.None:
                    addtolst(this.ManualExclusionList);
                    break;
                case eSubTypes.Control:
                    addtolst(this.ControlExclusionList);
                    break;
                case eSubTypes.CurrentUser:
                    addtolst(this.CurrentUserExclusionList);
                    break;
                case eSubTypes.DeepScan:
                    addtolst(this.DeepScanExclusionList);
                    break;
                case eSubTypes.FileType_SoftwarePath:
                    addtolst(this.FileTypeExclusionList);
                    break;
                case eSubTypes.Shared:
                    addtolst(this.ShareddllExclusionList);
                    break;
                case eSubTypes.Uninstall:
                    addtolst(this.UninstallExclusionList);
                    break;
                // These subtypes have no list of their own and are checked against the manual
                // list.
                case eSubTypes.Font:
                case eSubTypes.Help:
                case eSubTypes.VirtualDev:
                case eSubTypes.Startup:
                case eSubTypes.StartMenu_Shortcuts:
                case eSubTypes.MRU:
                case eSubTypes.SoundStart:
                    addtolst(this.ManualExclusionList);
                    break;

            }
            // False both when nothing matched and when Category is not handled by the switch.
            return bexist;
        }
    }
}
