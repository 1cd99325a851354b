namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A content category. Ids from the service are positive; the workouts screen adds its own
    /// groups with negative ids.
    /// </summary>
    public class TagResult : ViewModelWithOrdinal
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        /// <summary>The name as lists show it, in capitals.</summary>
        public string FormattedName => Name?.ToUpper() ?? string.Empty;
    }
}
