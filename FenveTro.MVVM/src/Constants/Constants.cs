namespace FenveTro.MVVM.Constants
{
    public static class Constants
    {
        public const int MinPhoneBatteryRequired = 20;
        public const int MinWatchBatteryRequired = 20;

        public const string SupportUrl = "https://support.example/hc/en-us/requests/new";
        public const string PurchaseHtmUrl = "https://shop.example/collections/mats-accessories/hrms?sort_by=manual";

        /// <summary>
        /// Values used where the user's own are missing, and the points a completed workout earns
        /// without and with a heart-rate monitor (the service's rule; shown while offline).
        /// </summary>
        public static class Defaults
        {
            public const int TargetZoneLB = 120;
            public const int TargetZoneUB = 160;
            public const int DefaultAge = 30;
            public const double DefaultWeightInLbs = 160;
            public const int MaxPixelForProgressPic = 1024;
            /// <summary>
            /// -1 marks an unknown referral. No real referral id may take this value.
            /// </summary>
            public const int UnknownReferralId = -1;

            /// <summary>
            /// With a heart-rate monitor each workout kind earns double: custom goes from 25 to 50,
            /// live from 50 to 100.
            /// </summary>
            public const int CompleteCustomWRWithoutHRM = 25;
            public const int CompleteCustomWRWithHRM = 50;
            public const int CompleteLiveWRWithoutHRM = 50;
            public const int CompleteLiveWRWithHRM = 100;
        }
    }
}
