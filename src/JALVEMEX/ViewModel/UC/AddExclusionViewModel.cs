/*
 * Backs a dialog that adds one manual exclusion, either a folder (hive NONE) or a registry key
 * under a chosen hive. Choosing an entry in CBSelectedItem runs SelectionItemChanged, which
 * switches the dialog between folder and key mode, sets both headings and clears SNewKey. Browse
 * can fill SNewKey from a folder picker after checking the pick against the existing manual folder
 * exclusions and the system drive root. AddExclusion turns SNewKey and the hive passed as the
 * command parameter into an ExclusionItem and hands it to GlobalObjects.oRegExclusion. Errors and
 * success messages both go to ErrorText.
 */
using BrileDor;
using System;
using System.Windows.Input;
using BrileDor.Base;
using JALVEMEX.ViewModel.Utils;
using JALVEMEX.Views.UC;
using System.Collections.Generic;
using System.Windows.Forms;
using BrileDor.Settings;

namespace JALVEMEX.ViewModel.UC
{
    /// <summary>
    /// Every setter raises OnPropertyChanged under the property's own name, so the bound view
    /// refreshes each time a value is assigned, even when the value is unchanged.
    /// </summary>
    public class AddExclusionViewModel : cBaseWindowModel
    {
        /// <summary>
        /// True only while the selected hive is NONE, as set by SelectionItemChanged.
        /// </summary>
        private bool _IsFolderExclusion;
        /// <summary>
        /// Holds the hive chosen in the combo box; its key decides folder or key mode.
        /// </summary>
        private KeyValuePair<cRegMainLight.ROOT_KEY, string> _CBSelectedItem;
        private List<KeyValuePair<cRegMainLight.ROOT_KEY, string>> _LsHives;
        public cRegMainLight _cLightning = new cRegMainLight();
        private string _ExclusionHeading;
        private string _ExclusionTextBoxHeading;
        /// <summary>
        /// Holds the folder path or registry key text that AddExclusion submits.
        /// </summary>
        private string _SNewKey;

        #region Constructor

        /// <summary>
        /// Fills LsHives at construction, so the hive list exists before any binding reads it.
        /// </summary>
        public AddExclusionViewModel()
        {
            InitData();
        }

        #endregion

        #region ViewModelProperties

        public bool IsFolderExclusion
        {
            get
            {
                return _IsFolderExclusion;
            }
            set
            {
                _IsFolderExclusion = value;
                this.OnPropertyChanged("IsFolderExclusion");
            }
        }

        /// <summary>
        /// Raising the change first and then calling SelectionItemChanged means every assignment,
        /// even of the same item, clears ErrorText and SNewKey.
        /// </summary>
        public KeyValuePair<cRegMainLight.ROOT_KEY, string> CBSelectedItem
        {
            get { return _CBSelectedItem; }
            set
            {
                _CBSelectedItem = value;
                OnPropertyChanged("CBSelectedItem");
                SelectionItemChanged(value);
            }
        }

        public List<KeyValuePair<cRegMainLight.ROOT_KEY, string>> LsHives
        {
            get { return _LsHives; }
            set
            {
                _LsHives = value;
                OnPropertyChanged("LsHives");
            }
        }

        public string ExclusionHeading
        {
            get { return _ExclusionHeading; }
            set
            {
                _ExclusionHeading = value;
                OnPropertyChanged("ExclusionHeading");
            }
        }

        public string ExclusionTextBoxHeading
        {
            get { return _ExclusionTextBoxHeading; }
            set
            {
                _ExclusionTextBoxHeading = value;
                OnPropertyChanged("ExclusionTextBoxHeading");
            }
        }

        /// <summary>
        /// Browse may set this to a chosen folder in its original case; AddExclusion lowercases it
        /// only when it builds the item.
        /// </summary>
        public string SNewKey
        {
            get { return _SNewKey; }
            set
            {
                _SNewKey = value;
                OnPropertyChanged("SNewKey");
            }
        }

        private string _ErrorText;
        /// <summary>
        /// Carries success messages as well as errors, so a set value does not by itself mean a
        /// failure.
        /// </summary>
        public string ErrorText
        {
            get { return _ErrorText; }
            set
            {
                _ErrorText = value;
                OnPropertyChanged("ErrorText");
            }
        }
       
        #endregion

        #region DelegateCommands

        /// <summary>
        /// Each read builds a new DelegateCommand, and all four use CommandCanBeExecuted, so their
        /// enabled state follows the base CanExecute flag.
        /// </summary>
        public ICommand BackCommand { get { return new DelegateCommand(BackPage, CommandCanBeExecuted); } }
        public ICommand AddExclusionCommand { get { return new DelegateCommand(AddExclusion, CommandCanBeExecuted); } }
        public ICommand CloseCommand { get { return new DelegateCommand(CloseWindow, CommandCanBeExecuted); } }
        public ICommand BrowseCommand { get { return new DelegateCommand(Browse, CommandCanBeExecuted); } }

        #endregion

        #region Functions

        /// <summary>
        /// The cases fall into three groups: NONE gives folder mode, the seven listed hives give
        /// key mode, and any other ROOT_KEY value falls to the default branch with a value heading.
        /// Each branch clears SNewKey, so text typed for one kind of exclusion is not carried over
        /// to another.
        /// </summary>
        private void SelectionItemChanged(KeyValuePair<cRegMainLight.ROOT_KEY, string> value)
        {
            try
            {
                ErrorText = "";
                switch (value.Key)
                {
                    case cRegMainLight.ROOT_KEY.NONE:
                        IsFolderExclusion = true;
                        ExclusionHeading = StringLoader.GetString("Add_Folder_Exclusion_String");
                        ExclusionTextBoxHeading = StringLoader.GetString("AddFolderHeading");
                        SNewKey = "";
                        break;
                    case cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT:
                    case cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER:
                    case cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE:
                    case cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER_LOCAL_SETTINGS:
                    case cRegMainLight.ROOT_KEY.HKEY_USERS:
                    case cRegMainLight.ROOT_KEY.HKEY_CURRENT_CONFIG:
                    case cRegMainLight.ROOT_KEY.HKLM_Wow6432Node:
                        IsFolderExclusion = false;
                        ExclusionHeading = StringLoader.GetString("ADD_ONE_KEY");
                        ExclusionTextBoxHeading = StringLoader.GetString("KeyHeading");
                        SNewKey = "";
                        break;
                    default:
                        IsFolderExclusion = false;
                        ExclusionHeading = StringLoader.GetString("Add_Exclusion_String");
                        ExclusionTextBoxHeading = StringLoader.GetString("ValueHeading");
                        SNewKey = "";
                        break;
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("ExclusionAdd_SelectionItemChanged", Ex);
            }
        }

        /// <summary>
        /// Only three hives are listed, and NONE is not among them, so the folder and default
        /// branches of SelectionItemChanged run only when CBSelectedItem is given a value from
        /// outside this list.
        /// </summary>
        public void InitData()
        {
            try
            {
                LsHives = new List<KeyValuePair<cRegMainLight.ROOT_KEY, string>>();
                LsHives.Add(new KeyValuePair<cRegMainLight.ROOT_KEY, string>(cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT,
                    cRegMainLight.ROOT_KEY.HKEY_CLASSES_ROOT.ToString()));
                LsHives.Add(new KeyValuePair<cRegMainLight.ROOT_KEY, string>(cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER,
                    cRegMainLight.ROOT_KEY.HKEY_CURRENT_USER.ToString()));
                LsHives.Add(new KeyValuePair<cRegMainLight.ROOT_KEY, string>(cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE,
                    cRegMainLight.ROOT_KEY.HKEY_LOCAL_MACHINE.ToString()));
            }
            catch (Exception e)
            { GlobalObjects.AppLogger.LogException("ExclusionAdd_InitData", e); }
        }

        private void BackPage(object oCommandParameter)
        {
        }

        /// <summary>
        /// The command parameter must be the hive; on success the dialog is closed by name, and
        /// every other outcome leaves it open with a message.
        /// </summary>
        private void AddExclusion(object oCommandParameter)
        {
            // This new window is never shown; only its Name is used below to close the dialog via
            // UtilsWindows.CloseOtherWindow.
            wAddExclusion oWin = new wAddExclusion();
            try
            {
                ErrorText = "";
                // A missing parameter ends the call quietly, with ErrorText already cleared.
                if (oCommandParameter == null)
                {
                    return;
                }
                // The unboxing cast accepts only a boxed ROOT_KEY; any other type throws
                // InvalidCastException, which the catch below logs, and nothing is added.
                cRegMainLight.ROOT_KEY oRootKey = (cRegMainLight.ROOT_KEY)oCommandParameter;

                string sNewKey = this.SNewKey;
                // An empty or null key gets a prompt that matches the mode. A string of spaces is
                // not empty and goes on to AddItemToExclusion.
                if (string.IsNullOrEmpty(sNewKey))
                {
                    ErrorText = oRootKey == cRegMainLight.ROOT_KEY.NONE ? StringLoader.GetString("EnterApplicationPath") : StringLoader.GetString("EnterProperRegistryPath");
                    return;
                }

                // For example, hive HKEY_CURRENT_USER with SNewKey "Software\Foo" gives RegKey
                // "software\foo", IsFolder false and the KeyContains match type. Hive NONE gives a
                // folder item instead.
                ExclusionItem oItem = new ExclusionItem()
                {
                    RegHive = oRootKey,
                    RegKey = sNewKey.ToLower(),
                    isManual = true,
                    IsFolder = oRootKey == cRegMainLight.ROOT_KEY.NONE ? true : false,
                    ExclusionType = eExclusionType.KeyContains,
                    Category = eSubTypes.None,
                };
                // Any status not handled below leaves ErrorText empty and the dialog open.
                switch (GlobalObjects.oRegExclusion.AddItemToExclusion(oItem))
                {
                    case ExlusionStatus.ItemAdded:
                        ErrorText = oItem.IsFolder ? StringLoader.GetString("FolderExclusionAddSuccess") : StringLoader.GetString("KeyExclusionAddSuccess");
                        CloseWindow(((System.Windows.FrameworkElement)oWin).Name);
                        break;
                    case ExlusionStatus.ItemAlreadyExists:
                        ErrorText = oItem.IsFolder ? StringLoader.GetString("FolderAlreadyExist") : StringLoader.GetString("KeyAlreadyExist");
                        break;
                    case ExlusionStatus.Error:
                        ErrorText = StringLoader.GetString("PathValid");
                        break;
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("ExclusionAdd_AddExclusion", Ex);
            }
        }

        /// <summary>
        /// Close the Window
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CloseWindow(object oCommandParameter)
        {
            try
            {
                // A Window is closed through the UI dispatcher; any other parameter is turned into
                // a string and passed to UtilsWindows.CloseOtherWindow as a name, and null becomes an empty
                // string.
                if (oCommandParameter is System.Windows.Window)
                {
                    // A WPF Window must be closed on the thread that owns it, so Close is sent
                    // through the application dispatcher instead of being called directly.
                    cUIThread.UIThread(System.Windows.Application.Current.Dispatcher, (System.Action)(() => ((System.Windows.Window)oCommandParameter).Close()));
                }
                else
                {
                    UtilsWindows.CloseOtherWindow(Convert.ToString(oCommandParameter));
                }
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("ExclusionAdd_CloseWindow", Ex);
            }
        }

        /// <summary>
        /// Nothing changes if the picker is cancelled. After OK, the pick is normalised with
        /// CreatePath, lowercased and compared with each existing manual folder exclusion, and the
        /// first overlap stops the loop. SNewKey is set only when no overlap is found and the pick
        /// is not the system drive root.
        /// </summary>
        private void Browse(object oCommandParameter)
        {
            FolderBrowserDialog oFolderBrowserDialog = null;
            List<string> oExclusionFolderList = null;
            try
            {
                oFolderBrowserDialog = new FolderBrowserDialog();
                oFolderBrowserDialog.Reset();
                oFolderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
                oFolderBrowserDialog.ShowNewFolderButton = false;
                DialogResult drInit = oFolderBrowserDialog.ShowDialog();
                if (DialogResult.OK == drInit)
                {
                    string sExclusionExistingFolder = "";
                    string sExclusionAddFolder = "";
                    // Lowercasing both sides makes the comparisons below ignore case.
                    sExclusionAddFolder = GlobalObjects.CreatePath(oFolderBrowserDialog.SelectedPath).ToLower();
                    oExclusionFolderList = new List<string>(getExistingFolderList());
                    // With no existing folder exclusions the overlap scan is skipped, but the
                    // system-root check still runs.
                    if (oExclusionFolderList.Count > 0)
                    {
                        bool bIsFolderExist = false;
                        string sAlreadyAvailableString = StringLoader.GetString("ExclusionFolderAlredyAvaiable");
                        foreach (string Item in oExclusionFolderList)
                        {
                            // A failure on one existing entry is logged and the scan moves on to
                            // the next entry.
                            try
                            {
                                sExclusionExistingFolder = GlobalObjects.CreatePath(Item).ToLower();
                                if (sExclusionExistingFolder.Equals(sExclusionAddFolder))
                                {
                                    bIsFolderExist = true;
                                    sAlreadyAvailableString = StringLoader.GetString("SAME_FOLDER_AVAIABLE");
                                    break;
                                }
                                else if (sExclusionExistingFolder.Length > sExclusionAddFolder.Length)
                                {
                                    // CreatePath ends both paths in a separator, so an existing
                                    // "c:\data2\" does not contain a new "c:\data\": a shorter
                                    // sibling prefix is not reported as overlapping.
                                    if (sExclusionExistingFolder.Contains(sExclusionAddFolder))
                                    {
                                        bIsFolderExist = true;
                                        sAlreadyAvailableString = StringLoader.GetString("SAME_SUB_FOLDER_AVAIABLE");
                                        break;
                                    }
                                }
                                else if (sExclusionAddFolder.Contains(sExclusionExistingFolder))
                                {
                                    bIsFolderExist = true;
                                    sAlreadyAvailableString = StringLoader.GetString("SAME_FOLDER_AVAIABLE");
                                    break;
                                }
                            }
                            catch (Exception Ex)
                            {
                                GlobalObjects.AppLogger.LogException("ExclusionAdd_Browse", Ex);
                            }
                        }

                        if (bIsFolderExist)
                        {
                            ErrorText = sAlreadyAvailableString;
                        }
                        else if (oFolderBrowserDialog.SelectedPath.ToLower().Equals(System.IO.Path.GetPathRoot(Environment.SystemDirectory).ToLower()))
                        {
                            ErrorText = StringLoader.GetString("ExclusionEntireDiskBlocked");
                        }
                        else
                        {
                            SNewKey = oFolderBrowserDialog.SelectedPath;
                        }
                    }
                    else
                    {
                        if (oFolderBrowserDialog.SelectedPath.ToLower().Equals(System.IO.Path.GetPathRoot(Environment.SystemDirectory).ToLower()))
                        {
                            ErrorText = StringLoader.GetString("ExclusionEntireDiskBlocked");
                        }
                        else
                        {
                            SNewKey = oFolderBrowserDialog.SelectedPath;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException("ExclusionAdd_Browse", exp);
            }
            finally
            {
                oExclusionFolderList = null;
                oFolderBrowserDialog = null;
            }
        }

        /// <summary>
        /// Collects the display string of each exclusion that is both manual and a folder; items
        /// added by the user in other ways or registry items are left out.
        /// </summary>
        private List<string> getExistingFolderList()
        {
            List<string> lsExclusionData = null;
            try
            {
                lsExclusionData = new List<string>();
                foreach (ExclusionItem oItem in GlobalObjects.oRegExclusion.GetExclusionList())
                {
                    try
                    {
                        // An entry that throws here is logged and skipped, so the list can come
                        // back shorter than the set of matching items.
                        if (oItem.isManual && oItem.IsFolder)
                            lsExclusionData.Add(oItem.GetString);
                    }
                    catch (Exception Ex)
                    {
                        GlobalObjects.AppLogger.LogException("ExclusionAdd_getList", Ex);
                    }
                }
                return lsExclusionData;
            }
            catch (Exception Ex)
            {
                GlobalObjects.AppLogger.LogException("ExclusionAdd_getExFolderList", Ex);
                // If enumeration fails partway, the entries gathered so far are still returned.
                return lsExclusionData;
            }
            finally
            {
                // The return value has already been taken when finally runs, so clearing the local
                // does not empty the list the caller gets.
                lsExclusionData = null;
            }
        }

        #endregion
        /// <summary>
        /// Ignores the parameter and returns the base CanExecute flag for every command.
        /// </summary>
        private bool CommandCanBeExecuted(object oCommandParameter)
        {
            return CanExecute;
        }
    }
}
