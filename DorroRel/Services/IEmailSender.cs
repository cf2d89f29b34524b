using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorroRel.Services
{
    public interface IEmailSender
    {
        /// <summary>
        /// Returns the error messages; an empty list when the message was sent.
        /// </summary>
        Task<List<string>> SendEmailAsync(string email, string subject, string htmlMessage);
    }
}
