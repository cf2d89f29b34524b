/*
 * Maps a file name to a Font Awesome icon class by its extension, through a fixed table keyed on
 * lowercase extensions that include the dot. An unknown or missing extension falls back to a
 * generic file icon.
 */
using System.Collections.Generic;
using System.IO;

namespace DorroRel.Areas.Archiving.ViewModels.Files {
    /// <summary>
    /// Font Awesome icon classes for file names, chosen by extension.
    /// </summary>
    public static class FileIcons {
        /// <summary>
        /// Keys must be lowercase with a leading dot to match the lowered Path.GetExtension result;
        /// a key written in upper case would never match.
        /// </summary>
        private static readonly Dictionary<string, string> _classNames = new Dictionary<string, string> {
            { ".pdf", "fa fa-file-pdf-o" },
            { ".doc", "fa fa-file-word-o" },
            { ".docx", "fa fa-file-word-o" },
            { ".odt", "fa fa-file-word-o" },
            { ".rtf", "fa fa-file-word-o" },
            { ".xls", "fa fa-file-excel-o" },
            { ".xlsx", "fa fa-file-excel-o" },
            { ".ods", "fa fa-file-excel-o" },
            { ".csv", "fa fa-file-excel-o" },
            { ".ppt", "fa fa-file-powerpoint-o" },
            { ".pptx", "fa fa-file-powerpoint-o" },
            { ".odp", "fa fa-file-powerpoint-o" },
            { ".jpg", "fa fa-file-image-o" },
            { ".jpeg", "fa fa-file-image-o" },
            { ".png", "fa fa-file-image-o" },
            { ".gif", "fa fa-file-image-o" },
            { ".bmp", "fa fa-file-image-o" },
            { ".tif", "fa fa-file-image-o" },
            { ".tiff", "fa fa-file-image-o" },
            { ".zip", "fa fa-file-archive-o" },
            { ".rar", "fa fa-file-archive-o" },
            { ".7z", "fa fa-file-archive-o" },
            { ".gz", "fa fa-file-archive-o" },
            { ".txt", "fa fa-file-text-o" },
            { ".mp3", "fa fa-file-audio-o" },
            { ".wav", "fa fa-file-audio-o" },
            { ".mp4", "fa fa-file-video-o" },
            { ".avi", "fa fa-file-video-o" }
        };

        /// <summary>
        /// The icon class for the file's extension, case-insensitive; "fa fa-file-o" for any other.
        /// </summary>
        public static string GetClassNameForFileName(string fileName) {
            string className;
            // Example: "Report.PDF" gives ".PDF", lowered to ".pdf", which is found.
            // "archive.tar.gz" gives only ".gz". A null name, or one without an extension, gives
            // an empty extension and so the generic icon.
            if (_classNames.TryGetValue(Path.GetExtension(fileName ?? "").ToLowerInvariant(), out className))
                return className;
            return "fa fa-file-o";
        }
    }
}
