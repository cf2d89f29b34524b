/*
 * Names one role together with the user accounts in it, for a role page.
 */
using DorroRel.Security;
using System.Collections.Generic;

namespace DorroRel.Areas.Admin.ViewModels.Users
{
  public class Role_ViewModel
  { 
    public string RoleName { get; set; }
    public List<ApplicationUser> UserAccountsInRole { get; set; }
  }
}
