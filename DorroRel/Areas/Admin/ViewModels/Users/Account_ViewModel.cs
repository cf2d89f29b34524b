/*
 * Carries one user account to an admin view, with a suggested password and flags for sending a
 * confirmation or a notification.
 */
using DorroRel.Security;

namespace DorroRel.Areas.Admin.ViewModels.Users
{
  public class Account_ViewModel
  {
    public ApplicationUser UserAccount { get; set; }
    public string SuggestedPassword { get; set; }
    public bool SendConfirmation { get; set; }
    public bool SendNotification { get; set; }
  }
}
