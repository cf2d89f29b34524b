/*
 * Holds the user accounts shown on the admin users index page.
 */
using DorroRel.Security;
using System.Collections.Generic;

namespace DorroRel.Areas.Admin.ViewModels.Users
{
  public class Index_ViewModel
  { 
    public List<ApplicationUser> UserAccounts { get; set; }
  }
}
