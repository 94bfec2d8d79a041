/*
 * Wallet currency kinds; other code credits coins to Type_0 and gems to Type_2.
 */
namespace QuataVik
{
    public enum CurrencyType
    {
        Type_0,
        Type_1,
        Type_2,
        Type_3,
        Type_4
    }
}
