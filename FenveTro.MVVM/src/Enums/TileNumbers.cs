/*
 * Tiles numbered 0 to 9; the first seven names match TileType's members.
 */
namespace FenveTro.MVVM.Enums;

public enum TileNumbers
{
    GetStarted = 0,
    NextWorkout = 1,
    LiveWorkout = 2,
    Priveren = 3,
    DorvefenNews = 4,
    Nutrition = 5,
    DorvefenAlarm = 6,
    Offline = 7,
    Custom = 8,
    None = 9,
    /// <summary>
    /// Aliases share values, e.g. Tv is 3, so ToString may return either name.
    /// </summary>
    News = DorvefenNews,
    Tv = Priveren,
    NextUpWorkout = NextWorkout,
    NextLiveWorkout = LiveWorkout,
    Alarm = DorvefenAlarm,
}
