/*
 * Unsure is -1, so an unset value is None, 0.
 */
namespace FenveTro.MVVM.Enums
{
    public enum DiabetesType
    {
        Unsure = -1,
        None = 0,
        Type1 = 1,
        Type2 = 2
    }
}
