// Stands in for the maker's Norvitor.Utils library, written from its callers.
using System.Net.Mail;

namespace Norvitor.Utils
{
    public static class EmailAddressValidator
    {
        /// <summary>True when the text is one plausible e-mail address (no display name, dotted domain).</summary>
        public static bool IsValidEmailAddress(string emailAddress)
        {
            if (string.IsNullOrWhiteSpace(emailAddress)) return false;
            var trimmed = emailAddress.Trim();
            return MailAddress.TryCreate(trimmed, out var address)
                && address.Address == trimmed
                && address.Host.Contains('.')
                && !address.Host.StartsWith('.') && !address.Host.EndsWith('.');
        }
    }
}
