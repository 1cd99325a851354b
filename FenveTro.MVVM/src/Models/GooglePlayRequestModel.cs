using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A Google Play purchase as the app sends it to the service as its receipt. DeveloperPayload is
    /// the id of the user who bought it; OrderId is the store's order id.
    /// </summary>
    public class GooglePlayRequestModel
    {
        public int DeveloperPayload { get; set; }
        public bool IsRenewal { get; set; }
        public string OrderId { get; set; }
        public string PackageName { get; set; }
        public string ProductId { get; set; }
        public DateTime PurchaseTime { get; set; }
        public string PurchaseToken { get; set; }
    }
}
