/*
 * Holds the display state of one feature entry as bindable properties: heading and text strings,
 * an image resource string, an item count with its brush, scan flags, and a button's content and
 * command parameter. Each setter stores the new value in its backing field first and only then
 * calls OnPropertyChanged, so anything that reads the property in response already gets the new
 * value. No setter compares against the old value, so assigning an equal value still reports a
 * change. No property is computed from another; each one stands alone.
 */
using System.Windows.Media;
using JALVEMEX.ViewModel.Utils;

namespace JALVEMEX.Model.Common
{
    public class AppFeatureModel: BaseNotifyViewModel
    {
        string _Heading;
        public string Heading
        {
            get { return _Heading; }
            set
            {
                _Heading = value;
                // nameof yields the literal "Heading", so the name passed on stays equal to the
                // property's name even if the property is renamed.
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
        /// This is a plain bool with no initializer, so it starts false until a caller sets it.
        /// </summary>
        bool _IsProButton;
        public bool IsProButton
        {
            get { return _IsProButton; }
            set
            {
                _IsProButton = value;
                OnPropertyChanged(nameof(IsProButton));
            }
        }

        /// <summary>
        /// The count is held as a string, not a number, so whoever assigns it does the formatting.
        /// It starts null.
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
        /// This is a WPF Brush from System.Windows.Media. Only the name pairs it with ItemCount;
        /// nothing in this class ties the two together.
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

        string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The explicit false is the same as the bool default, so the scan flag starts off either
        /// way.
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
        /// It is typed as object so that any value can be passed along with the button. It starts
        /// null.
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
