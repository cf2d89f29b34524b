// Stands in for the maker's Norvitor.Utils library, written from its callers.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Norvitor.Utils
{
    /// <summary>
    /// Collects messages for the user and renders them as a Bootstrap 4 alert.
    /// Message and link text is HTML-encoded; raw fragments are written as given.
    /// </summary>
    public class AppMessage
    {
        private readonly List<string> _parts = new List<string>();

        /// <summary>Number of messages appended with AppendMessage.</summary>
        public int Count { get; private set; }

        public void AppendMessage(string message)
        {
            _parts.Add("<p class=\"mb-1\">" + WebUtility.HtmlEncode(message) + "</p>");
            Count++;
        }

        public void AppendLink(string text, string url, string cssClass)
        {
            _parts.Add("<p class=\"mb-1\">" + Anchor(text, url, cssClass, false) + "</p>");
        }

        public void AppendLinkButton(string text, string url, string cssClass)
        {
            _parts.Add("<p class=\"mb-1\">" + Anchor(text, url, cssClass, true) + "</p>");
        }

        public void AppendRaw(string html)
        {
            _parts.Add(html);
        }

        public string ToHtmlError()
        {
            return ToHtml("alert-danger");
        }

        public string ToHtmlSuccess()
        {
            return ToHtml("alert-success");
        }

        private static string Anchor(string text, string url, string cssClass, bool asButton)
        {
            return "<a href=\"" + WebUtility.HtmlEncode(url) + "\" class=\"" + WebUtility.HtmlEncode(cssClass) + "\""
                + (asButton ? " role=\"button\"" : "") + ">" + WebUtility.HtmlEncode(text) + "</a>";
        }

        private string ToHtml(string alertClass)
        {
            var html = new StringBuilder();
            html.Append("<div class=\"alert ").Append(alertClass).Append("\" role=\"alert\">\n");
            foreach (var part in _parts) html.Append(part).Append('\n');
            html.Append("</div>");
            return html.ToString();
        }
    }
}
