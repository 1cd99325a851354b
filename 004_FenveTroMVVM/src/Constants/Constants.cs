namespace FenveTro.MVVM.Constants
{
    public static class Constants
    {
        public const int MinPhoneBatteryRequired = 20;
        public const int MinWatchBatteryRequired = 20;

        public const string SupportUrl = "https://support.example/hc/en-us/requests/new";
        public const string PurchaseHtmUrl = "https://shop.example/collections/mats-accessories/hrms?sort_by=manual";
    }
}
