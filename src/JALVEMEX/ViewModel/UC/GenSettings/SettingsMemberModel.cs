/*
 * Wraps one Scan_Type_Results item for a settings list, together with an icon path and a free tag.
 * It forwards each property change on the item as a change of "Item" unless bRaiseEvent is false.
 */
using System.ComponentModel;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public class SettingsMemberModel : BaseNotifyViewModel
    {
        #region Private variables
        private string _sIconPath;
        private Scan_Type_Results _Item;
        private object _Tag;
        #endregion

        /// <summary>
        /// SettingsModel.SetSeting clears this while it writes the group state into the item, so
        /// the write raises no "Item" notification.
        /// </summary>
        public bool bRaiseEvent = true;
        #region Propertys
        public string sIconPath
        {
            get { return _sIconPath; }
            set { _sIconPath = value; }
        }
        public Scan_Type_Results Item
        {
            get { return _Item; }
            set
            {
                _Item = value;
                // Assigning null throws here, because the handler is attached through the
                // property.
                Item.PropertyChanged += Item_PropertyChanged;
            }
        }

        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (bRaiseEvent)
                OnPropertyChanged("Item");
        }

        /// <summary>
        /// The member's check box, bound to the item's selected state.
        /// </summary>
        public bool? IsChecked
        {
            get { return Item.SelectedState; }
            // Null and false both store false.
            set { Item.SelectedState = value == true; }
        }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        #endregion
    }
}
