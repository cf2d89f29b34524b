using System;
using System.ComponentModel.DataAnnotations;
using DorroRel.Areas.TimeSheet.Models;

namespace DorroRel.Areas.TimeSheet.ViewModels.Projects {
    /// <summary>
    /// Filtering criteria of the projects search page; an empty criterion does not filter.
    /// </summary>
    public class Search_ViewModel {
        [Display(Name = "Project title")]
        public string Title { get; set; }
        /// <summary>
        /// When true the title is matched as typed, without * wildcards around it.
        /// </summary>
        public bool Exact { get; set; }
        [Display(Name = "Customer")]
        public string Customer { get; set; }
        [Display(Name = "Scheduled after")]
        public DateTime? After { get; set; }
        [Display(Name = "Scheduled before")]
        public DateTime? Before { get; set; }
        /// <summary>
        /// Project IDs separated by colons.
        /// </summary>
        public string IDs { get; set; }
        public string ProjectManager { get; set; }
        public string ContactDetails { get; set; }
        [Display(Name = "Category")]
        public short? Category { get; set; }
        [Display(Name = "Status")]
        public ProjectStatus? Status { get; set; }
    }
}
