/*
 * Input for adding a user: the account, a password and its confirmation, a suggested password,
 * confirmation and notification flags, and a list of role names.
 */
using System.Collections.Generic;
using DorroRel.Security;

namespace DorroRel.Areas.Admin.ViewModels.Users
{
  public class Add_ViewModel
  {
    public ApplicationUser UserAccount { get; set; }
    public string Password { get; set; }
    public string PasswordConfirm { get; set; }
    public string SuggestedPassword { get; set; }
    public bool SendConfirmation { get; set; }
    public bool SendNotification { get; set; }
    public List<string> Roles { get; set; }
  }
}
