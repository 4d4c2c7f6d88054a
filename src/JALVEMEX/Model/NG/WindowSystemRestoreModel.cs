/*
 * Holds the localized labels and the list of restore-point entries that a system-restore window
 * binds to, along with a flag for the empty state. Each setter stores the value and raises a
 * change notification named after its property, with no check for an unchanged value. The
 * constructor loads the seven label strings once. The list and the flag start as null and false
 * and are set only by outside code.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using JALVEMEX.ViewModel;
using BrileDor.Base;


namespace JALVEMEX.Model.NG
{
    public class WindowSystemRestoreModel : cBaseWindowModel
    {
        /// <summary>
        /// Replacing the collection raises LstSystemRestore, while item additions and removals are
        /// reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<SystemRestoreInfo> _lstSystemRestore;

        public ObservableCollection<SystemRestoreInfo> LstSystemRestore
        {
            get { return _lstSystemRestore; }
            set { _lstSystemRestore = value; OnPropertyChanged("LstSystemRestore"); }
        }


        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }


        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }


        private string _tableHeader;

        public string TableHeader
        {
            get { return _tableHeader; }
            set { _tableHeader = value; OnPropertyChanged("TableHeader"); }
        }


        private string _tableHeaderDesc;

        public string TableHeaderDesc
        {
            get { return _tableHeaderDesc; }
            set { _tableHeaderDesc = value; OnPropertyChanged("TableHeaderDesc"); }
        }


        private string _tableHeaderAction;

        public string TableHeaderAction
        {
            get { return _tableHeaderAction; }
            set { _tableHeaderAction = value; OnPropertyChanged("TableHeaderAction"); }
        }


        private string _removeRestore;

        public string RemoveRestore
        {
            get { return _removeRestore; }
            set { _removeRestore = value; OnPropertyChanged("RemoveRestore"); }
        }


        private string _restoreNow;

        public string RestoreNow
        {
            get { return _restoreNow; }
            set { _restoreNow = value; OnPropertyChanged("RestoreNow"); }
        }

        /// <summary>
        /// Not derived from LstSystemRestore, so callers must keep it in step with the list
        /// themselves.
        /// </summary>
        private bool _isNoItemFound;

        public bool IsNoItemFound
        {
            get { return _isNoItemFound; }
            set { _isNoItemFound = value; OnPropertyChanged("IsNoItemFound"); }
        }

        /// <summary>
        /// Each key is the prefix WindowRestore_SystemRestore_ plus the property name it fills.
        /// None of the loaded strings is formatted further, so they are shown exactly as stored.
        /// </summary>
        public WindowSystemRestoreModel()
        {
            try
            {
                Title = StringLoader.GetString("WindowRestore_SystemRestore_Title");
                Description = StringLoader.GetString("WindowRestore_SystemRestore_Description");
                TableHeader = StringLoader.GetString("WindowRestore_SystemRestore_TableHeader");
                TableHeaderDesc = StringLoader.GetString("WindowRestore_SystemRestore_TableHeaderDesc");
                TableHeaderAction = StringLoader.GetString("WindowRestore_SystemRestore_TableHeaderAction");
                RemoveRestore = StringLoader.GetString("WindowRestore_SystemRestore_RemoveRestore");
                RestoreNow = StringLoader.GetString("WindowRestore_SystemRestore_RestoreNow");
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and swallowed, leaving that label and all labels after
                // it null while construction still finishes.
                GlobalObjects.AppLogger.LogException("WindowSystemRestoreModel.cs -> WindowSystemRestoreModel", ex);
            }
        }
    }
}
