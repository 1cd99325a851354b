using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>Stored once the intro has been shown: while the table is empty, the start shows the intro.</summary>
    public class ViewIntro : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
