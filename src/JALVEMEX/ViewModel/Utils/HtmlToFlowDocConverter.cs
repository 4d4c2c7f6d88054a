/*
 * Turns an HTML string from a binding into a WPF flow document. It converts the HTML to XAML,
 * parses it, and then walks the document's logical tree to hook every Hyperlink so that clicking
 * it starts a process for the link's address. Conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows;
using HtmlToXamlConvert;

namespace JALVEMEX.ViewModel.Utils
{
    public class HtmlToFlowDocConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast needs a string, so any other non-null type throws here. XamlReader.Parse
            // can return any root object, so the result is returned even when it is not a
            // FlowDocument, but only a FlowDocument gets hyperlink handlers.
            object flowDocObj = XamlReader.Parse(HtmlToXamlConverter.ConvertHtmlToXaml((string)value, true));
            if (flowDocObj is FlowDocument)
            { ApplyHyperlinkHandlers((FlowDocument)flowDocObj);
            }
            return flowDocObj;
        }

        /// <summary>
        /// Hyperlinks nested at any depth, not only direct children of the document, get the
        /// handler, because GetChildren yields the whole logical subtree.
        /// </summary>
        private void ApplyHyperlinkHandlers(FlowDocument doc)
        {
            // Collect up the child elements of all hyperlinks...
            foreach (var hyperlink in (from element in GetChildren(doc)
                                       where element is Hyperlink
                                       select (Hyperlink)element))
            {
                // ... and add an event handler for navigation
                hyperlink.RequestNavigate += Hyperlink_RequestNavigate;
            }
        }

        /// <summary>
        /// Walks depth-first, yielding each parent before its descendants. Children that are not
        /// DependencyObjects, such as plain strings, are skipped, and a null child list is treated
        /// as empty.
        /// </summary>
        private static IEnumerable<DependencyObject> GetChildren(DependencyObject root)
        {
            // Loop through all of the direct descendants of the root element
            foreach (var child in (LogicalTreeHelper.GetChildren(root) ?? new object[0]).OfType<DependencyObject>())
            {
                // Return this DependencyObject
                yield return child;
                
                // Recurse, returning all logical descendants of this DependencyObject
                foreach (var grandChild in GetChildren(child))
                {
                    yield return grandChild;
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Starts a process for the link's absolute URI. Setting Handled afterwards stops the
            // event from routing further up the tree.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }         

        /// <summary> 
        /// OneWay bindings only 
        /// </summary> 
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
