/*
 * Renders the admin area's start page, reachable only by users in the Application Administrator
 * role.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;

namespace DorroRel.Areas.Admin.Controllers
{
    [Area("Admin")]
    [Authorize(Roles = "Application Administrator")]
    public class HomeController : Controller
    {
        public ViewResult Index()
        {
            return View();
            
        }
    }
}
