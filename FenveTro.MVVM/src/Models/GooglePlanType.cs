namespace FenveTro.MVVM.Model
{
    /// <summary>Kinds of Google Play plan, as SubscriptionResult.MobileType.</summary>
    public enum GooglePlanType
    {
        Subscriber = 1
    }
}
