using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace DorroRel.Services
{
    /// <summary>
    /// An HTML e-mail made of a template under App_Data/EmailTemplates placed in the master
    /// template. The template's title is the subject; its body goes where the master holds
    /// {# Body #}.
    /// </summary>
    public class EmailLayout
    {
        public const string MasterTemplateFile = "MasterTemplate.html";

        public string Subject { get; private set; }
        public string Body { get; private set; }

        public EmailLayout(string masterTemplateFile, string templateFile)
        {
            string folder = Path.Combine(App.PhysicalDirSourceRoot, "App_Data", "EmailTemplates");
            string template = File.ReadAllText(Path.Combine(folder, templateFile));
            Subject = Regex.Match(template, "<title>(.*?)</title>", RegexOptions.Singleline).Groups[1].Value.Trim();
            string content = Regex.Match(template, "<body[^>]*>(.*)</body>", RegexOptions.Singleline).Groups[1].Value;
            Body = File.ReadAllText(Path.Combine(folder, masterTemplateFile))
                .Replace("{# Subject #}", Subject)
                .Replace("{# Body #}", content);
        }

        /// <summary>
        /// Replaces each {# key #} of the subject and body with its value.
        /// </summary>
        public void Personalize(Dictionary<string, string> personalizationStrings)
        {
            foreach (var replacement in personalizationStrings)
            {
                Subject = Subject.Replace(replacement.Key, replacement.Value);
                Body = Body.Replace(replacement.Key, replacement.Value);
            }
        }
    }
}
