/*
 * Wraps publication text in a full HTML page whose head carries a style block chosen by the
 * current dark-mode setting. Plain text, meaning anything not starting with "<", first has its
 * newlines turned into <br/> and is wrapped in a paragraph.
 */
namespace VALBETRA.Droid.Extensions
{
    public static class PublicationHtmlDescriptionExtensions
    {
        /// <summary>
        /// Composite format template: {0} receives the style block and {1} the body. The CSS is
        /// passed in as an argument rather than inlined here, because its braces would otherwise
        /// break string.Format.
        /// </summary>
        static string _htmlData = "   \n        <!DOCTYPE html>\n        <html lang=\"en\">       \n        <head>\n        {0}\n        </head>\n        <body>\n        {1}\n        </body>\n        </html>";

        static string _lightStyle =
            "<style>\n        p, li {\n        font-size: 12.26pt;\n        font-family: sans-serif;\n        color: black;\n        }\n       \n    \n        li:not(:last-child) {\n            margin-bottom:5px;\n        }\n\n        p, li {\n        word-break: break-word;\n        min-height: 19px;\n        margin: 0;\n        padding: 0;\n        }\n\n        ol, ul {\n         margin-top: 0;\n         margin-bottom: 0;\n          padding: 0;\n         margin-left: 32px;\n        }\n        </style>";

        /// <summary>
        /// Matches the light style apart from the white text color and some whitespace, so the
        /// layout is the same in both modes.
        /// </summary>
        static string _darkStyle =
            "<style>\n        p, li {\n        font-size: 12.26pt;\n        font-family: sans-serif;\n        color: white;\n        }\n        \n       \n        li:not(:last-child) {\n            margin-bottom:5px;\n        }\n\n        p, li {\n        word-break: break-word;\n        min-height: 19px;\n        margin: 0;\n        padding: 0;\n        }\n\n        ol, ul {\n         margin-top: 0;\n         margin-bottom: 0;\n         padding: 0;\n         margin-left: 32px;\n        }\n        </style>";

        public static string GetPublicationHtmlData(this string html)
        {
            // Example: "Line1\nLine2" becomes "<p>Line1<br/>Line2</p>". Input starting with "<" is
            // inserted as-is. A null html throws here.
            if (!html.StartsWith("<"))
            {
                html = html.Replace("\n", "<br/>");
                html = $"<p>{html}</p>";
            }

            if (DarkModeExtensions.IsDarkMode())
            {
                return string.Format(_htmlData, _darkStyle, html);
            }
            
            return string.Format(_htmlData, _lightStyle, html);
        }
    }
}
