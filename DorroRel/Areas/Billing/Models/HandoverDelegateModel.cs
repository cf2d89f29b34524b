using System;
using System.ComponentModel.DataAnnotations;

namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// A person who takes goods over on the customer's behalf; picked on an invoice, where Name
    /// and ID1 to ID3 become the delegate's name and identity document details.
    /// </summary>
    public class HandoverDelegateModel {
        public short? ID { get; set; }
        [Required]
        public string Name { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string ID3 { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
