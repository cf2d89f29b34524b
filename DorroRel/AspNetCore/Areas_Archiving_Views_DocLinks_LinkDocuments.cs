/*
 * Renders a table of the file names held in the model, one row per name with an icon, the
 * URL-decoded name and rename and delete links, then a footer with the count. ViewBag.AppMessage
 * is written before the table without HTML encoding, so any markup it holds reaches the browser as
 * markup. Each row's data-id carries the URL-encoded name, which gives client code a per-row value
 * with no spaces or reserved characters. The framework fills in the injected helper properties
 * before ExecuteAsync runs.
 */
#pragma checksum "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "137fbd92af952b2ce0980bd88733c04f9ac285c3"
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using System.Text.Encodings.Web;
    #line default
    #line hidden
    #line 2 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
    using System.Net;
    #line default
    #line hidden
    #line 3 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
    #line default
    #line hidden
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"137fbd92af952b2ce0980bd88733c04f9ac285c3", @"/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"af5bd4e9a828384e3f961598eb372f70f84c35fa", @"/Areas/Archiving/Views/_ViewImports.cshtml")]
    public class Areas_Archiving_Views_DocLinks_LinkDocuments : Microsoft.AspNetCore.Mvc.Razor.RazorPage<DorroRel.Areas.Archiving.ViewModels.Files.Index_ViewModel>
    {
        /// <summary>
        /// Writes the page output in document order, and since nothing is awaited the body runs
        /// synchronously.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\n");
            #line 5 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
Write(Html.Raw(ViewBag.AppMessage));

#line default
#line hidden
            WriteLiteral("\n<table class=\"table table-striped table-hover table-sm\">\n    ");
            WriteLiteral("<tbody>\n");
#line 10 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
             // If FileNames is empty, the table body gets no rows and the footer shows 0.
             foreach (string fileName in Model.FileNames)
            {

#line default
#line hidden
            WriteLiteral("            <tr data-id=\"");
#line 12 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
                    // WebUtility.UrlEncode turns a space into a plus sign, so "my file.pdf"
                    // becomes "my+file.pdf" in data-id.
                    Write(WebUtility.UrlEncode(fileName));

#line default
#line hidden
            WriteLiteral("\">\n                <td><i");
            BeginWriteAttribute("class", " class=\"", 371, "\"", 423, 1);
#line 13 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
// The icon class comes from FileIcons.GetClassNameForFileName, and the false flag marks the value
// as non-literal, so it is HTML-encoded.
WriteAttributeValue("", 379, DorroRel.Areas.Archiving.ViewModels.Files.FileIcons.GetClassNameForFileName(fileName), 379, 44, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral("></i></td>\n                <td><a>");
#line 14 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
                  // Write HTML-encodes the decoded name, so a character such as < in a name shows
                  // as text.
                  Write(WebUtility.UrlDecode(fileName));

#line default
#line hidden
            WriteLiteral("</a></td>\n                <td>\n                    <a title=\"Rename\"><b class=\"fa fa-edit\"></b></a>\n                    <a title=\"Delete\"><b class=\"fa fa-remove\"></b></a>\n                </td>\n            </tr>\n");
#line 19 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
            }

#line default
#line hidden
            WriteLiteral("    ");
            WriteLiteral("</tbody>\n    ");
            WriteLiteral("<tfoot>\n        <tr>\n            <td colspan=\"3\">files found: <b>");
#line 22 "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml"
                                               // The "#,##0" format adds group separators, so 1234
                                               // prints as "1,234" under a culture that uses
                                               // commas, and zero prints as "0".
                                               Write(Model.FileNames.Count().ToString("#,##0"));

#line default
#line hidden
            WriteLiteral("</b></td>\n        </tr>\n    ");
            WriteLiteral("</tfoot>\n");
            WriteLiteral("</table>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The framework sets each RazorInject property from dependency injection, and Html is
        /// typed to the page model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<DorroRel.Areas.Archiving.ViewModels.Files.Index_ViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
