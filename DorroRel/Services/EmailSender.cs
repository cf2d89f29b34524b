/*
 * Sends one HTML message to one address and never throws. Each failure comes back as a message in
 * the returned list, which is empty on success.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;

namespace DorroRel.Services
{
    /// <summary>
    /// Sends HTML e-mail over SMTP; server, port and sender come from the settings.
    /// </summary>
    public class EmailSender : IEmailSender
    {
        public async Task<List<string>> SendEmailAsync(string email, string subject, string htmlMessage)
        {
            List<string> errors = new List<string>();
            try
            {
                // A port setting that isn't a number makes int.Parse throw inside the try, so that
                // error also ends up in the list.
                using (SmtpClient client = new SmtpClient(App.Settings["Email.SMTP-Host"], int.Parse(App.Settings["Email.SMTP-Port"])))
                using (MailMessage message = new MailMessage(App.Settings["Email.Sender-Address"], email, subject, htmlMessage))
                {
                    message.IsBodyHtml = true;
                    await client.SendMailAsync(message);
                }
            }
            catch (Exception ex)
            {
                errors.Add(ex.Message);
            }
            return errors;
        }
    }
}
