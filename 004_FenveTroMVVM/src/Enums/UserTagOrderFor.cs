namespace FenveTro.MVVM.Enums
{
    public enum UserTagOrderFor
    {
        Nutrition = -1,
        Workout = 1,
        Tv = 2,
        MyProgram = 3
    }
}
