namespace DorroRel.Models {
    /// <summary>
    /// A country; ID is its three-character ISO code, the same code the CRM sites store.
    /// </summary>
    public class CountryModel {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
