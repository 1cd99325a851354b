namespace FenveTro.MVVM.Enums;

public enum AppRateTypes
{
    CouldBeBetterNo,    // Keep Improving - No
    CouldBeBetterYes,   // Keep Improving - Yes
    LoveItNo,           // Loving It - No
    LoveItYes,          // Loving It - Yes
}
