using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>The device calendar the user chose for workout reminders; the last row is the one in use.</summary>
    public class DefaultCalendar : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CalendarId { get; set; }
    }
}
