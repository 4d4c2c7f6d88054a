/*
 * Middle level of the restore tree: one category with a description and a guid, owning a
 * BindingList of DriverRestoreItemModel and an untyped Parent link. The constructor creates
 * Members, so the list starts empty rather than null. Parent and bIsSelected call
 * OnPropertyChanged when set. The category strings and the Members reference are stored without
 * notification.
 */
using System.ComponentModel;
using JALVEMEX.ViewModel;
using BrileDor.DriverEngine;

namespace JALVEMEX.Model.Common
{
    public class RestoreDriverModel : cBaseWindowModel
    {
        public RestoreDriverModel()
        {
            Members = new BindingList<DriverRestoreItemModel>();
        }
        #region "PROPERTIES
        private string strCategoryDescField;

        private string strCategoryGuidField;

        private BindingList<DriverRestoreItemModel> membersField;

        /// <summary>
        /// Parent is typed object, so callers cast it back to the owning model. The class never
        /// assigns it.
        /// </summary>
        private object ParentField;
        #endregion "PROPERTIES

        #region "METHODE
        public string strCategoryDesc
        {
            get
            {
                return this.strCategoryDescField;
            }
            set
            {
                this.strCategoryDescField = value;
            }
        }
        public string strCategoryGuid
        {
            get
            {
                return this.strCategoryGuidField;
            }
            set
            {
                this.strCategoryGuidField = value;
            }
        }

        /// <summary>
        /// BindingList reports adds and removes through ListChanged. Replacing the whole list
        /// through this setter raises no notification.
        /// </summary>
        public BindingList<DriverRestoreItemModel> Members
        {
            get
            {
                return this.membersField;
            }
            set
            {
                this.membersField = value;
            }
        }

        public object Parent
        {
            get
            {
                return ParentField;
            }
            set
            {
                ParentField = value;
                OnPropertyChanged(nameof(Parent));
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
