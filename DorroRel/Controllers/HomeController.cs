/*
 * Renders the default view for Index and passes it no model.
 */
using Microsoft.AspNetCore.Mvc;

namespace DorroRel.Controllers
{
    public class HomeController : Controller
    {
        public ViewResult Index()
        {
            return View();
        }
    }
}
