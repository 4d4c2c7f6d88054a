// Stand-in for the HtmlToXamlConvert library (the HTML to XAML converter of the WPF SDK samples): the member this
// program calls. It turns small HTML (paragraphs, line breaks, bold, italic, underline, links and text with
// entities) into FlowDocument XAML text for XamlReader.Parse. Other tags are dropped and their text is kept.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace HtmlToXamlConvert
{
    /// <summary>
    /// Converts an HTML fragment into XAML: a FlowDocument, or a Section when asFlowDocument is false.
    /// </summary>
    public static class HtmlToXamlConverter
    {
        #region Constants

        private const string XAML_NAMESPACE = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>Comments, tags, text, and a '&lt;' that opens no tag (kept as text).</summary>
        private static readonly Regex oTokenRegex = new Regex(@"<!--.*?-->|<[A-Za-z/!?][^>]*>|[^<]+|<", RegexOptions.Singleline);

        private static readonly Regex oTagRegex = new Regex(@"^<\s*(/?)\s*([A-Za-z][A-Za-z0-9]*)(.*?)(/?)\s*>$", RegexOptions.Singleline);

        private static readonly Regex oHrefRegex = new Regex(@"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

        private static readonly HashSet<string> lsBlockTags = new HashSet<string>
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "table", "tr", "blockquote", "body", "html"
        };

        private static readonly Dictionary<string, string> dicInlineTags = new Dictionary<string, string>
        {
            { "b", "Bold" }, { "strong", "Bold" }, { "i", "Italic" }, { "em", "Italic" }, { "u", "Underline" }, { "a", "Hyperlink" }
        };

        /// <summary>Tags whose content is not shown.</summary>
        private static readonly HashSet<string> lsSkippedTags = new HashSet<string> { "head", "script", "style", "title" };

        #endregion

        public static string ConvertHtmlToXaml(string sHtmlString, bool bAsFlowDocument)
        {
            string sRoot = bAsFlowDocument ? "FlowDocument" : "Section";
            StringBuilder sbXaml = new StringBuilder();
            sbXaml.Append("<").Append(sRoot).Append(" xmlns=\"").Append(XAML_NAMESPACE).Append("\">");

            List<string> lsOpenInlines = new List<string>();
            bool bParagraphOpen = false;
            string sSkipUntil = null;

            foreach (Match oToken in oTokenRegex.Matches(sHtmlString))
            {
                string sToken = oToken.Value;
                if (sToken.StartsWith("<!") || sToken.StartsWith("<?"))
                {
                    continue;
                }
                Match oTag = oTagRegex.Match(sToken);
                if (!oTag.Success)
                {
                    if (sSkipUntil != null)
                    {
                        continue;
                    }
                    string sText = Regex.Replace(WebUtility.HtmlDecode(sToken), @"\s+", " ");
                    if (!bParagraphOpen)
                    {
                        // Spaces at the start of a paragraph are not shown in HTML.
                        sText = sText.TrimStart();
                        if (sText.Length == 0)
                        {
                            continue;
                        }
                    }
                    OpenParagraph(sbXaml, ref bParagraphOpen);
                    sbXaml.Append("<Run Text=\"").Append(EscapeAttribute(sText)).Append("\" />");
                    continue;
                }

                bool bClosing = oTag.Groups[1].Value == "/";
                string sName = oTag.Groups[2].Value.ToLowerInvariant();
                if (sSkipUntil != null)
                {
                    if (bClosing && sName == sSkipUntil)
                    {
                        sSkipUntil = null;
                    }
                    continue;
                }
                if (lsSkippedTags.Contains(sName))
                {
                    if (!bClosing && oTag.Groups[4].Value != "/")
                    {
                        sSkipUntil = sName;
                    }
                }
                else if (sName == "br")
                {
                    OpenParagraph(sbXaml, ref bParagraphOpen);
                    sbXaml.Append("<LineBreak />");
                }
                else if (lsBlockTags.Contains(sName))
                {
                    CloseParagraph(sbXaml, lsOpenInlines, ref bParagraphOpen);
                }
                else if (dicInlineTags.ContainsKey(sName))
                {
                    string sElement = dicInlineTags[sName];
                    if (bClosing)
                    {
                        int iIndex = lsOpenInlines.LastIndexOf(sElement);
                        while (iIndex >= 0 && lsOpenInlines.Count > iIndex)
                        {
                            CloseLastInline(sbXaml, lsOpenInlines);
                        }
                    }
                    else if (oTag.Groups[4].Value != "/")
                    {
                        OpenParagraph(sbXaml, ref bParagraphOpen);
                        sbXaml.Append("<").Append(sElement);
                        Match oHref = sElement == "Hyperlink" ? oHrefRegex.Match(oTag.Groups[3].Value) : Match.Empty;
                        if (oHref.Success)
                        {
                            string sHref = oHref.Groups[1].Value + oHref.Groups[2].Value + oHref.Groups[3].Value;
                            sbXaml.Append(" NavigateUri=\"").Append(EscapeAttribute(WebUtility.HtmlDecode(sHref).Trim())).Append("\"");
                        }
                        sbXaml.Append(">");
                        lsOpenInlines.Add(sElement);
                    }
                }
            }

            CloseParagraph(sbXaml, lsOpenInlines, ref bParagraphOpen);
            sbXaml.Append("</").Append(sRoot).Append(">");
            return sbXaml.ToString();
        }

        #region Helpers

        private static void OpenParagraph(StringBuilder sbXaml, ref bool bParagraphOpen)
        {
            if (!bParagraphOpen)
            {
                sbXaml.Append("<Paragraph>");
                bParagraphOpen = true;
            }
        }

        /// <summary>
        /// Closes the open inline elements and the paragraph; a block tag starts a new paragraph.
        /// </summary>
        private static void CloseParagraph(StringBuilder sbXaml, List<string> lsOpenInlines, ref bool bParagraphOpen)
        {
            while (lsOpenInlines.Count > 0)
            {
                CloseLastInline(sbXaml, lsOpenInlines);
            }
            if (bParagraphOpen)
            {
                sbXaml.Append("</Paragraph>");
                bParagraphOpen = false;
            }
        }

        private static void CloseLastInline(StringBuilder sbXaml, List<string> lsOpenInlines)
        {
            sbXaml.Append("</").Append(lsOpenInlines[lsOpenInlines.Count - 1]).Append(">");
            lsOpenInlines.RemoveAt(lsOpenInlines.Count - 1);
        }

        /// <summary>
        /// XML-escapes an attribute value; a leading '{' gets the "{}" escape so XAML does not read it as a
        /// markup extension.
        /// </summary>
        private static string EscapeAttribute(string sValue)
        {
            string sEscaped = sValue.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
            return sEscaped.StartsWith("{") ? "{}" + sEscaped : sEscaped;
        }

        #endregion
    }
}
