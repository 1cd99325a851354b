using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>The heart-rate monitor last paired on this device.</summary>
    public class HeartrateMonitor : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public string DeviceAddress { get; set; }
        public string DeviceName { get; set; }
    }
}
