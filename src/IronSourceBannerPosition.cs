/// <summary>
/// Banner placement choices with explicit values of one and two.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
