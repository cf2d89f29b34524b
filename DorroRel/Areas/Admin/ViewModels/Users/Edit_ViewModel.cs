/*
 * Edit form model that pairs one user account with flags for sending a confirmation or a
 * notification.
 */
using DorroRel.Security;

namespace DorroRel.Areas.Admin.ViewModels.Users
{
  public class Edit_ViewModel
  {
    public ApplicationUser UserAccount { get; set; }
    public bool SendConfirmation { get; set; }
    public bool SendNotification { get; set; }
  }
}
