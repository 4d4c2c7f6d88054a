/*
 * A WPF user control that shows one section card: a heading, an image, an item count with its
 * colour, item text, status, title, description, a scanning spinner and a link button. Each
 * dependency property has a change callback that copies the new value straight onto a named
 * element from the XAML. Every callback catches any exception, writes it to Trace and returns, so
 * a bad value leaves the element as it was. The button's click runs the bound SectionButtonCommand
 * with a parameter that is cached in a private field by its own change callback.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using System.Diagnostics;

namespace JALVEMEX.Views.Controls
{
    /// <summary>
    /// Interaction logic for ucAppSection.xaml
    /// </summary>
    public partial class ucAppSection : UserControl
    {
        /// <summary>
        /// Copy of SectionButtonCommandParameter, written only by
        /// OnSectionButtonCommandParameterChanged and read by the click handler; while it is null
        /// the click passes the sender instead.
        /// </summary>
        private object _sectionButtonCommandParameter;

        public ucAppSection()
        {
            // Builds the named elements (tbSectionHeading, imgSectionImage, EllipseSpinnerScan,
            // btnSectionLinkButton and others) that every change callback below writes to.
            InitializeComponent();
        }

        // Section Heading
        public static DependencyProperty SectionHeadingProperty = DependencyProperty.Register("SectionHeading", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionHeadingChanged)));

        /// <summary>
        /// WPF does not run a change callback for a property's registered default, so with the
        /// default "" the text block keeps whatever the XAML gave it until a different value is
        /// set.
        /// </summary>
        public string SectionHeading
        {
            get { return (string)GetValue(SectionHeadingProperty); }
            set { SetValue(SectionHeadingProperty, value); }
        }
        
        private static void OnSectionHeadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = (ucAppSection)d;

                // Callbacks here push values one way only; editing tbSectionHeading.Text directly
                // does not update SectionHeading.
                appSection.tbSectionHeading.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                // Any exception is swallowed after tracing, so the caller's SetValue still
                // succeeds and the property and the element can disagree.
                Trace.WriteLine(x);
            }
        }

        // Section Image
        public static DependencyProperty SectionImageProperty = DependencyProperty.Register("SectionImage", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionImageChanged)));

        public string SectionImage
        {
            get { return (string)GetValue(SectionImageProperty); }
            set { SetValue(SectionImageProperty, value); }
        }

        /// <summary>
        /// Turns the string property into an image source, so the string must be a URI the Uri
        /// constructor accepts.
        /// </summary>
        private static void OnSectionImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = (ucAppSection)d;
                string _SectionImage = (string)e.NewValue;

                appSection.imgSectionImage.Source = new BitmapImage(new Uri(_SectionImage));
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }


        // Section Item Count
        public static DependencyProperty SectionItemCountProperty = DependencyProperty.Register("SectionItemCount", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionItemCountChanged)));

        /// <summary>
        /// The count is a plain string copied as given, so any number formatting is the caller's
        /// job.
        /// </summary>
        public string SectionItemCount
        {
            get { return (string)GetValue(SectionItemCountProperty); }
            set { SetValue(SectionItemCountProperty, value); }
        }

        private static void OnSectionItemCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = ((ucAppSection)d);

                appSection.tbSectionItemCount.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }

        // Section Item Color
        public static DependencyProperty SectionItemCountColorProperty = DependencyProperty.Register("SectionItemCountColor", typeof(Brush), typeof(ucAppSection), new UIPropertyMetadata(Brushes.Black, new PropertyChangedCallback(OnSectionItemCountColorChanged)));

        /// <summary>
        /// The Black default is never pushed through the callback, so tbSectionItemCount keeps its
        /// XAML foreground until another brush is set.
        /// </summary>
        public Brush SectionItemCountColor
        {
            get { return (Brush)GetValue(SectionItemCountColorProperty); }
            set { SetValue(SectionItemCountColorProperty, value); }
        }

        private static void OnSectionItemCountColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                Brush _SectionItemCountColor = (Brush)e.NewValue;

                ucAppSection appSection = ((ucAppSection)d);

                // Only the count text block is recoloured; the item text block keeps its own
                // foreground.
                appSection.tbSectionItemCount.Foreground = _SectionItemCountColor;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }

        // Section Item Text
        public static DependencyProperty SectionItemTextProperty = DependencyProperty.Register("SectionItemText", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionItemTextChanged)));

        public string SectionItemText
        {
            get { return (string)GetValue(SectionItemTextProperty); }
            set { SetValue(SectionItemTextProperty, value); }
        }

        private static void OnSectionItemTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = ((ucAppSection)d);

                appSection.tbSectionItemText.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }


        // Section Status Text
        public static DependencyProperty SectionStatusProperty = DependencyProperty.Register("SectionStatus", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionStatusChanged)));

        public string SectionStatus
        {
            get { return (string)GetValue(SectionStatusProperty); }
            set { SetValue(SectionStatusProperty, value); }
        }

        private static void OnSectionStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = ((ucAppSection)d);

                // The status text goes to the element named tbSectionStaus.
                appSection.tbSectionStaus.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }



        // Section Title
        public static DependencyProperty SectionTitleProperty = DependencyProperty.Register("SectionTitle", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionTitleChanged)));

        public string SectionTitle
        {
            get { return (string)GetValue(SectionTitleProperty); }
            set { SetValue(SectionTitleProperty, value); }
        }

        private static void OnSectionTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = (ucAppSection)d;

                appSection.tbSectionTitle.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }


        // Section Description
        public static DependencyProperty SectionDescriptionProperty = DependencyProperty.Register("SectionDescription", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionDescriptionChanged)));

        public string SectionDescription
        {
            get { return (string)GetValue(SectionDescriptionProperty); }
            set { SetValue(SectionDescriptionProperty, value); }
        }

        private static void OnSectionDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = (ucAppSection)d;

                appSection.tbSectionDescription.Text = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }


        // Section Scanning
        public static DependencyProperty SectionScanningProperty = DependencyProperty.Register("SectionScanning", typeof(bool), typeof(ucAppSection), new UIPropertyMetadata(false, new PropertyChangedCallback(OnSectionScanningChanged)));

        /// <summary>
        /// Drives only the visibility of EllipseSpinnerScan; it does not start or stop anything
        /// else.
        /// </summary>
        public bool SectionScanning
        {
            get { return (bool)GetValue(SectionScanningProperty); }
            set { SetValue(SectionScanningProperty, value); }
        }

        private static void OnSectionScanningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection uc = (ucAppSection)d;

                // true shows the spinner, false collapses it so it also gives up its layout space
                // rather than just becoming invisible.
                if ((bool)e.NewValue)
                    uc.EllipseSpinnerScan.Visibility = System.Windows.Visibility.Visible;
                else
                    uc.EllipseSpinnerScan.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }

        // Button Content
        public static DependencyProperty SectionButtonContentProperty = DependencyProperty.Register("SectionButtonContent", typeof(string), typeof(ucAppSection), new UIPropertyMetadata("", new PropertyChangedCallback(OnSectionButtonContentChanged)));

        public string SectionButtonContent
        {
            get { return (string)GetValue(SectionButtonContentProperty); }
            set { SetValue(SectionButtonContentProperty, value); }
        }

        private static void OnSectionButtonContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection appSection = ((ucAppSection)d);

                // The button content is replaced with the plain string, so any content set in XAML
                // is lost on the first change.
                appSection.btnSectionLinkButton.Content = (string)e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }

        // Command
        public static readonly DependencyProperty SectionButtonCommandProperty = DependencyProperty.Register("SectionButtonCommand", typeof(System.Windows.Input.ICommand), typeof(ucAppSection), new UIPropertyMetadata(null));
        /// <summary>
        /// Has no change callback; the current value is read each time the button is clicked, so
        /// rebinding takes effect on the next click.
        /// </summary>
        public System.Windows.Input.ICommand SectionButtonCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(SectionButtonCommandProperty); }
            set { SetValue(SectionButtonCommandProperty, value); }
        }

        /// <summary>
        /// Runs the command on each click: with no command it does nothing, with a cached parameter
        /// it executes with that value, and otherwise it executes with the sender.
        /// </summary>
        private void btnSectionLinkButton_Click(object sender, RoutedEventArgs e)
        {
            // Guards the common case where no command is bound, so a click is then a no-op instead
            // of a NullReferenceException.
            if (SectionButtonCommand == null)
                return;

            // The check is on the cached field, not on GetValue, so the field must stay in step
            // with the dependency property through its callback.
            if (this._sectionButtonCommandParameter != null)
                SectionButtonCommand.Execute(this._sectionButtonCommandParameter);
            else
                SectionButtonCommand.Execute(sender);
        }

        /// <summary>
        /// The getter reads the dependency property; the click handler uses the cached field, which
        /// holds the same value once the callback has run.
        /// </summary>
        public object SectionButtonCommandParameter
        {
            get { return GetValue(SectionButtonCommandParameterProperty); }
            set { SetValue(SectionButtonCommandParameterProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, so until a value is set the cached field is also null
        /// and clicks pass the sender.
        /// </summary>
        public static DependencyProperty SectionButtonCommandParameterProperty = DependencyProperty.Register("SectionButtonCommandParameter", typeof(object), typeof(ucAppSection), new UIPropertyMetadata(null, new PropertyChangedCallback(OnSectionButtonCommandParameterChanged)));

        private static void OnSectionButtonCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppSection uc = ((ucAppSection)d);

                // Setting the parameter back to null clears the field as well, so later clicks
                // fall back to passing the sender.
                uc._sectionButtonCommandParameter = e.NewValue;
            }
            catch (Exception x)
            {
                Trace.WriteLine(x);
            }
        }
    }
}
