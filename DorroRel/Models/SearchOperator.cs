namespace DorroRel.Models {
    /// <summary>
    /// How lookup criteria are combined: all must match (And) or any may match (Or).
    /// </summary>
    public enum SearchOperator {
        And = 0,
        Or = 1
    }
}
