/*
 * Renders a list of person contact entries as an HTML table fragment, with one row per
 * PersContactModel and an "Add new" footer button. ExecuteAsync first writes any
 * ViewBag.AppMessage, then loops over the model. For each entry it picks an icon and a colour
 * class from the entry's Type and Status, and writes the row. Three local variables carry that
 * choice from the switches into the row markup, so they hold whatever the last matching case set.
 * The Url, Html and other helper properties are filled in by the framework before ExecuteAsync
 * runs.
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
#line 1 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using DorroRel;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using DorroRel.Services;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using DorroRel.Controllers;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using DorroRel.Data;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using DorroRel.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using System.Security.Claims;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Filters;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using Microsoft.Extensions.Options;

#line default
#line hidden
#nullable disable
#nullable restore
#line 17 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using Microsoft.Extensions.Configuration;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using System.ComponentModel.DataAnnotations;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 20 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 21 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 22 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using System.Text.Encodings.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 23 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\_ViewImports.cshtml"
using System.Threading.Tasks;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Each attribute pairs a view path with its SHA1 checksum, one for the list view and one for
    /// the shared imports.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"71d311e0ce67d2eac1b688a4262f44c14fcbc714", @"/Areas/CRM/Views/PersContacts/_List.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"c99f44bcfb657ea91f2fd9f2cf185baf36a991cf", @"/Areas/CRM/Views/_ViewImports.cshtml")]
    public class Areas_CRM_Views_PersContacts__List : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<List<DorroRel.Areas.CRM.Models.PersContactModel>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Builds the whole fragment synchronously through Write and WriteLiteral calls; the
        /// suppressed warning 1998 covers this async method having no await.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\n");
#nullable restore
#line 1 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
  
	// These values are declared once, outside the loop, so a row whose Type or Status matches no
	// case reuses the previous row's value. The first row would fall back to these defaults, e.g.
	// "headphones".
	string icon = "headphones";
	string statusExplain = string.Empty;
	// Default colour class; with no matching Status on the first row the link gets "success".
	string colorCodeClass = "success";

#line default
#line hidden
#nullable disable
            WriteLiteral("\n");
            // Html.Raw writes the message exactly as given, without HTML encoding, so any markup
            // it holds is emitted as markup; a null ViewBag entry writes nothing.
            Write(Html.Raw(ViewBag.AppMessage));
            // Opens the table and a single three-column header cell; rows follow inside tbody.
            WriteLiteral("\n<table class=\"table table-hover table-sm\">\n\t<thead>\n\t\t<tr>\n\t\t\t<th colspan=\"3\">Contact details</th>\n\t\t</tr>\n\t</thead>\n\t<tbody>\n");
#nullable restore
#line 124 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
     // Model must be non-null, because foreach over a null list throws. An empty list renders just
     // the header, an empty body and the footer.
     foreach (var contactDetail in Model)
	{
		// Maps the contact's Type to Font Awesome class names that are placed on the first cell's
		// link; only the listed enum members change the icon.
		switch (contactDetail.Type)
		{
			case DorroRel.Areas.CRM.Models.ContactType.Chat:
				icon = "fa fa-comments";
                break;
			case DorroRel.Areas.CRM.Models.ContactType.Email:
				icon = "fa fa-envelope";
                break;
			case DorroRel.Areas.CRM.Models.ContactType.Fax:
				icon = "fa fa-fax";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.Mobile:
				icon = "fa fa-mobile";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.Other:
				icon = "fa fa-pencil";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.Phone:
				icon = "fa fa-phone";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.Residence:
				icon = "fa fa-home";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.SkypeAlias:
				icon = "fa fa-fax";
				break;
			case DorroRel.Areas.CRM.Models.ContactType.WebPage:
				icon = "fa fa-globe";
				break;
		}

		// 2nd level by Status
		switch (contactDetail.Status)
		{
			// Maps Status to a Bootstrap-style context word, used as an extra class beside the
			// icon. Confirmed gives "success"; HavingProblems and ToBeChanged give "warning";
			// Incomplete, Invalid and NonExisting give "danger"; Unconfirmed gives "info".
			case DorroRel.Areas.CRM.Models.ContactStatus.Confirmed:
				colorCodeClass = "success";
				statusExplain = "Confirmed";
                break;
			case DorroRel.Areas.CRM.Models.ContactStatus.HavingProblems:
				colorCodeClass = "warning";
				statusExplain = "Having-problems";
                break;
			case DorroRel.Areas.CRM.Models.ContactStatus.Incomplete:
				colorCodeClass = "danger";
				statusExplain = "Incomplete";
				break;
			case DorroRel.Areas.CRM.Models.ContactStatus.Invalid:
				colorCodeClass = "danger";
				statusExplain = "Invalid";
				break;
			case DorroRel.Areas.CRM.Models.ContactStatus.NonExisting:
				colorCodeClass = "danger";
				statusExplain = "Non-existing";
				break;
			case DorroRel.Areas.CRM.Models.ContactStatus.ToBeChanged:
				colorCodeClass = "warning";
				statusExplain = "To-be-changed";
				break;
			case DorroRel.Areas.CRM.Models.ContactStatus.Unconfirmed:
				colorCodeClass = "info";
				statusExplain = "Unconfirmed";
				break;
		}
#line default
#line hidden
#nullable disable
            // The row carries the record ID and the Type's enum name as data attributes; Write
            // HTML-encodes both values.
            WriteLiteral("\t\t\t<tr data-record=\"");
#nullable restore
#line 199 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
                      Write(contactDetail.ID);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" data-type=\"");
#nullable restore
#line 199 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
                                                 Write(contactDetail.Type);

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\n\t\t\t\t<td data-comment=\"");
#nullable restore
#line 200 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
                              // The contact's comment text is stored, HTML-encoded, in a data
                              // attribute rather than shown as cell text.
                              Write(contactDetail.Comments);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"><a");
            // The class attribute is assembled from two values, as the count 2 says. The second
            // has a space prefix, so a Phone entry with Confirmed status yields class="fa fa-phone
            // success".
            BeginWriteAttribute("class", " class=\"", 1768, "\"", 1797, 2);
#nullable restore
#line 200 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
WriteAttributeValue("", 1776, icon, 1776, 5, false);

#line default
#line hidden
#nullable disable
#nullable restore
#line 200 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
WriteAttributeValue(" ", 1781, colorCodeClass, 1782, 15, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></a></td>\n\t\t\t\t<td");
            // The title shows Status as written by Write, i.e. the enum member's name such as
            // "HavingProblems", not the hyphenated text chosen in the switch.
            BeginWriteAttribute("title", " title=\"", 1816, "\"", 1845, 1);
#nullable restore
#line 201 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
WriteAttributeValue("", 1824, contactDetail.Status, 1824, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><span>");
#nullable restore
#line 201 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
                                                           // The contact value itself (number, address, alias
                                                           // and so on) is the visible, HTML-encoded cell text.
                                                           Write(contactDetail.Contact);

#line default
#line hidden
#nullable disable
            // Closes the row with a third cell holding a bare × link; it has no href or handler
            // here.
            WriteLiteral("</span></td>\n\t\t\t\t<td><a>&times;</a></td>\n\t\t\t</tr>\n");
#nullable restore
#line 203 "C:\Draritec\GitHub\DorroRel\DorroRel\Areas\CRM\Views\PersContacts\_List.cshtml"
	}

#line default
#line hidden
#nullable disable
            // Closes the table. The footer button opens the element with id ModalEditContact
            // through Bootstrap's data-toggle="modal" and data-target, so that modal must exist on
            // the host page.
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr>\n\t\t\t<td colspan=\"3\"><button type=\"button\" class=\"btn btn-light btn-sm\" data-toggle=\"modal\" data-target=\"#ModalEditContact\">Add new</button></td>\n\t\t</tr>\n\t</tfoot>\n</table>\n\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are assigned by the framework when the page is activated;
        /// the private setters keep other code from replacing them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Typed to the same list model as the page; ExecuteAsync uses it only for Html.Raw on the
        /// app message.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<List<DorroRel.Areas.CRM.Models.PersContactModel>> Html { get; private set; }
    }
}
#pragma warning restore 1591
