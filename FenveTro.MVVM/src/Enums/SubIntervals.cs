/*
 * Four intervals in increasing length, from Daily 0 through Yearly 3.
 */
namespace FenveTro.MVVM.Enums;

public enum SubIntervals
{
    Daily,
    Weekly,
    Monthly,
    Yearly
}
