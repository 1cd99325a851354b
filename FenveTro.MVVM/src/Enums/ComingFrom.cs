/*
 * Three origins numbered 0 to 2; an unset value defaults to Dashboard.
 */
namespace FenveTro.MVVM.Enums;

public enum ComingFrom
{
    Dashboard = 0,
    MyProgram = 1,
    Workouts = 2,
}
