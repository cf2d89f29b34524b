/*
 * Renders a list of flags as an HTML table from a List of PersFlagModel. ExecuteAsync writes, in a
 * fixed order, an optional message from ViewBag, the table header, one row per flag, and a footer
 * with an Add new button. The Html helper and the other RazorInject properties are set by the
 * framework before ExecuteAsync runs.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "/Areas/CRM/Views/PersFlags/_List.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden
#nullable disable
#nullable restore
#line 1 "/Areas/CRM/Views/_ViewImports.cshtml"
using DorroRel.Areas.CRM;

#line default
#line hidden
#nullable disable
#nullable restore
#line 1 "/Areas/CRM/Views/_ViewImports.cshtml"
using DorroRel.Areas.CRM.Models;

#line default
#line hidden
#nullable disable
    using Microsoft.AspNetCore.Mvc.Razor;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"0a9bc6cc0bb67a0168dfcd3c85b7e552d9b4b3a9", @"/Areas/CRM/Views/PersFlags/_List.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"c99f44bcfb657ea91f2fd9f2cf185baf36a991cf", @"/Areas/CRM/Views/_ViewImports.cshtml")]
    public class Areas_CRM_Views_PersFlags__List : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<DorroRel.Areas.CRM.Models.PersFlagModel>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Declared async to fit the page contract while containing no await, which is why warning
        /// 1998 is switched off around it.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\n");
#nullable restore
#line 3 "/Areas/CRM/Views/PersFlags/_List.cshtml"
// Html.Raw writes ViewBag.AppMessage without HTML encoding, so any markup in it reaches the page
// as-is; when the message is null, nothing is written.
Write(Html.Raw(ViewBag.AppMessage));

#line default
#line hidden
#nullable disable
            WriteLiteral("\n<table class=\"table table-hover table-sm\">\n\t<thead>\n\t\t<tr>\n\t\t\t<th colspan=\"3\">Flags</th>\n\t\t</tr>\n\t</thead>\n\t<tbody>\n");
#nullable restore
#line 12 "/Areas/CRM/Views/PersFlags/_List.cshtml"
         // An empty Model gives a table with header and footer but no body rows; a null Model
         // throws NullReferenceException here, after the header has already been written.
         foreach (var flag in Model)
        {

#line default
#line hidden
#nullable disable
            // Each row carries the flag's ID and FieldID as data-record and data-type attributes;
            // Write HTML-encodes both values.
            WriteLiteral("\t\t\t<tr data-record=\"");
#nullable restore
#line 14 "/Areas/CRM/Views/PersFlags/_List.cshtml"
Write(flag.ID);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" data-type=\"");
#nullable restore
#line 14 "/Areas/CRM/Views/PersFlags/_List.cshtml"
Write(flag.FieldID);

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\n\t\t\t\t<td>");
#nullable restore
#line 15 "/Areas/CRM/Views/PersFlags/_List.cshtml"
Write(flag.Category);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td");
            // The flag's Comments go into the title attribute of the name cell, which shows them
            // as a hover tooltip.
            BeginWriteAttribute("title", " title=\"", 309, "\"", 331, 1);
#nullable restore
#line 16 "/Areas/CRM/Views/PersFlags/_List.cshtml"
WriteAttributeValue("", 317, flag.Comments, 317, 14, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><a>");
#nullable restore
#line 16 "/Areas/CRM/Views/PersFlags/_List.cshtml"
                                                                           Write(flag.Name);

#line default
#line hidden
#nullable disable
            // The last cell shows a times sign inside an anchor without an href, so it has no link
            // of its own.
            WriteLiteral("</a></td>\n\t\t\t\t<td><a>&times;</a></td>\n\t\t\t</tr>\n");
#nullable restore
#line 18 "/Areas/CRM/Views/PersFlags/_List.cshtml"
        }

#line default
#line hidden
#nullable disable
            // The footer button opens the element with id ModalEditFlag through Bootstrap's
            // data-toggle, so the hosting page must contain that element.
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr>\n\t\t\t<td colspan=\"3\"><button type=\"button\" class=\"btn btn-light btn-sm\" data-toggle=\"modal\" data-target=\"#ModalEditFlag\">Add new</button></td>\n\t\t</tr>\n\t</tfoot>\n</table>\n\n\n");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// The helper is typed to the same List of PersFlagModel as the page model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<List<DorroRel.Areas.CRM.Models.PersFlagModel>> Html { get; private set; }
    }
}
#pragma warning restore 1591
