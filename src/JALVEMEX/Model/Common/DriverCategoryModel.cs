/*
 * Groups driver items under one category: a BindingList of DriverItemModel plus category strings,
 * an icon path and a selection flag. The constructor creates the list, so Members is non-null
 * unless a caller later assigns null. Only bIsSelected calls OnPropertyChanged. The strings and
 * the Members reference are stored without any notification, so reassigning them after binding is
 * not announced.
 */
using System.ComponentModel;
using System.Security.AccessControl;
using JALVEMEX.ViewModel;

namespace JALVEMEX.Model.Common
{
    public class DriverCategoryModel : cBaseWindowModel
    {
        public DriverCategoryModel()
        {
            // BindingList raises ListChanged when items are added or removed, so changes inside
            // the list are reported even though swapping Members itself is not.
            Members = new BindingList<DriverItemModel>();
        }
        #region "PROPERTIES
        private string strCategorySectionsField;

        private string strCategoryGuidField;

        private string sIconPathField;

        private BindingList<DriverItemModel> membersField;
        #endregion "PROPERTIES

        #region "METHODE
        public string strCategorySections
        {
            get
            {
                return this.strCategorySectionsField;
            }
            set
            {
                this.strCategorySectionsField = value;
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

        public string sIconPath
        {
            get
            {
                return this.sIconPathField;
            }
            set
            {
                this.sIconPathField = value;
            }
        }

        public BindingList<DriverItemModel> Members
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
        #endregion "METHOEDS

        /// <summary>
        /// The flag is nullable, so besides true and false it can hold null. It starts false.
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
