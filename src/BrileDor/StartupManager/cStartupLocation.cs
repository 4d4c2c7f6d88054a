/*
 * Defines the fixed set of startup locations the startup manager knows about. The constructor
 * fills listStartupLocationItems with sixteen entries: five for HKLM, five for HKLMWOW6432, five
 * for HKCU and one startup folder entry. Each entry pairs a subkey path with a short label and a
 * hive type. The static arrays hold subkey paths grouped by hive and are separate from the
 * instance list. cStartupLocationItems is a plain holder whose three properties each read and
 * write one private field.
 */
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using BrileDor.Base;
using BrileDor.Utility;
using System.Windows;
using System.IO;
using Microsoft.Win32;
using IWshRuntimeLibrary;
namespace BrileDor.StartupManager
{
    public class cStartupLocation
    {

        #region Public variables
        /// <summary>
        /// Built fresh by each constructor call, in the order of the Add calls below, so anyone
        /// iterating it sees the HKLM entries first and the startup folder entry last.
        /// </summary>
        public List<cStartupLocationItems> listStartupLocationItems;

        #endregion

        #region Constructor
        public cStartupLocation()
        {
            listStartupLocationItems = new List<cStartupLocationItems>();
            // Each entry's regLocation is a subkey path relative to the hive named by regType, and
            // saRegLocation is the label kept with it. The same path string appears under several
            // hives, so the path alone does not identify an entry.
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Run", saRegLocation = @"Run", regType = cEnumsAll.eRegistryType.HKLM });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnce", saRegLocation = @"RunOnce", regType = cEnumsAll.eRegistryType.HKLM });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnceEx", saRegLocation = @"RunOnceEx", regType = cEnumsAll.eRegistryType.HKLM });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", saRegLocation = @"Browser_Helper_Objects", regType = cEnumsAll.eRegistryType.HKLM });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\SharedTaskScheduler", saRegLocation = @"SharedTaskScheduler", regType = cEnumsAll.eRegistryType.HKLM });
            // The HKLMWOW6432 entries reuse the five subkey paths of the HKLM block but carry
            // different labels. Code that looks an entry up has to match on the label or the hive
            // as well as the path.
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Run", saRegLocation = @"ShellIconOverlayIdentifiers", regType = cEnumsAll.eRegistryType.HKLMWOW6432 });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnce", saRegLocation = @"Active_Setup", regType = cEnumsAll.eRegistryType.HKLMWOW6432 });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnceEx", saRegLocation = @"Context_Menu_Handlers*", regType = cEnumsAll.eRegistryType.HKLMWOW6432 });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", saRegLocation = @"CopyHook_Directory_Handlers", regType = cEnumsAll.eRegistryType.HKLMWOW6432 });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\SharedTaskScheduler", saRegLocation = @"Context_Menu_Handlers_Background", regType = cEnumsAll.eRegistryType.HKLMWOW6432 });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Run", saRegLocation = @"Run", regType = cEnumsAll.eRegistryType.HKCU });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnce", saRegLocation = @"RunOnce", regType = cEnumsAll.eRegistryType.HKCU });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\RunOnceEx", saRegLocation = @"RunOnceEx", regType = cEnumsAll.eRegistryType.HKCU });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", saRegLocation = @"Browser_Helper_Objects", regType = cEnumsAll.eRegistryType.HKCU });
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"Software\Microsoft\Windows\CurrentVersion\Explorer\SharedTaskScheduler", saRegLocation = @"SharedTaskScheduler", regType = cEnumsAll.eRegistryType.HKCU });
            // The startup folder entry has no registry path and is told apart only by its
            // STARTUPFOLDER type and its label.
            listStartupLocationItems.Add(new cStartupLocationItems() { regLocation = @"", saRegLocation = @"Startup_Folder", regType = cEnumsAll.eRegistryType.STARTUPFOLDER });

        }

        #endregion

        #region Public Static Variables
        /// <summary>
        /// Six subkey paths for the machine hive; unlike the constructor list, this one also
        /// includes the ShellIconOverlayIdentifiers path.
        /// </summary>
        public static string[] sHKLM = new string[] { @"Software\Microsoft\Windows\CurrentVersion\Run", @"Software\Microsoft\Windows\CurrentVersion\RunOnce", @"Software\Microsoft\Windows\CurrentVersion\RunOnceEx", @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", @"Software\Microsoft\Windows\CurrentVersion\Explorer\SharedTaskScheduler", @"Software\Microsoft\Windows\CurrentVersion\Explorer\ShellIconOverlayIdentifiers" };
        /// <summary>
        /// Three paths under SOFTWARE\Classes, kept apart from the Run-style paths in sHKLM.
        /// </summary>
        public static string[] sHKLMWOW3264 = new string[] { @"SOFTWARE\Classes\*\ShellEx\ContextMenuHandlers", @"SOFTWARE\Classes\Directory\shellex\CopyHookHandlers", @"SOFTWARE\Classes\Directory\Background\shellex\ContextMenuHandlers" };
        /// <summary>
        /// The per-user array is the six paths of sHKLM followed by the three paths of
        /// sHKLMWOW3264, nine in all and in the same order.
        /// </summary>
        public static string[] sHKCU = new string[] { @"Software\Microsoft\Windows\CurrentVersion\Run", @"Software\Microsoft\Windows\CurrentVersion\RunOnce", @"Software\Microsoft\Windows\CurrentVersion\RunOnceEx", @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects", @"Software\Microsoft\Windows\CurrentVersion\Explorer\SharedTaskScheduler", @"Software\Microsoft\Windows\CurrentVersion\Explorer\ShellIconOverlayIdentifiers", @"SOFTWARE\Classes\*\ShellEx\ContextMenuHandlers", @"SOFTWARE\Classes\Directory\shellex\CopyHookHandlers", @"SOFTWARE\Classes\Directory\Background\shellex\ContextMenuHandlers" };

        public static string sHKSF = @"RunStartupFolderItems";



        #endregion


    }
    /// <summary>
    /// Mutable holder for one startup location. It has no constructor, so its properties are set
    /// through object initializers as in cStartupLocation and keep their defaults until assigned.
    /// </summary>
    public class cStartupLocationItems
    {
        private string regKeyName;
        private string displayName;
        private cEnumsAll.eRegistryType keyHive;
        #region Property
        /// <summary>
        /// Backed by regKeyName; it holds the subkey path relative to the hive given in regType.
        /// </summary>
        public string regLocation
        {
            get { return regKeyName; }
            set { regKeyName = value; }
        }
        /// <summary>
        /// Backed by displayName; it holds the label stored with the path, such as Run or
        /// Startup_Folder.
        /// </summary>
        public string saRegLocation
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Backed by keyHive; it names the hive the path belongs to, or marks the entry as the
        /// startup folder.
        /// </summary>
        public cEnumsAll.eRegistryType regType
        {
            get { return keyHive; }
            set { keyHive = value; }
        }
        #endregion
    }
}
