using Microsoft.AspNetCore.Razor.Hosting;

// The views in AspNetCore/ that were compiled by hand, each at the path the view engine finds it by.
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_Archiving_Views_DocLinks_LinkDocuments), "mvc.1.0.view", "/Areas/Archiving/Views/DocLinks/LinkDocuments.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_Billing_Views_InvoiceItems__OnInvoiceList), "mvc.1.0.view", "/Areas/Billing/Views/InvoiceItems/_OnInvoiceList.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_Billing_Views_Invoices__Validated), "mvc.1.0.view", "/Areas/Billing/Views/Invoices/_Validated.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_CRM_Views_PersFlags__List), "mvc.1.0.view", "/Areas/CRM/Views/PersFlags/_List.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_CRM_Views_PersContacts__List), "mvc.1.0.view", "/Areas/CRM/Views/PersContacts/_List.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_CRM_Views_OrgIntegers__List), "mvc.1.0.view", "/Areas/CRM/Views/OrgIntegers/_List.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_CRM_Views_PersStrings__List), "mvc.1.0.view", "/Areas/CRM/Views/PersStrings/_List.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Areas_TimeSheet_Views_Projects__Search), "mvc.1.0.view", "/Areas/TimeSheet/Views/Projects/_Search.cshtml")]
