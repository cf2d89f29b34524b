#pragma warning disable 1591

namespace AspNetCore {
    #line hidden
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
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
}
#pragma warning restore 1591
