/*
 * Wraps one DriverInformation record together with the state a list row needs: an untyped Parent
 * link, an icon path, a selection flag and a free Tag slot. The constructor fills Item with a new
 * DriverInformation, so Item is non-null unless it is reassigned. Parent and bIsSelected call
 * OnPropertyChanged when set; sIconPath, Item and Tag store their values silently.
 */
using JALVEMEX.ViewModel;
using BrileDor.DriverEngine.Helper;

namespace JALVEMEX.Model.Common
{
    public class DriverItemModel : cBaseWindowModel
    {
        public DriverItemModel()
        {
            Item = new DriverInformation();
        }
        #region "DRIVER ITEM MODEL OBJECT"

        private object ParentField;

        /// <summary>
        /// Parent is typed object, so readers must cast it back to the owning type. Nothing in this
        /// class assigns it.
        /// </summary>
        public object Parent
        {
            get
            {
                return this.ParentField;
            }
            set
            {
                this.ParentField = value;
                OnPropertyChanged(nameof(Parent));
            }
        }

        private string sIconPathField;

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

        private DriverInformation itemField;

        public DriverInformation Item
        {
            get
            {
                return this.itemField;
            }
            // Replacing Item raises no notification, so a bound view is not told that the record
            // was swapped.
            set
            {
                this.itemField = value;
            }
        }

        /// <summary>
        /// The selection is nullable, so it can also be null. It starts false.
        /// </summary>
        private bool? IsSelectedField = false;

        public bool? bIsSelected
        {
            get
            {
                return IsSelectedField;
            }
            set
            {
                IsSelectedField = value;
                OnPropertyChanged(nameof(bIsSelected));
            }
        }

        private object TagField;

        /// <summary>
        /// This free object slot is only stored and returned here; nothing in the class reads it.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.TagField;
            }
            set
            {
                this.TagField = value;
            }
        }

        #endregion "DRIVER ITEM MODEL OBJECT"
    }
}
