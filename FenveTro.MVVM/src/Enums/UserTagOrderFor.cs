/*
 * Ordering targets; Nutrition is -1 and nothing is 0, so the default value matches no member.
 */
namespace FenveTro.MVVM.Enums
{
    public enum UserTagOrderFor
    {
        Nutrition = -1,
        Workout = 1,
        Tv = 2,
        MyProgram = 3,
        UserProgramDays = 4,
        WorkoutCategories = 5,
        NutritionCategories = 6,
        PRIVERENCategories = 7,
        WorkoutProgram = 8,
        NutritionProgram = 9,
        PRIVEREN = 10
    }
}
