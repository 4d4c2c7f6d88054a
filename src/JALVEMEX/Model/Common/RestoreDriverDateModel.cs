/*
 * Top level of a restore tree: one backup date and folder location that own a BindingList of
 * RestoreDriverModel, each of which holds DriverRestoreItemModel entries. The constructor creates
 * ParentMembers, so it starts empty rather than null. Only bIsSelected raises a change
 * notification; the date, the location and the list reference are stored silently.
 */
using System.ComponentModel;
using JALVEMEX.ViewModel;

namespace JALVEMEX.Model.Common
{
    public class RestoreDriverDateModel : cBaseWindowModel
    {
        public RestoreDriverDateModel()
        {
            ParentMembers = new BindingList<RestoreDriverModel>();
        }
        #region "PROPERTIES
        private string strDriverBackupDateField;

        private string strFolderLocationField;

        private BindingList<RestoreDriverModel> ParentMembersField;
        #endregion "PROPERTIES

        #region "METHODE
        public string strDriverBackupDate
        {
            get
            {
                return this.strDriverBackupDateField;
            }
            set
            {
                this.strDriverBackupDateField = value;
            }
        }
        /// <summary>
        /// The location is kept as a plain string and set without notification, so changing it
        /// after binding is not announced.
        /// </summary>
        public string strFolderLocation
        {
            get
            {
                return this.strFolderLocationField;
            }
            set
            {
                this.strFolderLocationField = value;
            }
        }

        public BindingList<RestoreDriverModel> ParentMembers
        {
            get
            {
                return this.ParentMembersField;
            }
            // Assigning a new list raises nothing. Adds and removes within the list are still
            // reported through BindingList's ListChanged.
            set
            {
                this.ParentMembersField = value;
            }
        }
        #endregion "METHOEDS

        /// <summary>
        /// The selection is nullable, so it can also be null. It starts false.
        /// </summary>
        private bool? _bIsSelected = false;
        public bool? bIsSelected
        {
            get
            {
                return _bIsSelected;
            }
            set
            {
                _bIsSelected = value;
                OnPropertyChanged(nameof(bIsSelected));
            }
        }
    }
}
