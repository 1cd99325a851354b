namespace FenveTro.MVVM.Messages
{
    /// <summary>
    /// Ids a CloseSessionMessage carries (its UserRoleType): 1 closes the workout session screens
    /// (sent when a workout's summary is left), 2 closes the lists a custom session was started from.
    /// </summary>
    public static class UserRoleType
    {
        public const int Viewer = 1;
    }

    /// <summary>The id that closes the live workout session (see UserRoleType).</summary>
    public enum WRUserRole
    {
        Client = 1
    }

    /// <summary>The id that closes the workouts list and my program (see UserRoleType).</summary>
    public static class UserRoles
    {
        public const int StandardUser = 2;
        public const int ReflectionProgram = 2;
    }
}
