/*
 * Walks the application through first-time setup: listing and running the T-SQL scripts under
 * App_Data, creating the one built-in administrator account, and saving the application settings.
 * Index chooses the next step from App.DatabaseIsSetUp and from whether any user holds the
 * Application Administrator role claim. The steps run in order: scripts (Install,
 * Install_RunScript), then AdminAccount, then Settings, which sets App.DatabaseIsSetUp. The admin
 * role claim is built the same way in several actions. It is the claim AdminAccount gives the new
 * user, so the lookups find that account.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using DorroRel;
using DorroRel.Sql;
using DorroRel.Areas.Admin.ViewModels.Setup;
using DorroRel.Security;
using DorroRel.Services;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Identity;
using Norvitor.Utils;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.Common;
using System.Text.Encodings.Web;

namespace DorroRel.Areas.Admin.Controllers
{
    [Area("Admin")]
    public class SetupController : Controller
    {

        /// <summary>
        /// Identity services and logger come from the constructor; the logger is created under the
        /// "Setup" category.
        /// </summary>
        private readonly UserManager<ApplicationUser> _usersManager;
        private readonly SignInManager<ApplicationUser> _signInManager;
        private readonly IEmailSender _emailSender;
        private readonly ILogger _logger;

        public async Task<ActionResult> Index()
        {
            // The flag is only set to true by the Settings post, so before that the setup landing
            // view is always shown.
            if (App.DatabaseIsSetUp)
            {
                Claim claimForAdminRole = new Claim(
                    ClaimTypes.Role,
                    "Application Administrator",
                    ClaimValueTypes.String,
                    App.IdentityIssuer);
                var administratorAccounts = await _usersManager.GetUsersForClaimAsync(claimForAdminRole);

                // No administrator yet means the scripts have presumably run but the account step
                // is pending; otherwise the flow goes back to the script list.
                if (administratorAccounts.Count == 0)
                    return RedirectToAction(nameof(AdminAccount));
                return RedirectToAction(nameof(Install));
            }
            else
                return View();
        }

        [HttpGet]
        [AllowAnonymous]
        public ViewResult MissingConfigSettings()
        {
            Install_ViewModel viewModel = new Install_ViewModel();

            // Scripts live in App_Data subfolders whose names start with "Setup_"; only *.sql
            // files are picked up, and nothing here sorts folders or files.
            DirectoryInfo diApp_Data = new DirectoryInfo(Path.Combine(App.PhysicalDirSourceRoot, "App_Data"));
            viewModel.TSQL_Script_Folders = new List<DirectoryInfo>();
            viewModel.TSQL_Script_Files = new List<FileInfo>();

            _logger.LogInformation("Database Transact-SQL scripts for setting up the application database:");

            foreach (DirectoryInfo diSetup in diApp_Data.GetDirectories("Setup_*"))
            {
                _logger.LogInformation(diSetup.FullName);
                viewModel.TSQL_Script_Folders.Add(diSetup);
                foreach (FileInfo ScriptFile in diSetup.GetFiles("*.sql"))
                {
                    _logger.LogInformation("   > " + ScriptFile.Name);
                    viewModel.TSQL_Script_Files.Add(ScriptFile);
                }
            }

            return View(viewModel);
        }

        [HttpGet]
        [AllowAnonymous]
        public ViewResult Install()
        {
            // Builds the same folder and script list as MissingConfigSettings, which the view
            // offers for running one script at a time through Install_RunScript.
            Install_ViewModel viewModel = new Install_ViewModel();

            DirectoryInfo diApp_Data = new DirectoryInfo(Path.Combine(App.PhysicalDirSourceRoot, "App_Data"));
            viewModel.TSQL_Script_Folders = new List<DirectoryInfo>();
            viewModel.TSQL_Script_Files = new List<FileInfo>();

            _logger.LogInformation("Database Transact-SQL scripts for setting up the application database:");

            foreach (DirectoryInfo diSetup in diApp_Data.GetDirectories("Setup_*"))
            {
                _logger.LogInformation(diSetup.FullName);
                viewModel.TSQL_Script_Folders.Add(diSetup);
                foreach (FileInfo ScriptFile in diSetup.GetFiles("*.sql"))
                {
                    _logger.LogInformation("   > " + ScriptFile.Name);
                    viewModel.TSQL_Script_Files.Add(ScriptFile);
                }
            }

            return View(viewModel);
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<string> Install_RunScript(string ScriptFileName)
        {
            // If ScriptFileName is an absolute path, Path.Combine returns it unchanged, so the
            // full-path check below is what keeps the file inside App_Data.
            string scriptFile = Path.Combine(App.PhysicalDirSourceRoot, "App_Data", ScriptFileName);

            // GetFullPath resolves ".." segments, and the trailing separator stops a sibling
            // folder such as "App_Data2" from passing the prefix test.
            string appDataFolder = Path.GetFullPath(Path.Combine(App.PhysicalDirSourceRoot, "App_Data")) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(scriptFile).StartsWith(appDataFolder, StringComparison.OrdinalIgnoreCase))
                return "The script file is not located in the application data folder.";

            // Once the administrator account exists, only an administrator runs the scripts.
            if (!User.IsInRole("Application Administrator"))
            {
                // Callers without the role are turned away only while at least one administrator
                // account exists.
                Claim claimForAdminRole = new Claim(
                    ClaimTypes.Role,
                    "Application Administrator",
                    ClaimValueTypes.String,
                    App.IdentityIssuer);
                try
                {
                    if ((await _usersManager.GetUsersForClaimAsync(claimForAdminRole)).Count > 0)
                        return "Only an application administrator can run the setup scripts once the administrator account exists.";
                }
                catch (DbException)
                {
                    // The accounts tables are not installed yet.
                }
            }

            // The whole file is read before any statement runs, so a missing or unreadable file
            // throws before the database is touched.
            _logger.LogInformation("Executing T-SQL " + scriptFile);

            string TransactSqlScript;
            using (StreamReader sR = new StreamReader(new FileStream(scriptFile, FileMode.Open, FileAccess.Read)))
            {
                TransactSqlScript = sR.ReadToEnd();
            }

            string returnMessage = "OK";
            using (Database db = new Database())
            {
                // A line holding only GO, with optional whitespace, separates batches. For
                // example, "CREATE TABLE A (...)\nGO\nINSERT INTO A ..." gives two batches that
                // are executed one after the other.
                Regex rxGOStatement = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                string[] sqlStatements = rxGOStatement.Split(TransactSqlScript);

                foreach (string sqlStatement in sqlStatements)
                {
                    string sqlStatementTrimmed = sqlStatement.Trim();
                    // Empty pieces, such as text after a trailing GO, are skipped and not sent to
                    // the database.
                    if (!string.IsNullOrWhiteSpace(sqlStatementTrimmed))
                    {
                        try
                        {
                            // A failing batch does not stop the loop; later batches still run, so
                            // one call can leave a script partly applied.
                            await db.ExecuteTextCommandAsync(sqlStatementTrimmed, true);
                        }
                        catch (Exception ex)
                        {
                            // The result stays "OK" only if every batch succeeded. Otherwise the
                            // first error replaces "OK" and later errors are added on new lines,
                            // so the caller sees every failure.
                            returnMessage = returnMessage == "OK" ? ex.Message : returnMessage + Environment.NewLine + ex.Message;
                        }
                    }
                }
            }
            
            return returnMessage;
        }

        [HttpGet]
        [AllowAnonymous]
        public async Task<ViewResult> AdminAccount()
        {
            AdminAccount_ViewModel viewModel = 
                new AdminAccount_ViewModel();

            // The reminder e-mail is opt-in; the form starts unchecked.
            viewModel.SendReminder = false;

            Claim claimForAdminRole = new Claim(
                ClaimTypes.Role,
                "Application Administrator",
                ClaimValueTypes.String,
                App.IdentityIssuer);

            viewModel.Administrators = await _usersManager.GetUsersForClaimAsync(claimForAdminRole);

            // A new suggested password is generated every time the form is rendered, including the
            // re-renders after a failed post.
            viewModel.SuggestedPassword =
                SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);

            return View(viewModel);
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> AdminAccount(AdminAccount_ViewModel viewModel)
        {
            
            var msg = new AppMessage();
            // All input checks run before returning, so the user sees every problem at once; the
            // confirmation is compared only when a password was given.
            if (string.IsNullOrEmpty(viewModel.Password))
            {
                msg.AppendMessage("You must provide an administrator password.");
            }
            else
            {
                if (viewModel.Password != viewModel.PasswordConfirm)
                {
                    msg.AppendMessage("Please check your password input. The two passwords don't match.");
                }
            }

            if (string.IsNullOrEmpty(viewModel.EmailAddress) || !EmailAddressValidator.IsValidEmailAddress(viewModel.EmailAddress))
            {
                msg.AppendMessage("The e-mail address is missing or invalid. You need to provide an e-mail address for password reset purposes.");
            }

            // On validation errors the form is shown again with the submitted values and a fresh
            // suggestion, and no account is created.
            if (msg.Count > 0)
            {
                ViewBag.AppMessage = msg.ToHtmlError();
                viewModel.SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);
                return View(viewModel);
            }



            Claim claimForAdminRole = new Claim(
                ClaimTypes.Role,
                "Application Administrator",
                ClaimValueTypes.String,
                App.IdentityIssuer);

            viewModel.Administrators = await _usersManager.GetUsersForClaimAsync(claimForAdminRole);

            // An account is created only when no administrator exists yet. Otherwise the post does
            // nothing and goes straight to Settings, so it cannot add a second built-in account.
            if (viewModel.Administrators.Count == 0)
            {
                ApplicationUser applicationAdministrator =
                    new ApplicationUser { UserName = "Administrator", Email = viewModel.EmailAddress };

                applicationAdministrator.FirstName = "Master-Admin";
                applicationAdministrator.LastName = "Builtin-User";
                // The e-mail address is marked confirmed without sending a confirmation, so
                // password reset can use it right away.
                applicationAdministrator.EmailConfirmed = true;

                // CreateAsync applies the Identity password and user rules. Its errors are shown
                // to the user in the else branch.
                IdentityResult result = await _usersManager.CreateAsync(applicationAdministrator, viewModel.Password);
                // The claims are added only after the user exists. The role claim added last is
                // the one Index, Install_RunScript and this action look up to find administrators.
                if (result.Succeeded)
                {
                    // Add Roles
                    await _usersManager.AddClaimAsync(applicationAdministrator, new Claim(
                    ClaimTypes.NameIdentifier,
                    "Administrator",
                    ClaimValueTypes.String,
                    App.IdentityIssuer));

                    await _usersManager.AddClaimAsync(applicationAdministrator, new Claim(
                        ClaimTypes.GivenName,
                        "Master-Admin",
                        ClaimValueTypes.String,
                        App.IdentityIssuer));

                    await _usersManager.AddClaimAsync(applicationAdministrator, new Claim(
                        ClaimTypes.Name,
                        "Builtin-User",
                        ClaimValueTypes.String,
                        App.IdentityIssuer));

                    await _usersManager.AddClaimAsync(applicationAdministrator, new Claim(
                        ClaimTypes.Role,
                        "Application Administrator",
                        ClaimValueTypes.String,
                        App.IdentityIssuer));

                    // Login and Redirect to Settings
                    await _signInManager.SignInAsync(applicationAdministrator, isPersistent: false);

                    // Signing in happens before the e-mail is sent, so a failed send leaves the
                    // account created and signed in; the errors are only reported.
                    if (viewModel.SendReminder)
                    {
                        EmailLayout reminderEmail = new EmailLayout(
                        EmailLayout.MasterTemplateFile,
                        "Setup/AdminAccount/Reminder.html");

                        string AppRootURL =
                            EmailTemplateLocalizer.GetApplicationRootURL(this.HttpContext);

                        Dictionary<string, string> personalizationStrings = new Dictionary<string, string>();

                        personalizationStrings.Add("{# Application Full URL #}", EmailTemplateLocalizer.GetApplicationRootURL(this.HttpContext));
                        personalizationStrings.Add("{# User Name #}", "Administrator");
                        // The password is HTML-encoded because it is placed in an HTML template;
                        // characters such as "<" then show as typed.
                        personalizationStrings.Add("{# Password #}", HtmlEncoder.Default.Encode(viewModel.Password));
                        personalizationStrings.Add("{# eMail Address #}", viewModel.EmailAddress);
                        personalizationStrings.Add("{# Account Profile URL #}", AppRootURL + Url.Action("Index", "Account", new { area = "" }));
                        personalizationStrings.Add("{# Forgotten Password URL #}", AppRootURL + Url.Action("ForgotPassword", "Account", new { area = "" }));
                        personalizationStrings.Add("{# Login URL #}", AppRootURL + Url.Action("Login", "Account", new { area = "" }));

                        // Each "{# ... #}" placeholder in the template is swapped for its value,
                        // and the links are built as the site root plus the public Account
                        // actions.
                        reminderEmail.Personalize(personalizationStrings);

                        var potentialErrors = await _emailSender.SendEmailAsync(viewModel.EmailAddress, reminderEmail.Subject, reminderEmail.Body);
                        // A null or empty error list counts as success; otherwise each error
                        // becomes an item in a raw HTML list inside the message.
                        if (potentialErrors != null && potentialErrors.Count > 0)
                        {
                            msg.AppendMessage("Errors occured while sending you the confirmation e-mail with the newly created account details:");
                            msg.AppendRaw("<ul>");
                            foreach (var error in potentialErrors)
                            {
                                msg.AppendRaw("<li>" + error + "</li>");
                            }
                            msg.AppendRaw("</ul>");
                        }
                    }

                    // TempData is used because the message has to survive the redirect, which
                    // ViewBag does not.
                    if (msg.Count > 0)
                        TempData["AppMessage"] = msg.ToHtmlError();
                    return RedirectToAction(nameof(Settings));
                }
                else
                {
                    // A failed CreateAsync re-renders the form with Identity's error descriptions,
                    // and the user can correct the input and post again.
                    msg.AppendMessage("The application failed to create the built-in ADMINISTRATOR account. Please consult error messages below and try to fix the input.");
                    foreach (var error in result.Errors)
                    {
                        msg.AppendMessage(error.Description);
                    }
                    ViewBag.AppMessage = msg.ToHtmlError();
                    viewModel.SuggestedPassword = SecurityHelper.GeneratePassword(8, 2, 2, 2, 2);
                    return View(viewModel);
                }
                
            }
            else
            {
                // An administrator already exists, so the submitted values are ignored.
                return RedirectToAction(nameof(Settings));
            }

        }

        [HttpGet]
        [Authorize(Roles = "Application Administrator")]
        public ViewResult Settings()
        {
            return View();
        }

        [HttpPost]
        [Authorize(Roles = "Application Administrator")]
        [ValidateAntiForgeryToken]
        public ActionResult Settings(IFormCollection fields)
        {
            Dictionary<string, string> settingsSubmitted = new Dictionary<string, string>();
            // Every posted field except the antiforgery token becomes a setting named after its
            // form key. A key posted more than once is stored as its values joined by commas,
            // because that is how StringValues converts to a string.
            foreach (var key in this.Request.Form.Keys)
            {
                if (key == "__RequestVerificationToken")
                    continue;

                settingsSubmitted.Add(key, this.Request.Form[key]);
            }

            // Settings are saved before LoadSettings reloads them, so the running application
            // picks up the submitted values right away.
            App.SaveSettings(settingsSubmitted);

            App.LoadSettings();

            // We assume Database is ready. No need to store this flag, 
            // the App has been reset therefore the setting value has been lost,
            // so it will fallback to false by default.
            App.DatabaseIsSetUp = true;

            // The admin home page needs the administrator role, which the account created in
            // AdminAccount already holds.
            return RedirectToAction("Index", "Home", new { area = "Admin" });
        }

        [HttpGet]
        [Authorize(Roles = "Application Administrator")]
        public ViewResult Confirm_Settings()
        {
            return View();
        }

        //#####################################################
        //######################                ###############
        //###################### Master Setup   ###############
        //######################                ###############
        public SetupController(
             UserManager<ApplicationUser> usersManager,
             SignInManager<ApplicationUser> signInManager,
             IEmailSender emailSender,
             ILoggerFactory loggerFactory)
        {
            _usersManager = usersManager;
            _signInManager = signInManager;
            _emailSender = emailSender;
            // All setup messages, including the script lists and executed file paths, are logged
            // under the "Setup" category.
            _logger = loggerFactory.CreateLogger("Setup");
        }
        //#####################################################

    }
}
