/*
 * Two values; an unset GenderType reads as Male, 0.
 */
namespace FenveTro.MVVM.Enums;
public enum GenderType
{
    Male = 0,
    Female = 1
}
