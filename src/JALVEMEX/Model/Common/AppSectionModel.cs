/*
 * Holds the same bindable display fields as the feature model, minus the pro-button flag, and
 * exposes its description as Desctiption. Each setter writes its backing field before calling
 * OnPropertyChanged with nameof of its own property, so a listener that reads back the property
 * sees the new value. Unchanged values are not filtered out, and every assignment reports a
 * change. The properties are declared separately from the feature model, so adding one to either
 * class does not add it to the other.
 */
using System.Windows.Media;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.Common
{
    public class AppSectionModel : BaseNotifyViewModel
    {
        string _Heading;
        public string Heading
        {
            get { return _Heading; }
            set
            {
                _Heading = value;
                OnPropertyChanged(nameof(Heading));
            }
        }

        string _ResourceImage;
        public string ResourceImage
        {
            get { return _ResourceImage; }
            set
            {
                _ResourceImage = value;
                OnPropertyChanged(nameof(ResourceImage));
            }
        }

        /// <summary>
        /// The count is a string, so no arithmetic or formatting happens here. It starts null until
        /// assigned.
        /// </summary>
        string _ItemCount;
        public string ItemCount
        {
            get { return _ItemCount; }
            set
            {
                _ItemCount = value;
                OnPropertyChanged(nameof(ItemCount));
            }
        }

        /// <summary>
        /// This is a WPF Brush and starts null. Nothing here links it to ItemCount; the caller sets
        /// the two together.
        /// </summary>
        Brush _ItemCountColor;
        public Brush ItemCountColor
        {
            get { return _ItemCountColor; }
            set
            {
                _ItemCountColor = value;
                OnPropertyChanged(nameof(ItemCountColor));
            }
        }

        string _ItemText;
        public string ItemText
        {
            get { return _ItemText; }
            set
            {
                _ItemText = value;
                OnPropertyChanged(nameof(ItemText));
            }
        }

        string _ScanStatus;
        public string ScanStatus
        {
            get { return _ScanStatus; }
            set
            {
                _ScanStatus = value;
                OnPropertyChanged(nameof(ScanStatus));
            }
        }

        string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// nameof reports the name exactly as spelled, so any binding path or listener must use
        /// Desctiption, not Description.
        /// </summary>
        string _Desctiption;
        public string Desctiption
        {
            get { return _Desctiption; }
            set
            {
                _Desctiption = value;
                OnPropertyChanged(nameof(Desctiption));
            }
        }

        /// <summary>
        /// The scan flag starts false. The initializer matches the bool default.
        /// </summary>
        bool _IsScanRunning = false;
        public bool IsScanRunning
        {
            get { return _IsScanRunning; }
            set
            {
                _IsScanRunning = value;
                OnPropertyChanged(nameof(IsScanRunning));
            }
        }

        string _ButtonContent;
        public string ButtonContent
        {
            get { return _ButtonContent; }
            set
            {
                _ButtonContent = value;
                OnPropertyChanged(nameof(ButtonContent));
            }
        }

        /// <summary>
        /// This is an object, so any command parameter fits. It starts null until a caller supplies
        /// one.
        /// </summary>
        object _ButtonCommandParam;
        public object ButtonCommandParam
        {
            get { return _ButtonCommandParam; }
            set
            {
                _ButtonCommandParam = value;
                OnPropertyChanged(nameof(ButtonCommandParam));
            }
        }
    }
}
