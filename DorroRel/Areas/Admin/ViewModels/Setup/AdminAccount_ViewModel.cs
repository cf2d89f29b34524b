/*
 * Form model for the setup administrator account: current administrators, a password entered
 * twice, an email address, a suggested password and a reminder flag.
 */
using DorroRel.Security;
using System.Collections.Generic;

namespace DorroRel.Areas.Admin.ViewModels.Setup
{
  public class AdminAccount_ViewModel
  {
    public IList<ApplicationUser> Administrators { get; set; }
    public string Password { get; set; }
    public string PasswordConfirm { get; set; }
    public string EmailAddress { get; set; }
    public string SuggestedPassword { get; set; }
    public bool SendReminder { get; set; }
  }
}
