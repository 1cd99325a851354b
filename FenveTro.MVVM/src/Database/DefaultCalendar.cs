using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>The device calendar the user chose for reminders (its external id); the last row counts.</summary>
    public class DefaultCalendar : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CalendarId { get; set; }
    }
}
