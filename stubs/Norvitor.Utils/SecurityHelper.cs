// Stands in for the maker's Norvitor.Utils library, written from its callers.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Norvitor.Utils
{
    public static class SecurityHelper
    {
        private const string Lower = "abcdefghijkmnopqrstuvwxyz";
        private const string Upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private const string Digits = "23456789";
        private const string Special = "!@#$%&*?+=-";

        /// <summary>
        /// Random password of the given length (at least the sum of the minimums) holding at least
        /// minLower lowercase letters, minUpper uppercase letters, minDigits digits and minSpecial
        /// special characters, in random order.
        /// </summary>
        public static string GeneratePassword(int length, int minLower, int minUpper, int minDigits, int minSpecial)
        {
            var chars = new StringBuilder();
            AppendRandom(chars, Lower, minLower);
            AppendRandom(chars, Upper, minUpper);
            AppendRandom(chars, Digits, minDigits);
            AppendRandom(chars, Special, minSpecial);
            AppendRandom(chars, Lower + Upper + Digits + Special, length - chars.Length);

            var result = chars.ToString().ToCharArray();
            RandomNumberGenerator.Shuffle<char>(result);
            return new string(result);
        }

        private static void AppendRandom(StringBuilder sb, string alphabet, int count)
        {
            for (int i = 0; i < count; i++)
                sb.Append(alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]);
        }

        /// <summary>
        /// Cleans a text used as a search filter (later put into a LIKE pattern): removes SQL and
        /// LIKE special characters, "--", turns control characters into spaces, collapses whitespace
        /// and trims. Keeps "*". Null stays null.
        /// </summary>
        public static string CleanupSqlSearchTextFilter(string text)
        {
            if (text == null) return null;
            var cleaned = Regex.Replace(text, @"['"";%_\[\]\\]|-{2,}", "");
            return Regex.Replace(cleaned, @"[\s\p{Cc}]+", " ").Trim();
        }
    }
}
