/*
 * Renders a list of invoices as an HTML table with one row per invoice and a footer giving the row
 * count and the sum of the amounts due. ExecuteAsync writes the header, then for each invoice adds
 * its TotalDue to a running total before WriteInvoiceRow emits the row. WriteInvoiceRow calls
 * WriteCustomer to fill the customer cell.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorroRel.Areas.Billing.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Razor.Internal;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace AspNetCore
{
    public class Areas_Billing_Views_Invoices__Validated : RazorPage<List<InvoiceModel>>
    {
        [RazorInject]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [RazorInject]
        public IUrlHelper Url { get; private set; }

        [RazorInject]
        public IViewComponentHelper Component { get; private set; }

        [RazorInject]
        public IJsonHelper Json { get; private set; }

        [RazorInject]
        public IHtmlHelper<List<InvoiceModel>> Html { get; private set; }

        public override async Task ExecuteAsync()
        {
            // Starts at zero, so an empty model still renders the footer, showing 0 records and
            // 0.00.
            decimal InvoicesTotalDue = default(decimal);
            WriteLiteral("<table class=\"table table-striped table-hover table-responsive-md\">\n\t<thead>\n\t\t<tr>\n            <th>Accounting ID / Issue date</th>\n\t\t\t<th>Customer name</th>\n\t\t\t<th colspan=\"2\">Total due</th>\n\t\t</tr>\n\t</thead>\n\t<tbody>\n");
            foreach (var invoice in Model)
            {
                // Adds amounts as they are, whatever each invoice's own Currency is.
                InvoicesTotalDue += invoice.TotalDue;
                WriteInvoiceRow(invoice);
            }
            WriteLiteral("\t</tbody>\n\t<tfoot>\n\t\t<tr>\n\t\t\t<td colspan=\"2\">records found: <b>");
            Write(Model.Count);
            WriteLiteral("</b></td>\n\t\t\t<td colspan=\"1\">Total due: <b>");
            // Gives two decimals with group separators, e.g. 1234567.891 becomes "1,234,567.89";
            // the separator characters follow the current culture.
            Write(InvoicesTotalDue.ToString("#,##0.00"));
            WriteLiteral("</b> ");
            Write(ViewBag.Currency);
            WriteLiteral("</td>\n\t\t</tr>\n\t</tfoot>\n</table>\n\n\n\n");
        }

        private void WriteInvoiceRow(InvoiceModel invoice)
        {
            WriteLiteral("\t\t\t<tr data-record=\"");
            // The invoice ID goes into a data attribute so each row can be found by its record.
            Write(invoice.ID);
            WriteLiteral("\">\n\t\t\t\t<td><a>");
            // A null, empty or whitespace-only accounting ID is shown as a fixed placeholder.
            Write(string.IsNullOrWhiteSpace(invoice.AccountingID) ? "[ID NOT SET]" : invoice.AccountingID);
            WriteLiteral(" / ");
            Write(Html.FormatValue(invoice.IssueDate, "{0:yyyy-MM-dd}"));
            WriteLiteral("</a></td>\n\t\t\t\t<td>\n");
            WriteCustomer(invoice);
            WriteLiteral("\t\t\t\t</td>\n\t\t\t\t<td><b>");
            Write(Html.FormatValue(invoice.TotalDue, "{0:#,##0.00}"));
            WriteLiteral("</b> ");
            Write(invoice.Currency);
            WriteLiteral("</td>\n\t\t\t</tr>\n");
        }

        private void WriteCustomer(InvoiceModel invoice)
        {
            // The organization ID is checked first, so an invoice with both IDs links only to the
            // organization. With neither ID set, the name is written without a link.
            if (invoice.OrganizationID != null)
            {
                WriteLiteral("\t\t\t\t\t\t<a data-value=\"OrgsID=");
                Write(invoice.OrganizationID);
                WriteLiteral("\">");
                // Write HTML-encodes the customer name before it goes into the markup.
                Write(invoice.CustomerName);
                WriteLiteral("</a>\n");
            }
            else if (invoice.PersonID != null)
            {
                WriteLiteral("\t\t\t\t\t\t\t<a data-value=\"PersID=");
                Write(invoice.PersonID);
                WriteLiteral("\">");
                Write(invoice.CustomerName);
                WriteLiteral("</a>\n");
            }
            else
            {
                Write(invoice.CustomerName);
            }
        }
    }
}
