using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>Points the service awards for an action, by name.</summary>
    public class DefaultPoints : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Name { get; set; }
        public int Points { get; set; }
    }
}
