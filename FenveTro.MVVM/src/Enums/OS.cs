/*
 * Two platforms; an unset OS value reads as Android, 0.
 */
namespace FenveTro.MVVM.Enums
{
    public enum OS
    {
        Android,
        IOS
    }
}
