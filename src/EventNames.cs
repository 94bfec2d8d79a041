/// <summary>
/// Names of tracking events as shared strings, grouped by the screen or offer that sends them.
/// OpenPopup works as a prefix: OpenPopupButton appends the popup's name to it. These are static
/// fields rather than constants, so any code can reassign them.
/// </summary>
public class EventNames
{
    #region Static Things

    public static string Level = "Level";

    public static string CurrencyOfferGet = "CurrencyOfferGet";
    public static string CurrencyOfferClose = "CurrencyOfferClose";

    public static string IAP3XShown = "IAP3XShown";
    public static string IAP3XShownNotAvailable = "IAP3XShown_Not_Available";
    public static string IAP3XOnInitializeFailed = "IAP3XOnInitializeFailed";
    public static string IAP3XBuy = "IAP3XBuy";

    public static string GemAdsBuy = "GemAdsBuy";

    public static string WelcomeBackDouble = "WelcomeBackDouble";
    public static string WelcomeBackDontDouble = "WelcomeBackDontDouble";

    public static string OpenEnchants = "OpenEnchants";
    public static string AscendButtonPressed = "AscendButtonPressed";

    public static string RateUsGiveFeedback = "RateUsGiveFeedback";
    public static string RateUsSubmit = "RateUsSubmit";

    public static string OpenPopup = "OpenPopup";

    #endregion
}
