/*
 * Renders a list of projects as an HTML table with one row per project and a footer showing the
 * record count. ExecuteAsync writes a message from ViewBag first, then the table header, a row for
 * each model entry, and a footer with two buttons and the total. The rows use the injected Html
 * helper for raw output and date formatting. The RazorInject properties must be set before
 * ExecuteAsync runs.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "/Areas/TimeSheet/Views/_ViewImports.cshtml"

#line default
#line hidden
#line 2 "/Areas/TimeSheet/Views/_ViewImports.cshtml"
using System.Security.Claims;

#line default
#line hidden
#line 3 "/Areas/TimeSheet/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#line 4 "/Areas/TimeSheet/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Http.Features;

#line default
#line hidden
#line 5 "/Areas/TimeSheet/Views/_ViewImports.cshtml"
using DorroRel;

#line default
#line hidden
    using Microsoft.AspNetCore.Mvc.Razor.Internal;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"3366584cd160f41f7adae64066e92bb655a24d28", @"/Areas/TimeSheet/Views/Projects/_Search.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"25e479a3a38686f1e7e2b96b75a6c176317429bc", @"/Areas/TimeSheet/Views/_ViewImports.cshtml")]
    public class Areas_TimeSheet_Views_Projects__Search : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<DorroRel.Areas.TimeSheet.Models.ProjectModel>>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 1 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
// Html.Raw skips HTML encoding, so any markup in ViewBag.AppMessage goes into the page as is,
// ahead of the table.
Write(Html.Raw(ViewBag.AppMessage));

#line default
#line hidden
            WriteLiteral("\n<table class=\"table table-hover table-striped table-responsive-md\">\n\t<thead>\n\t\t<tr>\n\t\t\t<th>Project name</th>\n\t\t\t<th>Customer</th>\n\t\t\t<th>Time-frame</th>\n\t\t\t<th>Status</th>\n\t\t</tr>\n\t</thead>\n\t<tbody>\n");
#line 14 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
		 // Rows follow list order. An empty list gives an empty tbody, but the footer still
		 // renders and shows a count of 0. A null Model throws here.
		 foreach (var project in Model)
		{

#line default
#line hidden
            // Each row's data-id attribute holds the project ID, and Write HTML-encodes it.
            WriteLiteral("\t\t\t<tr data-id=\"");
#line 16 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
									Write(project.ID);

#line default
#line hidden
            WriteLiteral("\">\n\t\t\t\t<td><a>");
#line 17 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
						Write(project.Title);

#line default
#line hidden
            WriteLiteral("</a></td>\n\t\t\t\t<td>\n");
#line 19 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
					 // OrganizationID takes priority. A project with both IDs set gets only a
					 // data-orgs link. One with only PersonID gets a data-pers link. One with
					 // neither gets CustomerName as plain text with no link.
					 if (project.OrganizationID.HasValue)
					{

#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t<a data-orgs=\"");
#line 20 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
												 Write(project.OrganizationID);

#line default
#line hidden
            WriteLiteral("\">");
#line 20 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
																				Write(project.CustomerName);

#line default
#line hidden
            WriteLiteral("</a>\n");
#line 21 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
					}
					else if (project.PersonID.HasValue)
					{

#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t\t<a data-pers=\"");
#line 23 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
												Write(project.PersonID);

#line default
#line hidden
            WriteLiteral("\">");
#line 23 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
																			 Write(project.CustomerName);

#line default
#line hidden
            WriteLiteral("</a>\n");
#line 24 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
					}
					else
					{

#line default
#line hidden
#line 26 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
				   Write(project.CustomerName);

#line default
#line hidden
#line 26 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
											  
					}

#line default
#line hidden
            WriteLiteral("\t\t\t\t</td>\n\t\t\t\t<td>");
#line 28 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
						  // Both ends use the pattern yyyy-MM-dd, a four-digit year then two-digit
						  // month and day, and are joined by the literal " to ".
						  Write(Html.FormatValue(project.ScheduledStart, "{0:yyyy-MM-dd}"));

#line default
#line hidden
            WriteLiteral(" to ");
#line 28 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
																												Write(Html.FormatValue(project.ScheduledEnd, "{0:yyyy-MM-dd}"));

#line default
#line hidden
            WriteLiteral("</td>\n\t\t\t\t<td");
            // The value of Status becomes the cell's class and is also written as its text, so the
            // status text can select a CSS style.
            BeginWriteAttribute("class", " class=\"", 843, "\"", 866, 1);
#line 29 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
WriteAttributeValue("", 851, project.Status, 851, 15, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">");
#line 29 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
													   Write(project.Status);

#line default
#line hidden
            WriteLiteral("</td>\n\t\t\t</tr>\n");
#line 31 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
		}

#line default
#line hidden
            // The two footer buttons run the client-side functions MyPage.Export and
            // MyPage.DirectLink when clicked. The first cell spans one column and the count cell
            // spans the other three.
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr>\n\t\t\t<td colspan=\"1\">\n\t\t\t\t<button type=\"button\" class=\"btn btn-sm btn-default\" onclick=\"MyPage.Export()\" title=\"Export from database to Excel file\"><b class=\"fa fa-file-excel-o\"></b></button>\n\t\t\t\t<button type=\"button\" class=\"btn btn-sm btn-default\" onclick=\"MyPage.DirectLink()\" title=\"Direct link to this search result\" id=\"btnDirectLink\"><b class=\"fa fa-link\"></b></button>\n\t\t\t</td>\n\t\t\t<td colspan=\"3\">records found: <b>");
#line 37 "/Areas/TimeSheet/Views/Projects/_Search.cshtml"
												// "#,##0" adds group separators and keeps at least
												// one digit: 1234 prints as "1,234" under a culture
												// that groups with commas, and 0 prints as "0".
												Write(Model.Count.ToString("#,##0"));

#line default
#line hidden
            WriteLiteral("</b></td>\n\t\t</tr>\n\t</tfoot>\n</table>\n\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are filled when the page is activated, before rendering. Html is typed
        /// to the same List&lt;ProjectModel&gt; as Model.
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
        public IHtmlHelper<List<DorroRel.Areas.TimeSheet.Models.ProjectModel>> Html { get; private set; }
    }
}
#pragma warning restore 1591
