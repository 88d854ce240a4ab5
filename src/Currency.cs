/// <summary>
/// The two currencies a price can be paid in.
/// </summary>
public class Currency {
    public enum currencyType {
        Gold,
        Diamond
    }
}
