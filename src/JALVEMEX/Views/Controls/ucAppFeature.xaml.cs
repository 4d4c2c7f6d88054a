/*
 * Shows one application feature as a WPF panel with a heading, image, item count, item text,
 * status, title, description and an action button. Each public string, brush or bool is a
 * dependency property whose change callback copies the new value onto a named element from the
 * markup. Two bool properties choose between paired elements, one between two button grids and one
 * between two buttons, and the constructor sets the button pair to match its default. A button
 * click runs the bound command with the stored command parameter or, when that is null, with the
 * sender.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace JALVEMEX.Views.Controls
{
    /// <summary>
    /// Interaction logic for ucAppFeature.xaml
    /// </summary>
    public partial class ucAppFeature : UserControl
    {

        #region Properties
        /// <summary>
        /// Registered with an empty-string default; WPF raises the change callback only when the
        /// value actually changes, so the heading block keeps its markup text until a different
        /// string is set.
        /// </summary>
        public static DependencyProperty FeatureHeadingProperty = DependencyProperty.Register("FeatureHeading", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureHeadingCallBack)));
        public string FeatureHeading
        {
            get { return (string)GetValue(FeatureHeadingProperty); }
            set { SetValue(FeatureHeadingProperty, value); }
        }

        /// <summary>
        /// Holds an absolute URI string that is turned into a BitmapImage by the callback, not a
        /// resource key or a bare file name.
        /// </summary>
        public static DependencyProperty FeatureImageProperty = DependencyProperty.Register("FeatureImage", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureImageCallBack)));
        public string FeatureImage
        {
            get { return (string)GetValue(FeatureImageProperty); }
            set { SetValue(FeatureImageProperty, value); }
        }

        /// <summary>
        /// Typed as string rather than a number, so the count is shown exactly as supplied, e.g.
        /// "12" or "12+".
        /// </summary>
        public static DependencyProperty FeatureItemCountProperty = DependencyProperty.Register("FeatureItemCount", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureItemCountCallBack)));
        public string FeatureItemCount
        {
            get { return (string)GetValue(FeatureItemCountProperty); }
            set { SetValue(FeatureItemCountProperty, value); }
        }

        /// <summary>
        /// Defaults to Brushes.Black; as with the other properties, setting the default value
        /// itself does not run the callback.
        /// </summary>
        public static DependencyProperty FeatureItemCountColorProperty = DependencyProperty.Register("FeatureItemCountColor", typeof(Brush), typeof(ucAppFeature), new UIPropertyMetadata(Brushes.Black, new PropertyChangedCallback(FeatureItemCountColorCallBack)));
        public Brush FeatureItemCountColor
        {
            get { return (Brush)GetValue(FeatureItemCountColorProperty); }
            set { SetValue(FeatureItemCountColorProperty, value); }
        }

        public static DependencyProperty FeatureItemTextProperty = DependencyProperty.Register("FeatureItemText", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureItemTextCallBack)));
        public string FeatureItemText
        {
            get { return (string)GetValue(FeatureItemTextProperty); }
            set { SetValue(FeatureItemTextProperty, value); }
        }

        public static DependencyProperty FeatureStatusProperty = DependencyProperty.Register("FeatureStatus", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureStatusCallBack)));
        public string FeatureStatus
        {
            get { return (string)GetValue(FeatureStatusProperty); }
            set { SetValue(FeatureStatusProperty, value); }
        }

        public static DependencyProperty FeatureTitleProperty = DependencyProperty.Register("FeatureTitle", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureTitleCallBack)));
        public string FeatureTitle
        {
            get { return (string)GetValue(FeatureTitleProperty); }
            set { SetValue(FeatureTitleProperty, value); }
        }

        public static DependencyProperty FeatureDescriptionProperty = DependencyProperty.Register("FeatureDescription", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureDescriptionCallBack)));
        public string FeatureDescription
        {
            get { return (string)GetValue(FeatureDescriptionProperty); }
            set { SetValue(FeatureDescriptionProperty, value); }
        }

        /// <summary>
        /// Switches which of the two button grids is shown; see its callback for the mapping of
        /// true and false.
        /// </summary>
        public static DependencyProperty SectionScanningProperty = DependencyProperty.Register("SectionScanning", typeof(bool), typeof(ucAppFeature), new UIPropertyMetadata(false, new PropertyChangedCallback(SectionScanningCallBack)));
        public bool SectionScanning
        {
            get { return (bool)GetValue(SectionScanningProperty); }
            set { SetValue(SectionScanningProperty, value); }
        }

        /// <summary>
        /// Defaults to true, which the constructor mirrors by hand because a default value never
        /// triggers the callback.
        /// </summary>
        public static DependencyProperty FeatureProButtonProperty = DependencyProperty.Register("FeatureProButton", typeof(bool), typeof(ucAppFeature), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(FeatureProButtonCallBack)));
        public bool FeatureProButton
        {
            get { return (bool)GetValue(FeatureProButtonProperty); }
            set { SetValue(FeatureProButtonProperty, value); }
        }

        /// <summary>
        /// One text shared by both buttons, so the label does not change when FeatureProButton
        /// swaps which one is visible.
        /// </summary>
        public static DependencyProperty FeatureButtonContentProperty = DependencyProperty.Register("FeatureButtonContent", typeof(string), typeof(ucAppFeature), new UIPropertyMetadata("", new PropertyChangedCallback(FeatureButtonContentCallBack)));
        public string FeatureButtonContent
        {
            get { return (string)GetValue(FeatureButtonContentProperty); }
            set { SetValue(FeatureButtonContentProperty, value); }
        }

        /// <summary>
        /// Has no change callback; the click handler reads it directly at the moment of the click.
        /// </summary>
        public static readonly DependencyProperty FeatureButtonCommandProperty = DependencyProperty.Register("FeatureButtonCommand", typeof(ICommand), typeof(ucAppFeature), new UIPropertyMetadata(null));
        public ICommand FeatureButtonCommand
        {
            get { return (ICommand)GetValue(FeatureButtonCommandProperty); }
            set { SetValue(FeatureButtonCommandProperty, value); }
        }
        /// <summary>
        /// Its callback copies each new value into _CommandParameter, which is what the click
        /// handler actually uses.
        /// </summary>
        public static DependencyProperty FeatureButtonCommandParameterProperty = DependencyProperty.Register("FeatureButtonCommandParameter", typeof(object), typeof(ucAppFeature), new UIPropertyMetadata(null, new PropertyChangedCallback(FeatureButtonCommandParameterCallBack)));
        public object FeatureButtonCommandParameter
        {
            get { return (object)GetValue(FeatureButtonCommandParameterProperty); }
            set { SetValue(FeatureButtonCommandParameterProperty, value); }
        }
        #endregion

        #region Class Refrences
        /// <summary>
        /// Private copy of FeatureButtonCommandParameter kept in step by its change callback; null
        /// makes the click pass the sender instead.
        /// </summary>
        private object _CommandParameter;
        #endregion
        /// <summary>
        /// Builds the visual tree first, because the named elements used here and in every callback
        /// exist only after InitializeComponent.
        /// </summary>
        public ucAppFeature()
        {
            InitializeComponent();

            // Puts the buttons in the state FeatureProButton's default of true would give, since
            // that default never reaches FeatureProButtonCallBack.
            btnFeatureButton.Visibility = Visibility.Collapsed;
            btnFeatureProButton.Visibility = Visibility.Visible;
        }

        #region Events
        /// <summary>
        /// Every callback follows this pattern: cast the owner, push e.NewValue onto an element,
        /// and only trace any exception. A failure therefore leaves the element showing its
        /// previous value while the property already holds the new one.
        /// </summary>
        private static void FeatureHeadingCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ucAppFeature UserControl = null;
            try
            {
                UserControl = (ucAppFeature)obj;
                // A null new value is cast without error and simply clears the text block.
                UserControl.tbFeatureHeading.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally
            {
                UserControl = null;
            }
        }

        /// <summary>
        /// Rebuilds the image source from the new string each time the property changes.
        /// </summary>
        private static void FeatureImageCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppFeature UserControl = (ucAppFeature)obj;
                string _ImageName = (string)e.NewValue;

                // System.Uri rejects relative or empty strings and null, so such a value is only
                // traced and the previous image stays displayed.
                UserControl.imgFeatureImage.Source = new BitmapImage(new System.Uri(_ImageName));
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// Writes the count string straight into the count text block.
        /// </summary>
        private static void FeatureItemCountCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucAppFeature)obj).tbFeatureItemCount.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// Colours the count text only; the other text blocks are not affected.
        /// </summary>
        private static void FeatureItemCountColorCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The brush is applied as the text block's Foreground, so it sets the colour of
                // the digits, not a fill behind them.
                Brush _BackgroundColor = (Brush)e.NewValue;

                ((ucAppFeature)obj).tbFeatureItemCount.Foreground = _BackgroundColor;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        private static void FeatureItemTextCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucAppFeature)obj).tbFeatureItemText.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// The new status string goes to the tbFeatureStaus text block.
        /// </summary>
        private static void FeatureStatusCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
        {
            try
            {
                ((ucAppFeature)obj).tbFeatureStaus.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        private static void FeatureTitleCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucAppFeature)obj).tbFeatureTitle.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        private static void FeatureDescriptionCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucAppFeature)obj).tbFeatureDescription.Text = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// Toggles the two button grids so that exactly one of them is visible after any change.
        /// </summary>
        private static void SectionScanningCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ucAppFeature UserControl = null;
            try
            {
                UserControl = (ucAppFeature)obj;
                // True collapses grdFeatureButton and shows grdFeatureProButton; false does the
                // reverse. Because the default false raises no callback, the grids keep their
                // markup visibility until this property is first set to true.
                if ((bool)e.NewValue == true)
                {
                    UserControl.grdFeatureButton.Visibility = Visibility.Collapsed;
                    UserControl.grdFeatureProButton.Visibility = Visibility.Visible;
                }
                else
                {
                    UserControl.grdFeatureProButton.Visibility = Visibility.Collapsed;
                    UserControl.grdFeatureButton.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { UserControl = null; }
        }

        /// <summary>
        /// Same toggle as SectionScanningCallBack, but applied to the two buttons rather than to
        /// their grids.
        /// </summary>
        private static void FeatureProButtonCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ucAppFeature UserControl = null;
            try
            {
                UserControl = (ucAppFeature)obj;
                if ((bool)e.NewValue == true)
                {
                    UserControl.btnFeatureButton.Visibility = Visibility.Collapsed;
                    UserControl.btnFeatureProButton.Visibility = Visibility.Visible;
                }
                else
                {
                    UserControl.btnFeatureProButton.Visibility = Visibility.Collapsed;
                    UserControl.btnFeatureButton.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { UserControl = null; }
        }

        /// <summary>
        /// Both buttons get the same content, so whichever one FeatureProButton leaves visible
        /// shows the current label.
        /// </summary>
        private static void FeatureButtonContentCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e) 
        {
            try
            {
                ucAppFeature UserControl = (ucAppFeature)obj;
                UserControl.btnFeatureButton.Content = (string)e.NewValue;
                UserControl.btnFeatureProButton.Content = (string)e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// Only caches the value; nothing runs until the next click reads the cache.
        /// </summary>
        private static void FeatureButtonCommandParameterCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucAppFeature UserControl = (ucAppFeature)obj;
                UserControl._CommandParameter = e.NewValue;
            }
            catch (System.Exception _Ex)
            {
                Trace.WriteLine(_Ex);
            }
            finally { }
        }

        /// <summary>
        /// Forwards a click to FeatureButtonCommand without first checking CanExecute.
        /// </summary>
        private void FeatureButton_Click(object sender, RoutedEventArgs e)
        {
            // A stored parameter wins: with FeatureButtonCommandParameter set to 5 the command
            // receives 5.
            if (_CommandParameter != null)
            {
                FeatureButtonCommand.Execute(_CommandParameter);
            }
            else
            {
                // With no parameter set, the command receives the button that raised the click, so
                // it can tell which element invoked it.
                FeatureButtonCommand.Execute(sender);
            }
        }
        #endregion
    }
}
