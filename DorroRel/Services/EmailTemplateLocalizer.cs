using Microsoft.AspNetCore.Http;

namespace DorroRel.Services
{
    public static class EmailTemplateLocalizer
    {
        /// <summary>
        /// scheme://host[:port] followed by the path base, without a trailing slash.
        /// </summary>
        public static string GetApplicationRootURL(HttpContext context)
        {
            return context.Request.Scheme + "://" + context.Request.Host.Value + context.Request.PathBase.Value;
        }
    }
}
