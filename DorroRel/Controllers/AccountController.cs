/*
 * Handles signing in and out, the forgotten and reset password flow, e-mail confirmation, and the
 * signed-in user's own profile page. Every action needs a signed-in user except those marked
 * AllowAnonymous, which are the ones reached before sign-in or from e-mailed links. ForgotPassword
 * makes a reset token and mails a link to ResetPassword carrying the user id and token, which the
 * ResetPassword post hands to UserManager. ConfirmEmail checks the tokens that the admin
 * UsersController puts in its confirmation e-mails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorroRel.Security;
using DorroRel.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;

namespace DorroRel.Controllers
{
    /// <summary>
    /// Sign-in and the signed-in account's own pages, the ones the account e-mails link to.
    /// </summary>
    [Authorize]
    public class AccountController : Controller
    {
        private readonly UserManager<ApplicationUser> _usersManager;
        private readonly SignInManager<ApplicationUser> _signInManager;
        private readonly IEmailSender _emailSender;

        public AccountController(UserManager<ApplicationUser> usersManager, SignInManager<ApplicationUser> signInManager, IEmailSender emailSender)
        {
            _usersManager = usersManager;
            _signInManager = signInManager;
            _emailSender = emailSender;
        }

        public async Task<ViewResult> Index()
        {
            // GetUserAsync loads the account of the current principal; the class-level Authorize
            // keeps anonymous requests out.
            return View(await _usersManager.GetUserAsync(User));
        }

        [HttpGet]
        [AllowAnonymous]
        public ViewResult Login(string returnUrl = null)
        {
            // returnUrl is kept in ViewBag so the form posts it back with the credentials.
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Login(string UserName, string Password, bool RememberMe, string returnUrl = null)
        {
            // Null inputs become empty strings, and lockoutOnFailure is false, so failed attempts
            // never count towards lockout.
            var result = await _signInManager.PasswordSignInAsync(UserName ?? "", Password ?? "", RememberMe, lockoutOnFailure: false);
            if (result.Succeeded)
                return LocalRedirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/");

            var msg = new AppMessage();
            // A wrong user name and a wrong password get the same message, so the answer does not
            // tell which one was wrong.
            msg.AppendMessage("The user name or the password is wrong.");
            ViewBag.AppMessage = msg.ToHtmlError();
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Logout()
        {
            // Signing out is a POST with the anti-forgery check, and it ends on the Login page.
            await _signInManager.SignOutAsync();
            return RedirectToAction(nameof(Login));
        }

        [AllowAnonymous]
        public ViewResult AccessDenied()
        {
            return View();
        }

        [HttpGet]
        [AllowAnonymous]
        public ViewResult ForgotPassword()
        {
            return View();
        }

        /// <summary>
        /// An unknown address gets the same answer as a known one.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<ViewResult> ForgotPassword(string Email)
        {
            // An empty address skips the lookup and is treated like an unknown one.
            var user = string.IsNullOrEmpty(Email) ? null : await _usersManager.FindByEmailAsync(Email);
            if (user != null)
            {
                string code = await _usersManager.GeneratePasswordResetTokenAsync(user);
                EmailLayout email = new EmailLayout(EmailLayout.MasterTemplateFile, "Account/ForgotPassword.html");
                string AppRootURL = EmailTemplateLocalizer.GetApplicationRootURL(HttpContext);
                email.Personalize(new Dictionary<string, string>
                {
                    { "{# Application Full URL #}", AppRootURL },
                    { "{# User Name #}", user.UserName },
                    { "{# Reset Password URL #}", AppRootURL + Url.Action(nameof(ResetPassword), new { userId = user.Id, code }) },
                });
                // The send result is not read, so the page answer is the same whether sending
                // worked or not.
                await _emailSender.SendEmailAsync(user.Email, email.Subject, email.Body);
            }

            var msg = new AppMessage();
            msg.AppendMessage("If an account has this e-mail address, a link to reset its password has been sent to it.");
            ViewBag.AppMessage = msg.ToHtmlSuccess();
            return View();
        }

        [HttpGet]
        [AllowAnonymous]
        public ViewResult ResetPassword(string userId, string code)
        {
            // The id and code from the link go to the view so the form can post them back.
            ViewBag.UserId = userId;
            ViewBag.Code = code;
            return View();
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<ViewResult> ResetPassword(string userId, string code, string Password, string PasswordConfirm)
        {
            var msg = new AppMessage();
            var user = await _usersManager.FindByIdAsync(userId ?? "");
            // The checks run in order: password match, then a known user, then Identity's token
            // and password checks; the first stage that fails is the one reported.
            if (Password != PasswordConfirm)
                msg.AppendMessage("Please check your password input. The two passwords don't match.");
            else if (user == null)
                msg.AppendMessage("The password reset link is not valid.");
            else
            {
                // A missing code or password is passed as an empty string, and errors from
                // ResetPasswordAsync, such as an invalid token or a rejected password, are the
                // messages shown.
                IdentityResult result = await _usersManager.ResetPasswordAsync(user, code ?? "", Password ?? "");
                foreach (var error in result.Errors)
                    msg.AppendMessage(error.Description);
            }

            // The id and code go back into ViewBag so a failed attempt can be tried again with the
            // same link data.
            ViewBag.UserId = userId;
            ViewBag.Code = code;
            // Any message at this point is an error; an empty message means the reset succeeded.
            if (msg.Count > 0)
            {
                ViewBag.AppMessage = msg.ToHtmlError();
                return View();
            }
            msg.AppendMessage("Your password has been reset.");
            msg.AppendLink("Sign in", Url.Action(nameof(Login)), "btn btn-sm btn-primary");
            ViewBag.AppMessage = msg.ToHtmlSuccess();
            // Done is set only after a successful reset.
            ViewBag.Done = true;
            return View();
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<ViewResult> ConfirmEmail(string userId, string code)
        {
            var user = await _usersManager.FindByIdAsync(userId ?? "");
            var msg = new AppMessage();
            // An unknown user and a rejected code get the same answer. Success sets the
            // EmailConfirmed flag that UsersController.Edit clears when the address changes.
            if (user != null && (await _usersManager.ConfirmEmailAsync(user, code ?? "")).Succeeded)
            {
                msg.AppendMessage("Your e-mail address is confirmed.");
                ViewBag.AppMessage = msg.ToHtmlSuccess();
            }
            else
            {
                msg.AppendMessage("The confirmation link is not valid.");
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            return View();
        }
    }
}
