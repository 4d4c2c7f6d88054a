// Stand-in for the HtmlToXamlConvert library (the HTML to XAML converter of the WPF SDK samples): the member this
// program calls. It keeps the text of the HTML (tags dropped, entities decoded) as one paragraph of FlowDocument
// XAML text for XamlReader.Parse; no view of this program binds the converter that calls it.
using System.Net;
using System.Security;
using System.Text.RegularExpressions;

namespace HtmlToXamlConvert
{
    /// <summary>
    /// Converts an HTML fragment into XAML: a FlowDocument, or a Section when asFlowDocument is false.
    /// </summary>
    public static class HtmlToXamlConverter
    {
        public static string ConvertHtmlToXaml(string sHtmlString, bool bAsFlowDocument)
        {
            string sText = WebUtility.HtmlDecode(Regex.Replace(sHtmlString ?? string.Empty, @"<[^>]*>", " "));
            string sRoot = bAsFlowDocument ? "FlowDocument" : "Section";
            return "<" + sRoot + " xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Paragraph>"
                + SecurityElement.Escape(Regex.Replace(sText, @"\s+", " ").Trim()) + "</Paragraph></" + sRoot + ">";
        }
    }
}
