/*
 * Wraps one BackupDriver for a restore list row, with the same Parent, icon, selection and Tag
 * members as the driver item model. There is no constructor, so Item starts null until a caller
 * assigns it. Parent and bIsSelected notify on set; sIconPath, Item and Tag do not.
 */
using JALVEMEX.ViewModel;
using BrileDor.DriverEngine;
using BrileDor.DriverEngine.Helper;

namespace JALVEMEX.Model.Common
{
    public class DriverRestoreItemModel : cBaseWindowModel
    {
        #region "DRIVER ITEM MODEL OBJECT"

        private object ParentField;

        /// <summary>
        /// Parent is held as object, so callers cast it to the owning model. This class never sets
        /// it.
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

        private BackupDriver itemField;

        public BackupDriver Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

       /// <summary>
       /// This is a plain bool, unlike the nullable selection on the other models, so it holds only
       /// true or false and cannot be null.
       /// </summary>
       private bool IsSelectedField = false;

        public bool bIsSelected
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
        /// Tag is stored and returned without notification. No code here reads it.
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
