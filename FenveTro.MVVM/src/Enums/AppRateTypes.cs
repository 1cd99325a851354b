namespace FenveTro.MVVM.Enums;

/// <summary>
/// Members take implicit values 0 to 7, so inserting one renumbers everything after it.
/// </summary>
public enum AppRateTypes
{
    CouldBeBetterNo,    // Keep Improving - No
    CouldBeBetterYes,   // Keep Improving - Yes
    LoveItNo,           // Loving It - No
    LoveItYes,          // Loving It - Yes
    RATE_BUTTON_PRESSED,
    LOW_TIER,
    FEEDBACK_BUTTON_PRESSED,
    LOW_TIER_NO_INPUT,
}
