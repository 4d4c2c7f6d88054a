/*
 * Groups driver items under one category. It carries a category sections string, a category GUID
 * string, an icon path, a BindingList of DriverItemModel members and a selection flag that can
 * also be null. Only bIsSelected raises a change notification; the other properties are plain
 * get/set.
 */
using System.ComponentModel;
using JALVEMEX.Model.Common;
using BrileDor.Base;

namespace JALVEMEX.Model.UC
{
    using JALVEMEX.ViewModel;
    using JALVEMEX.ViewModel.Utils;

    public class DriverCategoryNewModel : cBaseWindowModel
    {
        #region Local members

        string _strCategorySections;
        string _strCategoryGuid;
        BindingList<DriverItemModel> _Members;
        string _sIconPath;
        /// <summary>
        /// Being bool?, it allows a null state besides true and false. It starts as false.
        /// </summary>
        private bool? _bIsSelected = false;
        #endregion

        #region Public Members

        /// <summary>
        /// Members starts as an empty list, so items can be added without a null check. Replacing
        /// the list through the setter sends no notification.
        /// </summary>
        public DriverCategoryNewModel()
        {
            Members = new BindingList<DriverItemModel>();
        }
        public string strCategorySections
        {
            get { return _strCategorySections; }
            set { _strCategorySections = value; }
        }
        public string strCategoryGuid
        {
            get { return _strCategoryGuid; }
            set { _strCategoryGuid = value; }
        }
        public string sIconPath
        {
            get { return _sIconPath; }
            set { _sIconPath = value; }
        }
        public BindingList<DriverItemModel> Members
        {
            get { return _Members; }
            set { _Members = value; }
        }

        public bool? bIsSelected
        {
            get { return _bIsSelected; }
            set
            {
                _bIsSelected = value;
                // The only property in this class whose setter notifies a binding.
                OnPropertyChanged("bIsSelected");
            }
        }

        #endregion
    }

}
