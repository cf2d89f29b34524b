/*
 * Renders an invoice's items as an HTML table, with VAT worked out for each item and the sums
 * shown in a footer row. ExecuteAsync writes ViewBag.AppMessage, then opens a table tagged with
 * the invoice status. It then writes one row per entry in Model.InvoiceItems while adding to local
 * decimal totals, and ends with a footer that shows those totals. Number formats are read from
 * App.Settings. The properties marked RazorInject, Html among them, are filled in by the framework
 * before ExecuteAsync runs.
 */
#pragma warning disable 1591

namespace AspNetCore
{
    #line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"f8353446f57379f491b9746da65a8412973b9b31", @"/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"ca7dd7081043fc22a2554af56ee2e2a4b16fc2bc", @"/Areas/Billing/Views/_ViewImports.cshtml")]
    #nullable restore
    public class Areas_Billing_Views_InvoiceItems__OnInvoiceList : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::DorroRel.Areas.Billing.ViewModels.InvoiceItems.Index_ViewModel>
    #nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Works in one pass: the totals are only complete once the item loop ends, so the footer
        /// must be written after it. The method awaits nothing, which is why warning 1998 is turned
        /// off around it.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#line 26 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"

    // One-based row number shown in the first column; it is increased before each row is written.
    int ItemCount = 0;
    // Unit prices use the units format; line totals, VAT and every footer figure use the totals
    // format.
    string FormatPriceUnits = global::DorroRel.App.Settings["Sales.Decimal-Format-Units"];
    string FormatPriceTotals = global::DorroRel.App.Settings["Sales.Decimal-Format-Totals"];
    decimal InvoiceTotalVAT = 0;
    decimal InvoiceTotalPrice = 0;
    decimal InvoiceTotalDue = 0;


#line default
#line hidden
            // Html.Raw writes the message without HTML encoding, so any markup it holds reaches
            // the page as is.
            Write(Html.Raw(ViewBag.AppMessage));
            WriteLiteral(@"
<table class=""table table-hover table-striped table-responsive-md"" data-invoice-status=""");
#nullable restore
#line 36 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
       Write(Model.Invoice.Status);

#line default
#line hidden
#nullable disable
            WriteLiteral(@""">
	<thead>
		<tr>
			<th>Itm</th>
			<th>Item name</th>
			<th title=""Unit measure"">U.M.</th>
			<th title=""Quantity"">Qty</th>
			<th>Unit price</th>
			<th>Total</th>
			<th title=""VAT amount per item"">VAT</th>
			<th><span>&times;</span></th>
		</tr>
	</thead>
	<tbody>
");
#nullable restore
#line 52 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
     // An empty item list gives a table with no body rows and a footer where every total is zero.
     foreach (var item in Model.InvoiceItems)
	{
		ItemCount++;
		// Division is on decimals and is not rounded; rounding happens only when a value is
		// formatted. Example: TotalPrice 200 and VATpercentage 19 give itemVAT 38. That adds 200
		// to the price total, 38 to the VAT total and 238 to the amount due.
		decimal itemVAT = item.TotalPrice * Model.Invoice.VATpercentage / 100;
		InvoiceTotalVAT += itemVAT;
		InvoiceTotalPrice += item.TotalPrice;
		InvoiceTotalDue += itemVAT + item.TotalPrice;

#line default
#line hidden
#nullable disable
            WriteLiteral("\t\t\t<tr data-record=\"");
#nullable restore
#line 60 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
                 // The item's ID goes into data-record, which ties each row to its record.
                 Write(item.ID);

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\n\t\t\t\t<td>");
#nullable restore
#line 61 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(ItemCount);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td><a>");
#nullable restore
#line 62 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
                     Write(item.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral("</a></td>\n\t\t\t\t<td>");
#nullable restore
#line 63 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(item.UnitMeasure);

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td>");
#nullable restore
#line 64 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               // Quantity gets thousand separators and no decimal places, so 1234 shows as "1,234"
               // under an English-style culture.
               Write(item.Quantity.ToString("#,##0"));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td>");
#nullable restore
#line 65 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(item.UnitPrice.ToString(FormatPriceUnits));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td>");
#nullable restore
#line 66 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(item.TotalPrice.ToString(FormatPriceTotals));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td>");
#nullable restore
#line 67 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(itemVAT.ToString(FormatPriceTotals));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t\t<td><a>&times;</a></td>\n\t\t\t</tr>\n");
#nullable restore
#line 69 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
    }

#line default
#line hidden
#nullable disable
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr data-value=\"");
#nullable restore
#line 72 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
              // The unformatted amount due goes in data-value, and data-value-formatted holds the
              // same sum in the totals format.
              Write(InvoiceTotalDue);

#line default
#line hidden
#nullable disable
            WriteLiteral("\" data-value-formatted=\"");
#nullable restore
#line 72 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
                                                       Write(InvoiceTotalDue.ToString(FormatPriceTotals));

#line default
#line hidden
#nullable disable
            // The colspan of 5 covers the Itm to Unit price columns, which puts the two sums under
            // Total and VAT.
            WriteLiteral("\">\n            <td colspan=\"5\">SUB-TOTALS</td>\n\t\t\t<td>");
#nullable restore
#line 74 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(InvoiceTotalPrice.ToString(FormatPriceTotals));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t<td>");
#nullable restore
#line 75 "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml"
               Write(InvoiceTotalVAT.ToString(FormatPriceTotals));

#line default
#line hidden
#nullable disable
            WriteLiteral("</td>\n\t\t\t<td></td>\n\t\t</tr>\n\t</tfoot>\n</table>\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are filled in when the page is activated, so they can be used inside
        /// ExecuteAsync.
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::DorroRel.Areas.Billing.ViewModels.InvoiceItems.Index_ViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
