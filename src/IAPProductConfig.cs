/// <summary>
/// A store product listed with its own button in the shop (gem packs and offers); a plain
/// ProductConfig is a game product.
/// </summary>
public class IAPProductConfig : ProductConfig
{
}
