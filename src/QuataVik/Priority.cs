/*
 * Popup queue priorities; the VIP reward popup is queued with ForceShow.
 */
namespace QuataVik
{
    public enum Priority
    {
        ForceShow,
        High,
        Low,
        Instant
    }
}
