using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>A store receipt (a GooglePlayRequestModel as JSON) kept until the service has answered it.</summary>
    public class SubscriptionReceipt : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string PurchaseToken { get; set; }
        public string subscriptionReceiptString { get; set; }
    }
}
