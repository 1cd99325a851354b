namespace FenveTro.MVVM.Constants
{
    /// <summary>Names of the tracker's analytics clicks.</summary>
    public static class TrackingNames
    {
        public const string DeleteWorkoutStatsButton = "DeleteWorkoutStatsButton";
        public const string IndividualWorkoutSummaryClicked = "IndividualWorkoutSummaryClicked";
    }
}
