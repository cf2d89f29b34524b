namespace DorroRel.Models {
    /// <summary>
    /// A state, province or similar subdivision of one country.
    /// </summary>
    public class StateProvinceModel {
        public int ID { get; set; }
        public string CountryID { get; set; }
        public string Name { get; set; }
    }
}
