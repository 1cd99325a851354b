using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>Local settings of the signed-in user (one row); logout resets them.</summary>
    public class Preferences : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>Set once the user has answered the referral question, so the dashboard stops asking the service.</summary>
        public bool IsReferralSelected { get; set; }
    }
}
