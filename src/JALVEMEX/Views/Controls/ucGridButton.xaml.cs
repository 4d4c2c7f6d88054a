/*
 * A clickable tile that shows a title, a description and an optional recommendation label inside a
 * bordered grid, and switches between a normal and a selected look. Each dependency property's
 * change callback either writes the new value straight into a named XAML element or stores it in a
 * private brush field. OnGridButtonSelectedChanged reads those fields when the selection flips, so
 * they are the state shared between the colour properties and the selection logic. The constructor
 * fills the fields and styles the elements for the unselected state. The mouse handler runs the
 * bound command with the cached parameter, or with the sender when no parameter is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace JALVEMEX.Views.Controls
{
    /// <summary>
    /// Interaction logic for ucGridButton.xaml
    /// </summary>
    public partial class ucGridButton : UserControl
    {
        #region Public Properties

        /// <summary>
        /// The default is an empty string. WPF raises a change callback only when the value
        /// actually changes, so the label keeps the visibility its XAML gives it until a
        /// non-default value is first assigned.
        /// </summary>
        public static DependencyProperty GridButtonRecommendedProperty = DependencyProperty.Register("GridButtonRecommended", typeof(string), typeof(ucGridButton), new UIPropertyMetadata("", OnGridButtonRecommendedChanged));
        public string GridButtonRecommended
        {
            get { return (string)GetValue(GridButtonRecommendedProperty); }
            set { SetValue(GridButtonRecommendedProperty, value); }
        }
        private static void OnGridButtonRecommendedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucGridButton ucGridButtonCurr = null;

            try
            {
                string sNewProp = "";
                ucGridButtonCurr = (ucGridButton)d;
                sNewProp = (string)e.NewValue;

                // Null and empty both collapse the label without clearing its text. Setting "Best"
                // and then "" leaves Text as "Best" but hidden, and setting "Best" again shows it.
                if (string.IsNullOrEmpty(sNewProp))
                {
                    ucGridButtonCurr.tbGridButtonRecommended.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // The text is set before the label is made visible, so the label never shows
                    // its previous text.
                    ucGridButtonCurr.tbGridButtonRecommended.Text = sNewProp;
                    ucGridButtonCurr.tbGridButtonRecommended.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed cast, is traced and swallowed, so the label
                // keeps its previous state.
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                ucGridButtonCurr = null;
            }
        }

        /// <summary>
        /// The callback copies each new value into tbGridButtonTitle unchanged. As with the other
        /// callbacks here, the default "" is never pushed, because it is not a change.
        /// </summary>
        public static DependencyProperty GridButtonTitleProperty = DependencyProperty.Register("GridButtonTitle", typeof(string), typeof(ucGridButton), new UIPropertyMetadata("", OnGridButtonTitleChanged));
        public string GridButtonTitle
        {
            get { return (string)GetValue(GridButtonTitleProperty); }
            set { SetValue(GridButtonTitleProperty, value); }
        }
        private static void OnGridButtonTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).tbGridButtonTitle.Text = (string)e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                
            }
        }
        
        /// <summary>
        /// This mirrors the title property, but its callback writes into tbGridButtonDescription.
        /// </summary>
        public static DependencyProperty GridButtonDescriptionProperty = DependencyProperty.Register("GridButtonDescription", typeof(string), typeof(ucGridButton), new UIPropertyMetadata("", OnGridButtonDescriptionChanged));
        public string GridButtonDescription
        {
            get { return (string)GetValue(GridButtonDescriptionProperty); }
            set { SetValue(GridButtonDescriptionProperty, value); }
        }
        private static void OnGridButtonDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).tbGridButtonDescription.Text = (string)e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                
            }
        }

        /// <summary>
        /// Only the grid's BorderBrush follows this property. The thickness is fixed at 1 on every
        /// side by the constructor and by both branches of the selection handler. The White default
        /// is not applied by the callback.
        /// </summary>
        public static DependencyProperty GridButtonBorderColorProperty = DependencyProperty.Register("GridButtonBorderColor", typeof(Brush), typeof(ucGridButton), new UIPropertyMetadata(Brushes.White, OnGridButtonBorderColorChanged));
        public Brush GridButtonBorderColor
        {
            get { return (Brush)GetValue(GridButtonBorderColorProperty); }
            set { SetValue(GridButtonBorderColorProperty, value); }
        }
        private static void OnGridButtonBorderColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).grdGridButton.BorderBrush = (Brush)e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {

            }
        }

        public static DependencyProperty GridButtonNormalColorProperty = DependencyProperty.Register("GridButtonNormalColor", typeof(Brush), typeof(ucGridButton), new UIPropertyMetadata(Brushes.White, OnGridButtonNormalColorChanged));
        public Brush GridButtonNormalColor
        {
            get { return (Brush)GetValue(GridButtonNormalColorProperty); }
            set { SetValue(GridButtonNormalColorProperty, value); }
        }
        /// <summary>
        /// Stores into this tile's field and applies it to the background while unselected.
        /// </summary>
        private static void OnGridButtonNormalColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucGridButton ucGridButtonCurr = (ucGridButton)d;
                ucGridButtonCurr.normalBrush = (Brush)e.NewValue;
                // While the tile is selected, the new brush is only stored. It shows up when the
                // tile next switches to unselected.
                if (!ucGridButtonCurr.GridButtonSelected)
                    ucGridButtonCurr.grdGridButton.Background = ucGridButtonCurr.normalBrush;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        public static DependencyProperty GridButtonSelectedColorProperty = DependencyProperty.Register("GridButtonSelectedColor", typeof(Brush), typeof(ucGridButton), new UIPropertyMetadata(Brushes.White, OnGridButtonSelectedColorChanged));
        public Brush GridButtonSelectedColor
        {
            get { return (Brush)GetValue(GridButtonSelectedColorProperty); }
            set { SetValue(GridButtonSelectedColorProperty, value); }
        }
        /// <summary>
        /// Per tile, like the normal brush. It takes effect the next time this tile becomes
        /// selected.
        /// </summary>
        private static void OnGridButtonSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).selectedBrush = (Brush)e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// This affects the title text only. The description and recommendation blocks keep their
        /// constructor brushes, because no property changes those fields.
        /// </summary>
        public static DependencyProperty GridButtonNormalTextColorProperty = DependencyProperty.Register("GridButtonNormalTextColor", typeof(Brush), typeof(ucGridButton), new UIPropertyMetadata(Brushes.White, OnGridButtonNormalTextColorChanged));
        public Brush GridButtonNormalTextColor
        {
            get { return (Brush)GetValue(GridButtonNormalTextColorProperty); }
            set { SetValue(GridButtonNormalTextColorProperty, value); }
        }
        private static void OnGridButtonNormalTextColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ucGridButton ucGridButtonCurr = (ucGridButton)d;
                ucGridButtonCurr.normalTitleBrush = (Brush)e.NewValue;
                // The same rule applies as for the background: a selected tile keeps
                // selectedTextBrush until it is deselected.
                if (!ucGridButtonCurr.GridButtonSelected)
                    ucGridButtonCurr.tbGridButtonTitle.Foreground = ucGridButtonCurr.normalTitleBrush;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// One brush colours all three text blocks while the tile is selected. Like the selected
        /// background, it is stored only and takes effect on the next change to selected.
        /// </summary>
        public static DependencyProperty GridButtonSelectedTextColorProperty = DependencyProperty.Register("GridButtonSelectedTextColor", typeof(Brush), typeof(ucGridButton), new UIPropertyMetadata(Brushes.White, OnGridButtonSelectedTextColorChanged));
        public Brush GridButtonSelectedTextColor
        {
            get { return (Brush)GetValue(GridButtonSelectedTextColorProperty); }
            set { SetValue(GridButtonSelectedTextColorProperty, value); }
        }
        private static void OnGridButtonSelectedTextColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).selectedTextBrush = (Brush)e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// The default false matches the look the constructor applies. Because that default raises
        /// no callback, the constructor must style the elements itself.
        /// </summary>
        public static DependencyProperty GridButtonSelectedProperty = DependencyProperty.Register("GridButtonSelected", typeof(bool), typeof(ucGridButton), new UIPropertyMetadata(false, OnGridButtonSelectedChanged));
        public bool GridButtonSelected
        {
            get { return (bool)GetValue(GridButtonSelectedProperty); }
            set
            {
                SetValue(GridButtonSelectedProperty, value);
            }
        }
        /// <summary>
        /// Restyles the tile from its own brushes. Thickness stays 1 in both states, so
        /// selecting does not shift the layout.
        /// </summary>
        private static void OnGridButtonSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucGridButton ucGridButtonCurr = null;

            try
            {
                ucGridButtonCurr = (ucGridButton)d;

                // Setting true on a tile that is already selected raises no callback. A changed
                // selected colour therefore appears only after the tile is set to false and back
                // to true.
                if ((bool)e.NewValue)
                {
                    ucGridButtonCurr.grdGridButton.Background = ucGridButtonCurr.selectedBrush;
                    ucGridButtonCurr.grdGridButton.BorderThickness = new Thickness(1, 1, 1, 1);
                    ucGridButtonCurr.tbGridButtonTitle.Foreground = ucGridButtonCurr.selectedTextBrush;
                    ucGridButtonCurr.tbGridButtonDescription.Foreground = ucGridButtonCurr.selectedTextBrush;
                    ucGridButtonCurr.tbGridButtonRecommended.Foreground = ucGridButtonCurr.selectedTextBrush;
                }
                else
                {
                    // Each text block gets its own normal brush here, unlike the selected branch.
                    // The title can follow GridButtonNormalTextColor while the description and
                    // recommendation keep their constructor colours.
                    ucGridButtonCurr.grdGridButton.Background = ucGridButtonCurr.normalBrush;
                    ucGridButtonCurr.grdGridButton.BorderThickness = new Thickness(1, 1, 1, 1);
                    ucGridButtonCurr.tbGridButtonTitle.Foreground = ucGridButtonCurr.normalTitleBrush;
                    ucGridButtonCurr.tbGridButtonDescription.Foreground = ucGridButtonCurr.normalDescriptionBrush;
                    ucGridButtonCurr.tbGridButtonRecommended.Foreground = ucGridButtonCurr.normalRecommendedBrush;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                ucGridButtonCurr = null;
            }
        }

        /// <summary>
        /// This property has no change callback. The mouse handler reads it at the moment of the
        /// click, so a newly bound command is used from the next click on.
        /// </summary>
        public static readonly DependencyProperty GridButtonCommandProperty = DependencyProperty.Register("GridButtonCommand", typeof(System.Windows.Input.ICommand), typeof(ucGridButton), new UIPropertyMetadata(null));
        public System.Windows.Input.ICommand GridButtonCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(GridButtonCommandProperty); }
            set { SetValue(GridButtonCommandProperty, value); }
        }

        /// <summary>
        /// The handler passes the cached parameter if there is one, and the sender otherwise. With
        /// GridButtonCommandParameter set to 5 the command receives 5; left null, it receives the
        /// element that raised the event.
        /// </summary>
        private void OnGridButtonMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GridButtonCommand != null)
            {
                // The handler reads the field instead of the property. The two stay equal because
                // the change callback copies every new value, null included, into the field.
                if (commandParameter != null)
                {
                    GridButtonCommand.Execute(commandParameter);
                }
                else
                {
                    GridButtonCommand.Execute(sender);
                }
            }
        }

        public object GridButtonCommandParameter
        {
            get { return (object)GetValue(GridButtonCommandParameterProperty); }
            set { SetValue(GridButtonCommandParameterProperty, value); }
        }
        public static DependencyProperty GridButtonCommandParameterProperty = DependencyProperty.Register("GridButtonCommandParameter", typeof(object), typeof(ucGridButton), new UIPropertyMetadata(null, OnGridButtonCommandParameterChanged));
        /// <summary>
        /// Caches the parameter in a per-instance field, like the colour brushes.
        /// </summary>
        private static void OnGridButtonCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((ucGridButton)d).commandParameter = e.NewValue;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {

            }
        }

        #endregion
        #region Private Members

        /// <summary>
        /// These brushes belong to each tile. The constructor sets them to the built-in colours.
        /// </summary>
        private System.Windows.Media.Brush normalBrush;
        private System.Windows.Media.Brush selectedBrush;
        private System.Windows.Media.Brush normalTitleBrush;
        /// <summary>
        /// normalDescriptionBrush and normalRecommendedBrush have no matching public property, so
        /// they only ever hold what the constructor assigns.
        /// </summary>
        private System.Windows.Media.Brush normalDescriptionBrush;
        private System.Windows.Media.Brush selectedTextBrush;
        private System.Windows.Media.Brush normalRecommendedBrush;
        /// <summary>
        /// This holds the latest GridButtonCommandParameter value. Null makes the mouse handler
        /// fall back to the sender.
        /// </summary>
        private object commandParameter;

        #endregion
        #region Constructor

        public ucGridButton()
        {
            try
            {
                // The defaults are assigned before InitializeComponent. Any brush property set
                // afterwards, by the tile's own XAML or by its user's markup, then replaces them
                // through its callback instead of being overwritten by this code.
                normalBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(~-468235603 ^ 468199260));
                selectedBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(626333697 ^ 626362913));
                normalTitleBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(-873524237 << 5 ^ 2112023634));
                normalDescriptionBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(-1022260287 ^ -1022289531));
                selectedTextBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(unchecked(1002634792 - 153244640) ^ 849361018));
                normalRecommendedBrush = global::JALVEMEX.ViewModel.Utils.cUIConverters.ToSolidColorBrush(global::Obfuscation.StringDecoder.Decode(-1788059057 ^ -1788022759));

                // InitializeComponent creates grdGridButton and the three text blocks. The styling
                // below needs them to exist.
                this.InitializeComponent();

                // The unselected look is applied here because GridButtonSelected starts at false
                // and so never runs its callback at construction.
                grdGridButton.Background = normalBrush;
                grdGridButton.BorderThickness = new System.Windows.Thickness(1, 1, 1, 1);
                tbGridButtonTitle.Foreground = normalTitleBrush;
                tbGridButtonDescription.Foreground = normalDescriptionBrush;
                tbGridButtonRecommended.Foreground = normalRecommendedBrush;
            }
            catch (Exception ex)
            {
                // If a conversion or InitializeComponent throws, the error is only traced.
                // Whatever was assigned before the failure stays in place.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        #endregion
        #region Public Methods
        #endregion
    }
}
