/*
 * Groups SettingsMemberModel entries under a parent section and subtype, and derives a group check
 * state from their items. ParentBaseSectionState is true when no member's item is unselected, and
 * IsChecked adds null for a mixed selection. Setting the group state writes it into every member
 * with member events suppressed, then raises a single notification. Adding or removing members
 * recomputes the state through ListChanged.
 */
using System.ComponentModel;
using System.Linq;
using JALVEMEX.ViewModel.Utils;
using BrileDor.Base;

namespace JALVEMEX.ViewModel.UC.GenSettings
{
    public class SettingsModel : BaseNotifyViewModel
    {
        #region Priavte variables
        private eBaseSections _ParentBaseSection;
        private eSubTypes _ParentSubTypes;
        private BindingList<SettingsMemberModel> _Members;
        private bool _ParentBaseSectionState;
        #endregion

        public SettingsModel()
        {
            Members = new BindingList<SettingsMemberModel>();
            // The handler is attached to the list created here, so a list assigned later through
            // Members has none.
            _Members.ListChanged += _Members_ListChanged;
        }

        void _Members_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Members != null)
            {
                // An example: three members with one unselected gives a count of 1, so the state
                // is false. An empty list gives true.
                _ParentBaseSectionState = Members.Count(x => !x.Item.SelectedState) == 0;
                OnPropertyChanged("ParentBaseSectionState");
            }

        }

        #region Properties

        public eBaseSections ParentBaseSection
        {
            get { return _ParentBaseSection; }
            set { _ParentBaseSection = value; }
        }
        public eSubTypes ParentSubTypes
        {
            get { return _ParentSubTypes; }
            set { _ParentSubTypes = value; }
        }

        public BindingList<SettingsMemberModel> Members
        {
            get { return _Members; }
            set { _Members = value; }
        }
        public bool ParentBaseSectionState
        {
            get
            {
                // Each read recomputes the state and overwrites the field, so the stored value
                // mostly serves the setter's equality check.
                if (Members == null) return _ParentBaseSectionState = true;
                return _ParentBaseSectionState = Members.Count(x => !x.Item.SelectedState) == 0;
            }
            set
            {
                // When the new value equals the stored one, the setter returns early and the
                // members are left unchanged.
                if (_ParentBaseSectionState == value) return;
                _ParentBaseSectionState = value;
                if (Members != null)
                    Members.All(SetSeting);
                OnPropertyChanged("ParentBaseSectionState");
            }
        }

        /// <summary>
        /// The group's check box: null while only some members are selected.
        /// </summary>
        public bool? IsChecked
        {
            // With 2 of 3 members selected, All is false and Any is true, which gives null. An
            // empty list gives true.
            get { return Members.All(x => x.Item.SelectedState) ? true : Members.Any(x => x.Item.SelectedState) ? (bool?)null : false; }
            // Null and false both clear every member.
            set { ParentBaseSectionState = value == true; }
        }
        public string Header { get; set; }
        public string SectionIcon { get; set; }
        public string SectionDescription { get; set; }

        private bool SetSeting(SettingsMemberModel b)
        {
            b.bRaiseEvent = false;
            b.Item.SelectedState = _ParentBaseSectionState;
            b.bRaiseEvent = true;
            return true;
        }

        #endregion
    }
}
