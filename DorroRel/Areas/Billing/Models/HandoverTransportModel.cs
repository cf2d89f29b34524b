using System;
using System.ComponentModel.DataAnnotations;

namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// A means of transport for handed-over goods; picked on an invoice, where Name and Detail1 to
    /// Detail4 become the transport details.
    /// </summary>
    public class HandoverTransportModel {
        public short? ID { get; set; }
        [Required]
        public string Name { get; set; }
        public string Detail1 { get; set; }
        public string Detail2 { get; set; }
        public string Detail3 { get; set; }
        public string Detail4 { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
