namespace FenveTro.MVVM.Models.Subscription
{
    /// <summary>A subscription tier offered for sale, with the texts the tier lists show; ProductId is the store's product.</summary>
    public class SubscriptionTierModel
    {
        public string ProductId { get; set; }
        public bool IsBestValue { get; set; }
        public string MonthlyPriceDisplayString { get; set; }
        public string RecurrentPeriodDisplayString { get; set; }
        public string RecurrentPriceDisplayString { get; set; }
        public string EstimatedTotalDisplayString { get; set; }
        /// <summary>Empty for a tier without a discount.</summary>
        public string ProfitPercentageDisplayString { get; set; }
        /// <summary>The free trial, e.g. "7 days"; null without one.</summary>
        public string FreePeriodDisplayString { get; set; }
        public string FirstChargeDateDisplayString { get; set; }
        public string CampaignInfo { get; set; }
    }
}
