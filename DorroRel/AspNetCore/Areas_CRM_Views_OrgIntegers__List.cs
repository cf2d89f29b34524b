/*
 * Renders a list of OrgIntegerModel records as an HTML fragment. It writes ViewBag.AppMessage
 * first, then a four-column table with one row per record, then a footer button that opens an
 * editing modal. The framework fills the RazorInject properties before ExecuteAsync runs, and the
 * Html helper they supply is used for the message.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 1 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
    using DorroRel.Areas.CRM.Models;

    #line default
    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"db0d17109baed66c7e26cd476f46dee12d282dd6", @"/Areas/CRM/Views/OrgIntegers/_List.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"c99f44bcfb657ea91f2fd9f2cf185baf36a991cf", @"/Areas/CRM/Views/_ViewImports.cshtml")]
    public class Areas_CRM_Views_OrgIntegers__List : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<OrgIntegerModel>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole fragment in one pass with no awaits, which is why warning 1998 is
        /// switched off around it.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\n");
            #line 1 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
            // Html.Raw skips HTML encoding, so any markup held in AppMessage reaches the page
            // unchanged.
            Write(Html.Raw(ViewBag.AppMessage));

            #line default
            #line hidden
            WriteLiteral("\n<table class=\"table table-hover table-sm\">\n\t<thead>\n\t\t<tr>\n\t\t\t<th colspan=\"4\">Figure attributes</th>\n\t\t</tr>\n\t</thead>\n\t<tbody>\n");
            #line 8 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
            // An empty list yields an empty tbody with the header and footer still present; a null
            // Model throws NullReferenceException here.
            foreach (OrgIntegerModel record in Model)
            {

            #line default
            #line hidden
            WriteLiteral("\t\t\t<tr data-record=\"");
            #line 10 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
                       // Write HTML-encodes the value, and the record ID and FieldID end up in
                       // data attributes on the row rather than in visible cells.
                       Write(record.ID);

            #line default
            #line hidden
            WriteLiteral("\" data-type=\"");
            #line 10 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
                                   Write(record.FieldID);

            #line default
            #line hidden
            WriteLiteral("\">\n\t\t\t\t<td>");
            #line 11 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
                   Write(record.Category);

            #line default
            #line hidden
            WriteLiteral("</td>\n\t\t\t\t<td><a>");
            #line 12 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
                     Write(record.Name);

            #line default
            #line hidden
            WriteLiteral("</a></td>\n\t\t\t\t<td><b>");
            #line 13 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
                    // Formats with group separators and no decimals in the current culture, so
                    // 1234567 becomes "1,234,567" and -1500 becomes "-1,500" under en-US; any
                    // fraction is rounded away.
                    Write(record.Value.ToString("#,##0"));

            #line default
            #line hidden
            // The × link has no href, and it makes the fourth cell so every row matches the
            // colspan of 4 used in the header and footer.
            WriteLiteral("</b></td>\n\t\t\t\t<td><a>&times;</a></td>\n\t\t\t</tr>\n");
            #line 15 "/Areas/CRM/Views/OrgIntegers/_List.cshtml"
			}

            #line default
            #line hidden
            // The Bootstrap data-toggle and data-target attributes make the button open the
            // element whose id is ModalEditInteger.
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr>\n\t\t\t<td colspan=\"4\"><button type=\"button\" class=\"btn btn-light btn-sm\" data-toggle=\"modal\" data-target=\"#ModalEditInteger\">Add new</button></td>\n\t\t</tr>\n\t</tfoot>\n</table>\n\n\n\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Of these injected helpers, only Html is used by ExecuteAsync.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<OrgIntegerModel>> Html { get; private set; }
    }
}
#pragma warning restore 1591
