/*
 * Administrators use these actions to list, add and edit user accounts, reset their passwords, and
 * see who holds a role. Roles are kept as role claims on the account, not as Identity roles:
 * GetRolesAsync reads them from the claims, and SetRolesAsync rewrites them to match the chosen
 * subset of RoleNames. Each successful Add, Edit or Account post saves through UserManager first,
 * then updates roles where relevant, then calls SendEmailsAsync. SendEmailsAsync appends any
 * sending errors to the same AppMessage, which TempData carries across the redirect to Index. A
 * failed post shows its form again with the collected messages in ViewBag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using DorroRel.Areas.Admin.ViewModels.Users;
using DorroRel.Security;
using DorroRel.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;

namespace DorroRel.Areas.Admin.Controllers
{
    /// <summary>
    /// User accounts; roles are role claims, as Setup stores them.
    /// </summary>
    [Area("Admin")]
    [Authorize(Roles = "Application Administrator")]
    public class UsersController : Controller
    {
        /// <summary>
        /// These are the only role values SetRolesAsync will store; any other posted role is
        /// dropped by the intersection there. The Authorize attribute above compares against the
        /// first entry's exact text.
        /// </summary>
        public static readonly string[] RoleNames = { "Application Administrator", "Finance User" };

        private readonly UserManager<ApplicationUser> _usersManager;
        private readonly IEmailSender _emailSender;

        public UsersController(UserManager<ApplicationUser> usersManager, IEmailSender emailSender)
        {
            _usersManager = usersManager;
            _emailSender = emailSender;
        }

        public ViewResult Index()
        {
            Index_ViewModel viewModel = new Index_ViewModel();
            // ToList loads every account into memory, ordered by user name.
            viewModel.UserAccounts = _usersManager.Users.OrderBy(u => u.UserName).ToList();
            return View(viewModel);
        }

        [HttpGet]
        public ViewResult Add()
        {
            Add_ViewModel viewModel = new Add_ViewModel();
            viewModel.UserAccount = new ApplicationUser();
            viewModel.Roles = new List<string>();
            // The suggested password is only shown on the form; the posted Password field is what
            // gets stored.
            viewModel.SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);
            return View(viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Add(Add_ViewModel viewModel)
        {
            var msg = new AppMessage();
            // Roles becomes an empty list when null, so the later steps and the redisplayed form
            // always have a list.
            viewModel.Roles = viewModel.Roles ?? new List<string>();
            // The password checks and the e-mail check both run, so one post can report several
            // problems; a missing password skips the match check.
            if (string.IsNullOrEmpty(viewModel.Password))
                msg.AppendMessage("You must provide a password.");
            else if (viewModel.Password != viewModel.PasswordConfirm)
                msg.AppendMessage("Please check your password input. The two passwords don't match.");
            if (string.IsNullOrEmpty(viewModel.UserAccount.Email) || !EmailAddressValidator.IsValidEmailAddress(viewModel.UserAccount.Email))
                msg.AppendMessage("The e-mail address is missing or invalid.");

            if (msg.Count == 0)
            {
                // Only a fully valid form gets here, and the new account copies just these four
                // fields; other posted UserAccount properties are not stored.
                ApplicationUser user = new ApplicationUser
                {
                    UserName = viewModel.UserAccount.UserName,
                    Email = viewModel.UserAccount.Email,
                    FirstName = viewModel.UserAccount.FirstName,
                    LastName = viewModel.UserAccount.LastName,
                };
                // CreateAsync applies Identity's user name and password rules; its errors are
                // added to the same message and the form is shown again.
                IdentityResult result = await _usersManager.CreateAsync(user, viewModel.Password);
                if (result.Succeeded)
                {
                    // Roles and e-mails come only after the account exists, since both need the
                    // stored user.
                    await SetRolesAsync(user, viewModel.Roles);
                    await SendEmailsAsync(user, viewModel.Password, viewModel.SendConfirmation, viewModel.SendNotification, msg);
                    // Any message left at this point is an e-mail sending error; the account is
                    // kept, and TempData carries the error across the redirect.
                    if (msg.Count > 0)
                        TempData["AppMessage"] = msg.ToHtmlError();
                    return RedirectToAction(nameof(Index));
                }
                foreach (var error in result.Errors)
                    msg.AppendMessage(error.Description);
            }

            // Reached on a validation or creation failure; the form shows the posted values again
            // with a new suggested password.
            ViewBag.AppMessage = msg.ToHtmlError();
            viewModel.SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);
            return View(viewModel);
        }

        [HttpGet]
        public async Task<ActionResult> Edit(string id)
        {
            // A null id becomes an empty string before the lookup; an unknown id gives 404.
            ApplicationUser user = await _usersManager.FindByIdAsync(id ?? "");
            if (user == null)
                return NotFound();
            // The current role values come from the account's role claims and reach the view
            // through ViewBag, apart from the view model.
            ViewBag.Roles = await GetRolesAsync(user);
            return View(new Edit_ViewModel { UserAccount = user });
        }

        /// <summary>
        /// Saves the names, e-mail address and roles; the roles come as their own field.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(string id, Edit_ViewModel viewModel, List<string> Roles)
        {
            ApplicationUser user = await _usersManager.FindByIdAsync(id ?? "");
            if (user == null)
                return NotFound();
            var msg = new AppMessage();
            // Nothing is changed when the e-mail address is invalid; otherwise the names are
            // copied and the address is replaced only if it differs.
            if (string.IsNullOrEmpty(viewModel.UserAccount.Email) || !EmailAddressValidator.IsValidEmailAddress(viewModel.UserAccount.Email))
                msg.AppendMessage("The e-mail address is missing or invalid.");
            else
            {
                user.FirstName = viewModel.UserAccount.FirstName;
                user.LastName = viewModel.UserAccount.LastName;
                // Changing the address clears EmailConfirmed, so the new address stays unconfirmed
                // until AccountController.ConfirmEmail accepts a token. Posting the same address
                // keeps the current state.
                if (user.Email != viewModel.UserAccount.Email)
                {
                    user.Email = viewModel.UserAccount.Email;
                    user.EmailConfirmed = false;
                }
                IdentityResult result = await _usersManager.UpdateAsync(user);
                // Errors are collected before the success check, so a failed update shows them on
                // the redisplayed form.
                foreach (var error in result.Errors)
                    msg.AppendMessage(error.Description);
                if (result.Succeeded)
                {
                    // Roles come from the separate Roles parameter, not the view model; a null
                    // list makes SetRolesAsync remove every role claim.
                    await SetRolesAsync(user, Roles);
                    // No password is passed, so the notification shows "(not changed)" in its
                    // place.
                    await SendEmailsAsync(user, null, viewModel.SendConfirmation, viewModel.SendNotification, msg);
                    if (msg.Count > 0)
                        TempData["AppMessage"] = msg.ToHtmlError();
                    return RedirectToAction(nameof(Index));
                }
            }
            ViewBag.AppMessage = msg.ToHtmlError();
            // On failure the posted role choices are shown, not the stored ones.
            ViewBag.Roles = Roles ?? new List<string>();
            // After a failed UpdateAsync, the loaded account carries the unsaved edits made above;
            // after a failed e-mail check, it carries the stored values.
            viewModel.UserAccount = user;
            return View(viewModel);
        }

        [HttpGet]
        public async Task<ActionResult> Account(string id)
        {
            ApplicationUser user = await _usersManager.FindByIdAsync(id ?? "");
            if (user == null)
                return NotFound();
            // The form starts with a suggested password, as in Add.
            return View(new Account_ViewModel { UserAccount = user, SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2) });
        }

        /// <summary>
        /// Sets a new password for the account.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Account(string id, Account_ViewModel viewModel, string Password, string PasswordConfirm)
        {
            ApplicationUser user = await _usersManager.FindByIdAsync(id ?? "");
            if (user == null)
                return NotFound();
            var msg = new AppMessage();
            if (string.IsNullOrEmpty(Password))
                msg.AppendMessage("You must provide a password.");
            else if (Password != PasswordConfirm)
                msg.AppendMessage("Please check your password input. The two passwords don't match.");
            else
            {
                // A reset token generated and used at once lets the administrator set the password
                // without the current one; ResetPasswordAsync still applies the password rules and
                // returns their errors.
                string token = await _usersManager.GeneratePasswordResetTokenAsync(user);
                IdentityResult result = await _usersManager.ResetPasswordAsync(user, token, Password);
                foreach (var error in result.Errors)
                    msg.AppendMessage(error.Description);
                if (result.Succeeded)
                {
                    // The new password is passed on so the notification can include it,
                    // HTML-encoded.
                    await SendEmailsAsync(user, Password, viewModel.SendConfirmation, viewModel.SendNotification, msg);
                    if (msg.Count > 0)
                        TempData["AppMessage"] = msg.ToHtmlError();
                    return RedirectToAction(nameof(Index));
                }
            }
            ViewBag.AppMessage = msg.ToHtmlError();
            viewModel.UserAccount = user;
            viewModel.SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);
            return View(viewModel);
        }

        public async Task<ViewResult> Role(string RoleName)
        {
            Role_ViewModel viewModel = new Role_ViewModel();
            viewModel.RoleName = RoleName;
            // Lists the accounts holding a role claim with exactly this value; a missing RoleName
            // searches for an empty value. The name is not checked against RoleNames.
            viewModel.UserAccountsInRole = (await _usersManager.GetUsersForClaimAsync(new Claim(ClaimTypes.Role, RoleName ?? ""))).ToList();
            return View(viewModel);
        }

        private async Task<List<string>> GetRolesAsync(ApplicationUser user)
        {
            // Only role claim values are returned; other claims on the account are ignored.
            return (await _usersManager.GetClaimsAsync(user)).Where(c => c.Type == ClaimTypes.Role).Select(c => c.Value).ToList();
        }

        /// <summary>
        /// Gives the account exactly the chosen roles of RoleNames.
        /// </summary>
        private async Task SetRolesAsync(ApplicationUser user, List<string> roles)
        {
            // Example: posted ["Finance User", "X"] with the existing claim "Application
            // Administrator" gives chosen ["Finance User"]. The administrator claim is removed and
            // a Finance User claim is added with App.IdentityIssuer as issuer. Claims that already
            // match are left alone, so repeated saves add no duplicates.
            var chosen = (roles ?? new List<string>()).Intersect(RoleNames).ToList();
            var claims = (await _usersManager.GetClaimsAsync(user)).Where(c => c.Type == ClaimTypes.Role).ToList();
            var dropped = claims.Where(c => !chosen.Contains(c.Value)).ToList();
            if (dropped.Count > 0)
                await _usersManager.RemoveClaimsAsync(user, dropped);
            foreach (string role in chosen.Except(claims.Select(c => c.Value)))
                await _usersManager.AddClaimAsync(user, new Claim(ClaimTypes.Role, role, ClaimValueTypes.String, App.IdentityIssuer));
        }

        /// <summary>
        /// The confirmation e-mail links to Account/ConfirmEmail; the notification tells the account's
        /// details. Sending errors are added to the message.
        /// </summary>
        private async Task SendEmailsAsync(ApplicationUser user, string password, bool sendConfirmation, bool sendNotification, AppMessage msg)
        {
            // Both templates share one table of placeholders, which Personalize fills into each
            // e-mail.
            string AppRootURL = EmailTemplateLocalizer.GetApplicationRootURL(HttpContext);
            var emails = new List<EmailLayout>();
            var personalizationStrings = new Dictionary<string, string>
            {
                { "{# Application Full URL #}", AppRootURL },
                { "{# User Name #}", user.UserName },
                { "{# Password #}", password == null ? "(not changed)" : System.Text.Encodings.Web.HtmlEncoder.Default.Encode(password) },
                { "{# Roles #}", string.Join(", ", await GetRolesAsync(user)) },
                { "{# Login URL #}", AppRootURL + Url.Action("Login", "Account", new { area = "" }) },
                { "{# Account Profile URL #}", AppRootURL + Url.Action("Index", "Account", new { area = "" }) },
                { "{# Forgotten Password URL #}", AppRootURL + Url.Action("ForgotPassword", "Account", new { area = "" }) },
            };
            if (sendConfirmation)
            {
                // A confirmation token is made only when that e-mail is requested; it travels in
                // the link with the user id, and AccountController.ConfirmEmail checks it.
                string code = await _usersManager.GenerateEmailConfirmationTokenAsync(user);
                personalizationStrings.Add("{# Confirm Email URL #}", AppRootURL + Url.Action("ConfirmEmail", "Account", new { area = "", userId = user.Id, code }));
                emails.Add(new EmailLayout(EmailLayout.MasterTemplateFile, "Users/Confirmation.html"));
            }
            if (sendNotification)
                emails.Add(new EmailLayout(EmailLayout.MasterTemplateFile, "Users/Notification.html"));

            // Each e-mail goes to the account's current address. Every error string returned by
            // SendEmailAsync becomes one message line, and sending continues with the next e-mail.
            foreach (EmailLayout email in emails)
            {
                email.Personalize(personalizationStrings);
                foreach (string error in await _emailSender.SendEmailAsync(user.Email, email.Subject, email.Body))
                    msg.AppendMessage("The e-mail \"" + email.Subject + "\" could not be sent: " + error);
            }
        }
    }
}
